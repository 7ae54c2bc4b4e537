/*
 * Shows a seven-day reward calendar whose per-day data, claim progress and refresh flags all come
 * from the static Christmas_Daily_RewardManager. InitializeComponent loads the layout, and
 * SetLayer0 then binds the controls by numbered names. Update polls the manager each frame,
 * rebuilding the slots through SetData when it asks for it and disabling OK once today's claim is
 * done. OK sends a claim request for the next day index, and each slot's info button opens the
 * detail dialog for that slot's index. Close destroys the completion effects and reports to the
 * manager that showing has ended.
 */
using GAME;
using UnityEngine;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;

public class Christmas_Daily_Reward_Dlg : EzForm
{
	private Button m_BT_Close;

	private Label m_LB_title;

	private Label m_Label_DayCount;

	private Button m_Button_OK;

	private DrawTexture m_DrawTexture_Sol;

	private Label m_Label_TalkBubble;

	/// <summary>
	/// Each of these arrays holds seven slots, indexed by day 0..6; the layout names them with
	/// suffixes 01..07, so index i maps to the name with i+1.
	/// </summary>
	private DrawTexture[] m_DrawTexture_ItemSlot = new DrawTexture[7];

	private Label[] m_Label_Day = new Label[7];

	private ItemTexture[] m_ItemTexture_ItemIcon = new ItemTexture[7];

	private DrawTexture[] m_DrawTexture_Piece = new DrawTexture[7];

	private DrawTexture[] m_DT_ItemOpBG = new DrawTexture[7];

	private Label[] m_La_ItemOp = new Label[7];

	private DrawTexture[] m_DrawTexture_Complete = new DrawTexture[7];

	/// <summary>
	/// Filled lazily by SetCommonData for claimed days, reused while the effect object exists, and
	/// destroyed by RemoveEffect on close.
	/// </summary>
	private BaseEffect[] m_Complete_Effect = new BaseEffect[7];

	private Button[] m_Button_RewardInfo = new Button[7];

	private DrawTexture[] m_DrawTexture_TalkBubble = new DrawTexture[2];

	public override void InitializeComponent()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		fileManager.LoadFileAll(eUIOsType.mobileHD, ref form, "dlg_daily_reward_mobile", G_ID.CHRISTMAS_DAILY_REWARD_DLG, false);
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		this.SetLayer0();
	}

	private void SetLayer0()
	{
		this.m_BT_Close = (base.GetControl("BT_Close") as Button);
		base.SetCloseButton(this.m_BT_Close);
		this.m_LB_title = (base.GetControl("LB_title") as Label);
		this.m_Label_DayCount = (base.GetControl("Label_DayCount") as Label);
		this.m_Button_OK = (base.GetControl("Button_OK") as Button);
		Button okButton = this.m_Button_OK;
		// Delegate.Combine keeps any handler already on the button and appends the claim handler.
		okButton.Click = (EZValueChangedDelegate)Delegate.Combine(okButton.Click, new EZValueChangedDelegate(this.OnClick_CheckToday));
		for (int i = 0; i < 7; i++)
		{
			// For example, i = 0 gives "DrawTexture_ItemSlot01"; the literal "0" prefix yields
			// correct names only for the single-digit suffixes used here.
			string name = string.Format("DrawTexture_ItemSlot0{0}", i + 1);
			this.m_DrawTexture_ItemSlot[i] = (base.GetControl(name) as DrawTexture);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("Label_Day0{0}", i + 1);
			this.m_Label_Day[i] = (base.GetControl(name) as Label);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("ItemTexture_ItemIcon0{0}", i + 1);
			this.m_ItemTexture_ItemIcon[i] = (base.GetControl(name) as ItemTexture);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("DrawTexture_Piece0{0}", i + 1);
			this.m_DrawTexture_Piece[i] = (base.GetControl(name) as DrawTexture);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("DT_ItemOpBG0{0}", i + 1);
			this.m_DT_ItemOpBG[i] = (base.GetControl(name) as DrawTexture);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("La_ItemOp0{0}", i + 1);
			this.m_La_ItemOp[i] = (base.GetControl(name) as Label);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("DrawTexture_Complete0{0}", i + 1);
			this.m_DrawTexture_Complete[i] = (base.GetControl(name) as DrawTexture);
			// Completion marks start hidden; SetCommonData shows those for days already claimed.
			this.m_DrawTexture_Complete[i].Visible = false;
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("Button_RewardInfo0{0}", i + 1);
			this.m_Button_RewardInfo[i] = (base.GetControl(name) as Button);
			// The slot index is stored on the button so OnClick_ShowItemToolTip can read it back
			// through IEZDragDrop.Data.
			this.m_Button_RewardInfo[i].data = i;
		}
		this.m_DrawTexture_Sol = (base.GetControl("DrawTexture_Sol") as DrawTexture);
		for (int i = 0; i < 2; i++)
		{
			string name = string.Format("DrawTexture_TalkBubble0{0}", i + 1);
			this.m_DrawTexture_TalkBubble[i] = (base.GetControl(name) as DrawTexture);
		}
		this.m_Label_TalkBubble = (base.GetControl("Label_TalkBubble") as Label);
	}

	/// <summary>
	/// SetData runs only when the manager reports NeedSetting; once the day's claim is done, the OK
	/// button is disabled every frame, and nothing in this class re-enables it.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (Christmas_Daily_RewardManager.NeedSetting())
		{
			this.SetData();
		}
		if (Christmas_Daily_RewardManager.GetIsTodayCheckEnd())
		{
			this.m_Button_OK.SetEnabled(false);
		}
	}

	public void SetData()
	{
		this.SetInfo();
		this.SetCommonData();
	}

	public void DisableOKButton()
	{
		this.m_Button_OK.SetEnabled(false);
	}

	/// <summary>
	/// Effects are torn down after the base close, and the manager is then told the dialog finished
	/// showing.
	/// </summary>
	public override void Close()
	{
		base.Close();
		this.RemoveEffect();
		Christmas_Daily_RewardManager.SetShowEnd(true);
	}

	private void RemoveEffect()
	{
		for (int i = 0; i < 7; i++)
		{
			if (this.m_Complete_Effect[i] != null)
			{
				// A destroy time of 0 ends effects that were created with an infinite lifetime.
				this.m_Complete_Effect[i].SetDestroyTime(0f);
			}
		}
	}

	private void SetInfo()
	{
		this.m_LB_title.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2563"));
		// The bubble text's key is a common constant converted to a string.
		this.m_Label_TalkBubble.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface(COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.RECOMMEND_SECRETARY_MENT).ToString()));
		// A portrait is loaded only when the constant is nonzero; otherwise the texture keeps what
		// the layout gave it.
		if (COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.RECOMMEND_SECRETARY) != 0)
		{
			NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(ref this.m_DrawTexture_Sol, COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.RECOMMEND_SECRETARY), eCHAR_IMG_TYPE.LARGE_IMG, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), string.Empty);
		}
		for (int i = 0; i < 7; i++)
		{
			Button rewardInfoButton = this.m_Button_RewardInfo[i];
			rewardInfoButton.Click = (EZValueChangedDelegate)Delegate.Combine(rewardInfoButton.Click, new EZValueChangedDelegate(this.OnClick_ShowItemToolTip));
		}
	}

	private void SetCommonData()
	{
		// An index of -1 means no day has been claimed yet; otherwise the shown count is index +
		// 1, so a last index of 2 displays 3.
		if (Christmas_Daily_RewardManager.GetLastCheckIndex() == -1)
		{
			this.m_Label_DayCount.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("3136"));
		}
		else
		{
			string format = NrTSingleton<TableText>.Instance.GetTextByInterface("628");
			string dayCountText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dayCountText, new object[]
			{
				format,
				"count",
				Christmas_Daily_RewardManager.GetLastCheckIndex() + 1
			});
			this.m_Label_DayCount.SetText(dayCountText);
		}
		for (int i = 0; i < 7; i++)
		{
			string format = NrTSingleton<TableText>.Instance.GetTextByInterface("627");
			string dayText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dayText, new object[]
			{
				format,
				"count",
				i + 1
			});
			this.m_Label_Day[i].SetText(dayText);
		}
		for (int i = 0; i < 7; i++)
		{
			// Icon choice: function code 27 uses the recruit texture, a character piece shows the
			// portrait of the character it completes, and anything else uses the item texture. The
			// reward amount is then drawn over the icon.
			if (Item_Total_Manager.Get_Instance().Get_Function(Christmas_Daily_RewardManager.GetRewardUnique(i)) == 27)
			{
				this.m_ItemTexture_ItemIcon[i].SetTexture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(Christmas_Daily_RewardManager.GetRewardUnique(i)));
			}
			else if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_PIECE)
			{
				long charKind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(Christmas_Daily_RewardManager.GetRewardUnique(i));
				this.m_ItemTexture_ItemIcon[i].SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)charKind, eCHAR_IMG_TYPE.PORTRAIT_IMG));
			}
			else
			{
				this.m_ItemTexture_ItemIcon[i].SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(Christmas_Daily_RewardManager.GetRewardUnique(i)));
			}
			this.m_ItemTexture_ItemIcon[i].SetText(string.Empty, Christmas_Daily_RewardManager.GetRewardNum(i).ToString(), 16);
		}
		for (int i = 0; i < 7; i++)
		{
			// The piece marker appears for character pieces and equipment pieces alike.
			if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_PIECE || Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.IA_EQUIP_PIECE)
			{
				this.m_DrawTexture_Piece[i].Visible = true;
			}
			else
			{
				this.m_DrawTexture_Piece[i].Visible = false;
			}
		}
		for (int i = 0; i < 7; i++)
		{
			// Option text is shown only for evolution or growth items whose content text index
			// parses above 0, prefixed with colour code "1107"; in every other case the label and
			// its background are hidden.
			if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_EVOLUTION || Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_GROWTH)
			{
				if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Christmas_Daily_RewardManager.GetRewardUnique(i))) > 0)
				{
					string text = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(Christmas_Daily_RewardManager.GetRewardUnique(i)), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Christmas_Daily_RewardManager.GetRewardUnique(i)));
					text = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), text);
					this.m_La_ItemOp[i].SetText(text);
				}
				else
				{
					this.m_DT_ItemOpBG[i].Visible = false;
					this.m_La_ItemOp[i].Visible = false;
				}
			}
			else
			{
				this.m_DT_ItemOpBG[i].Visible = false;
				this.m_La_ItemOp[i].Visible = false;
			}
		}
		for (int i = 0; i < 7; i++)
		{
			// Every day up to and including the last claimed index is marked: a last index of 2
			// marks slots 0, 1 and 2, and -1 marks none.
			if (i <= Christmas_Daily_RewardManager.GetLastCheckIndex())
			{
				this.m_DrawTexture_Complete[i].Visible = true;
				// The offset places the effect at the mark's centre: half its width, and negative
				// half its height because y runs downward.
				Vector3 effectpos = new Vector3(this.m_DrawTexture_Complete[i].GetSize().x / 2f, -this.m_DrawTexture_Complete[i].GetSize().y / 2f);
				// An effect is created only when none exists or its object is gone, so repeated
				// SetData calls don't stack effects.
				if (this.m_Complete_Effect[i] == null || this.m_Complete_Effect[i].GetEffect() == null)
				{
					this.m_Complete_Effect[i] = BaseEffectManager.GetInstance().CreateUnit(this.m_DrawTexture_Complete[i].gameObject, this.m_DrawTexture_Complete[i].gameObject, "fx_UI_attend", float.PositiveInfinity, effectpos);
					// Scaling by the panel's x scale keeps the effect in proportion to the scaled
					// UI.
					this.m_Complete_Effect[i].SetZoomRate(base.InteractivePanel.transform.localScale.x);
				}
			}
			else
			{
				this.m_DrawTexture_Complete[i].Visible = false;
			}
		}
	}

	private void OnClick_CheckToday(IUIObject obj)
	{
		GS_CHAR_CHRISTMAS_DAILY_REWARD_ITEM_ADD_REQ request = new GS_CHAR_CHRISTMAS_DAILY_REWARD_ITEM_ADD_REQ();
		// The request is for the day after the last claim, so -1 requests index 0.
		request.selectIndex = Christmas_Daily_RewardManager.GetLastCheckIndex() + 1;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAR_CHRISTMAS_DAILY_REWARD_ITEM_ADD_REQ, request);
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.DAILY_REWARD_DLG, "Button_OK", null);
	}

	private void OnClick_ShowItemToolTip(IUIObject obj)
	{
		// Buttons with no stored index are ignored.
		if (((IEZDragDrop)obj).Data == null)
		{
			return;
		}
		int index = (int)((IEZDragDrop)obj).Data;
		Christmas_Daily_Reward_Detail_Dlg detailDlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.CHRISTMAS_DAILY_REWARD_DETAIL_DLG) as Christmas_Daily_Reward_Detail_Dlg;
		detailDlg.SetData(index);
	}
}
