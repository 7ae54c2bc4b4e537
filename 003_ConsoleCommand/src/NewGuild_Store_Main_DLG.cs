/*
 * Lists up to eight guild-store entries for the selected grade tab, in one of two modes chosen by
 * SetStoreType. In manage mode each row shows the Buy price and the guild fund. In normal mode
 * each row shows the Sell price and the player's contribution, and empty entries are marked sold
 * out. Each row button carries a cButtonData snapshot taken when the list is drawn. Clicking it
 * runs quick affordability and stock checks, then opens NewGuild_Store_Confirm_DLG through SetData
 * in the matching mode. SetGradeType and Update_UI redraw everything, so SetStoreType should be
 * called before them.
 */
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewGuild_Store_Main_DLG : Form
{
	public enum E_STORE_TYPE : int
	{
		E_STORE_NORMAL,
		E_STORE_MANAGE
	}

	/// <summary>
	/// Snapshot attached to a row button at draw time. i64GuildPoint is filled only in manage mode
	/// and i32GuildMemberPoint only in normal mode, so the values are stale until the list is
	/// redrawn.
	/// </summary>
	public class cButtonData
	{
		public int i32GuildStoreKind;

		public long i64ItemUnique;

		public long i64GPValue;

		public int i32GuildMemberPoint;

		public long i64GuildPoint;
	}

	/// <summary>
	/// Holds the controls of one row of the list, found by name.
	/// </summary>
	public class cStoreListUIInfo
	{
		public UITexture DT_Item;

		public UISprite DT_GP;

		public UISprite DT_SoldOut;

		public UISprite DT_OpBG;

		public UISprite DT_OpPiece;

		public UILabel La_ItemName;

		public UILabel La_ItemNum;

		public UILabel La_ItemOP;

		public UITextButton BT_Buy;

		public cStoreListUIInfo(NewGuild_Store_Main_DLG a_dlg, int a_nIndex)
		{
			// Control names are 1-based, so row index 0 finds "DT_Item1", "BT_Buy1" and so on.
			int number = a_nIndex + 1;
			this.DT_Item = a_dlg.GetControl<UITexture>(string.Format("DT_Item{0}", number));
			this.DT_GP = a_dlg.GetControl<UISprite>(string.Format("DT_GP{0}", number));
			this.DT_SoldOut = a_dlg.GetControl<UISprite>(string.Format("DT_SoldOut{0}", number));
			this.DT_OpBG = a_dlg.GetControl<UISprite>(string.Format("DT_OpBG{0}", number));
			this.DT_OpPiece = a_dlg.GetControl<UISprite>(string.Format("DT_Piece{0}", number));
			this.La_ItemName = a_dlg.GetControl<UILabel>(string.Format("La_ItemName{0}", number));
			this.La_ItemNum = a_dlg.GetControl<UILabel>(string.Format("La_ItemNum{0}", number));
			this.La_ItemOP = a_dlg.GetControl<UILabel>(string.Format("La_ItemOP{0}", number));
			this.BT_Buy = a_dlg.GetControl<UITextButton>(string.Format("BT_Buy{0}", number));
		}

		/// <summary>
		/// Chooses the icon in the same order as the confirmation dialog: function code, then piece
		/// portrait, then the plain item texture.
		/// </summary>
		public void SetItemInfo(long a_lItemUnique)
		{
			if (Item_Total_Manager.Get_Instance().Get_Function(a_lItemUnique) == 0x1B)
			{
				this.DT_Item.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_lItemUnique);
			}
			else if (Plugin_Item.Get_Item_Area(a_lItemUnique) == Plugin_Item.E_ITEM_AREA.ITEM_PIECE)
			{
				long a_Kind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_lItemUnique);
				this.DT_Item.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)a_Kind, eCHAR_IMG_TYPE.eCIT_HEAD_IMG);
			}
			else
			{
				this.DT_Item.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_lItemUnique);
			}
			this.La_ItemName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lItemUnique);
			string supplyItemNameByKind = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(a_lItemUnique);
			this.DT_OpBG.gameObject.SetActive(!string.IsNullOrEmpty(supplyItemNameByKind));
			this.La_ItemOP.text = supplyItemNameByKind;
			this.DT_OpPiece.gameObject.SetActive(Plugin_Item.Is_PieceItem(a_lItemUnique));
		}

		/// <summary>
		/// Fills the "itemnum" parameter of interface text 2022 with the count, and the result
		/// becomes the label.
		/// </summary>
		public void SetItemNum(int a_nItemNum)
		{
			string itemNumText = string.Empty;
			string itemNumFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2022");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemNumText, new object[]
			{
				itemNumFormat,
				"itemnum",
				a_nItemNum.ToString()
			});
			this.La_ItemNum.text = itemNumText;
		}

		/// <summary>
		/// N0 adds group separators and no decimals, so 12500 shows as "12,500" under an English
		/// culture.
		/// </summary>
		public void SetBtnText(long a_lBPValue)
		{
			this.BT_Buy.text = string.Format("{0:N0}", a_lBPValue);
		}
	}

	/// <summary>
	/// Number of rows in the layout; both refresh loops read exactly this many entries from the
	/// store list.
	/// </summary>
	private const int STORE_LIST_MAX_COUNT = 8;

	private UITextButton m_BT_Close;

	private UILabel m_La_GPRemain;

	private UITabBar m_TB_GroupTab;

	private UITextButton m_BT_Info;

	/// <summary>
	/// Until SetStoreType is called this holds the enum default, E_STORE_NORMAL.
	/// </summary>
	private NewGuild_Store_Main_DLG.E_STORE_TYPE m_eStoreType;

	private NEWGUILD.NewGuildDefine.eNEWGUILD_GRADE_TYPE m_eGradeType = NEWGUILD.NewGuildDefine.eNEWGUILD_GRADE_TYPE.eNEWGUILD_GRADE_ONE;

	/// <summary>
	/// Whether info layer 7 is shown; toggled by the info button and reset to hidden on each
	/// redraw.
	/// </summary>
	public bool m_bActiveInfo = false;

	private NewGuild_Store_Main_DLG.cStoreListUIInfo[] m_GuildStoreListUIInfo = new NewGuild_Store_Main_DLG.cStoreListUIInfo[STORE_LIST_MAX_COUNT];

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_Info = base.GetControl<UITextButton>("Button_INFO");
		this.m_TB_GroupTab = base.GetControl<UITabBar>("TB_ToolBar");
		this.m_La_GPRemain = base.GetControl<UILabel>("LB_GPRemain");
		this.m_TB_GroupTab.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("788");
		this.m_TB_GroupTab.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("789");
		this.m_TB_GroupTab.GetTabInfo(2u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("790");
		this.m_TB_GroupTab.GetTabInfo(3u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("791");
		// Tab 3 starts disabled here; Active_Tab later sets all tab states again.
		this.m_TB_GroupTab.GetTabInfo(3u).status = UITabBar.TabBtnStatus.Deactive;
		for (int i = 0; i < STORE_LIST_MAX_COUNT; i++)
		{
			// Row controls must exist before any refresh, which indexes this array for all eight
			// rows.
			this.m_GuildStoreListUIInfo[i] = new NewGuild_Store_Main_DLG.cStoreListUIInfo(this, i);
		}
		this.Bind_Event();
		this.m_TB_GroupTab.UpdateTabMenu();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		// Each show returns to the first tab and grade, which redraws the list in the current
		// mode.
		this.m_TB_GroupTab.selectIndex = 0u;
		this.SetGradeType(NEWGUILD.NewGuildDefine.eNEWGUILD_GRADE_TYPE.eNEWGUILD_GRADE_ONE);
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	private void Bind_Event()
	{
		// All four tabs share one callback, which receives the tab index.
		this.m_BT_Close.Click = new Action<UITextButton>(this.OnClick_Close);
		this.m_BT_Info.Click = new Action<UITextButton>(this.OnClick_Info);
		this.m_TB_GroupTab.GetTabInfo(0u).callback = new Action<uint>(this.OnClick_Tab);
		this.m_TB_GroupTab.GetTabInfo(1u).callback = new Action<uint>(this.OnClick_Tab);
		this.m_TB_GroupTab.GetTabInfo(2u).callback = new Action<uint>(this.OnClick_Tab);
		this.m_TB_GroupTab.GetTabInfo(3u).callback = new Action<uint>(this.OnClick_Tab);
	}

	private void OnClick_Close(UITextButton obj)
	{
		TsLog.LogError("OnClick_Close", new object[0]);
		base.Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Toggles info layer 7 on and off.
	/// </summary>
	private void OnClick_Info(UITextButton obj)
	{
		TsLog.LogError("OnClick_Info", new object[0]);
		this.m_bActiveInfo = !this.m_bActiveInfo;
		base.SetShowLayer(7, this.m_bActiveInfo);
	}

	/// <summary>
	/// Tab index plus one is cast to the grade type, so tab 1 requests grade value 2.
	/// </summary>
	private void OnClick_Tab(uint _idx)
	{
		this.SetGradeType((NEWGUILD.NewGuildDefine.eNEWGUILD_GRADE_TYPE)(_idx + 1u));
	}

	/// <summary>
	/// Manage-mode row handler. It rejects the click when the guild cannot pay for one unit or
	/// storage is already full, and otherwise opens the confirmation in its MANAGE mode.
	/// </summary>
	private void OnClick_Buy(UITextButton obj)
	{
		NewGuild_Store_Main_DLG.cButtonData cButtonData = (NewGuild_Store_Main_DLG.cButtonData)obj.data;
		if (cButtonData == null)
		{
			TsLog.LogError("data is null", new object[0]);
			return;
		}
		// For example, a fund of 1000 at a price of 150 allows 6, and a fund of 100 allows 0,
		// which shows text 2150.
		int affordableCount = (int)(cButtonData.i64GuildPoint / cButtonData.i64GPValue);
		if (affordableCount <= 0)
		{
			string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2150");
			Main_UI_SystemMessage.ADDMessage(textByInterface, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		int maxStoreCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_GUILD_HOUSE_ITEM_MAX_COUNT);
		int storedCount = 0;
		NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(cButtonData.i32GuildStoreKind);
		if (guildStoreInfo != null)
		{
			storedCount = guildStoreInfo.i32ItemNum;
			// A full store shows notify text 14; when no store record exists, the check is skipped
			// and stock counts as 0.
			if (storedCount >= maxStoreCount)
			{
				string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("14");
				Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
				return;
			}
		}
		NewGuild_Store_Confirm_DLG newGuild_Store_Confirm_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Store_Confirm_DLG>(G_ID.NEWGUILD_STORE_CONFIRM_DLG, string.Empty);
		if (newGuild_Store_Confirm_DLG != null)
		{
			newGuild_Store_Confirm_DLG.SetData(NewGuild_Store_Confirm_DLG.E_STORE_TYPE.E_STORE_MANAGE, cButtonData.i32GuildStoreKind);
			newGuild_Store_Confirm_DLG.Show();
		}
	}

	/// <summary>
	/// Normal-mode row handler. An empty stock returns without a message; otherwise contribution
	/// must cover one unit at the Sell price before the confirmation opens in its NORMAL mode.
	/// </summary>
	private void OnClick_Sell(UITextButton obj)
	{
		NewGuild_Store_Main_DLG.cButtonData cButtonData = (NewGuild_Store_Main_DLG.cButtonData)obj.data;
		if (cButtonData == null)
		{
			TsLog.LogError("data is null", new object[0]);
			return;
		}
		int storedCount = 0;
		NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(cButtonData.i32GuildStoreKind);
		if (guildStoreInfo != null)
		{
			storedCount = guildStoreInfo.i32ItemNum;
		}
		if (storedCount <= 0)
		{
			return;
		}
		// The int contribution divided by the long price is long division, e.g. 299 / 150 = 1.
		int affordableCount = (int)(cButtonData.i32GuildMemberPoint / cButtonData.i64GPValue);
		if (affordableCount <= 0)
		{
			string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2151");
			Main_UI_SystemMessage.ADDMessage(textByInterface, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		NewGuild_Store_Confirm_DLG newGuild_Store_Confirm_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Store_Confirm_DLG>(G_ID.NEWGUILD_STORE_CONFIRM_DLG, string.Empty);
		if (newGuild_Store_Confirm_DLG != null)
		{
			newGuild_Store_Confirm_DLG.SetData(NewGuild_Store_Confirm_DLG.E_STORE_TYPE.E_STORE_NORMAL, cButtonData.i32GuildStoreKind);
			newGuild_Store_Confirm_DLG.Show();
		}
	}

	/// <summary>
	/// Only stores the mode; nothing is redrawn until SetGradeType or Update_UI runs.
	/// </summary>
	public void SetStoreType(NewGuild_Store_Main_DLG.E_STORE_TYPE a_eStoreType)
	{
		this.m_eStoreType = a_eStoreType;
	}

	public void SetGradeType(NEWGUILD.NewGuildDefine.eNEWGUILD_GRADE_TYPE a_eType)
	{
		this.m_eGradeType = a_eType;
		this.Update_UI();
	}

	/// <summary>
	/// Tab i-1 is active when the completed skill grade is at least i. For example, grade 1 enables
	/// tab 0 only.
	/// </summary>
	public void Active_Tab()
	{
		int completeSkillGrade = NrTSingleton<NewGuildManager>.Instance.GetCompleteSkillGrade();
		for (int i = 1; i < 5; i++)
		{
			bool isUnlocked = (completeSkillGrade >= i) ? true : false;
			this.m_TB_GroupTab.GetTabInfo((uint)(i - 1)).status = ((!isUnlocked) ? UITabBar.TabBtnStatus.Deactive : UITabBar.TabBtnStatus.Active);
		}
		// Tabs 2 and 3 are then forced off whatever the grade, so only tabs 0 and 1 can become
		// active.
		this.m_TB_GroupTab.GetTabInfo(2u).status = UITabBar.TabBtnStatus.Deactive;
		this.m_TB_GroupTab.GetTabInfo(3u).status = UITabBar.TabBtnStatus.Deactive;
		this.m_TB_GroupTab.UpdateTabMenu();
	}

	/// <summary>
	/// Redraw order: tab states, hiding the info layer, then the rows for the current mode.
	/// </summary>
	public void Update_UI()
	{
		this.Active_Tab();
		this.m_bActiveInfo = false;
		base.SetShowLayer(7, this.m_bActiveInfo);
		if (this.m_eStoreType == NewGuild_Store_Main_DLG.E_STORE_TYPE.E_STORE_NORMAL)
		{
			this.Update_Store_UI();
		}
		else if (this.m_eStoreType == NewGuild_Store_Main_DLG.E_STORE_TYPE.E_STORE_MANAGE)
		{
			this.Update_Manage_UI();
		}
	}

	/// <summary>
	/// Layer 6 is shown and layer 5 hidden. The label shows the guild fund, and every row offers
	/// Buy at the Buy price with the sold-out mark hidden.
	/// </summary>
	public void Update_Manage_UI()
	{
		base.SetShowLayer(5, false);
		base.SetShowLayer(6, true);
		string fundText = string.Format("{0:N0}", NrTSingleton<NewGuildManager>.Instance.GetGuildFund());
		this.m_La_GPRemain.text = fundText;
		List<NrDataNewGuildStore> storeList = NrTSingleton<NrTableNewGuildStore>.Instance.Get_StoreGradeList((int)this.m_eGradeType);
		if (storeList == null)
		{
			TsLog.LogError("SkillGradeList is null : {0}", new object[]
			{
				this.m_eGradeType
			});
			return;
		}
		for (int i = 0; i < STORE_LIST_MAX_COUNT; i++)
		{
			// Entries are read by position 0 to 7 from the list for the current grade.
			NrDataNewGuildStore nrDataNewGuildStore = storeList[i];
			if (nrDataNewGuildStore == null)
			{
				// A null entry only logs, and that row keeps whatever it showed before.
				TsLog.LogError("NrDataNewGuildStore is null - cnt : {0}", new object[]
				{
					i
				});
			}
			else
			{
				int storedCount = 0;
				NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(nrDataNewGuildStore.m_nStoreKind);
				if (guildStoreInfo != null)
				{
					storedCount = guildStoreInfo.i32ItemNum;
				}
				this.m_GuildStoreListUIInfo[i].DT_SoldOut.gameObject.SetActive(false);
				this.m_GuildStoreListUIInfo[i].SetItemInfo(nrDataNewGuildStore.m_lItemUnique);
				this.m_GuildStoreListUIInfo[i].SetItemNum(storedCount);
				this.m_GuildStoreListUIInfo[i].SetBtnText(nrDataNewGuildStore.m_lGPValue_Buy);
				this.m_GuildStoreListUIInfo[i].BT_Buy.Click = new Action<UITextButton>(this.OnClick_Buy);
				// Manage rows are always enabled; the affordability and capacity checks happen on
				// click.
				this.m_GuildStoreListUIInfo[i].BT_Buy.isEnabled = true;
				NewGuild_Store_Main_DLG.cButtonData data = new NewGuild_Store_Main_DLG.cButtonData
				{
					i32GuildStoreKind = nrDataNewGuildStore.m_nStoreKind,
					i64ItemUnique = nrDataNewGuildStore.m_lItemUnique,
					i64GPValue = nrDataNewGuildStore.m_lGPValue_Buy,
					i64GuildPoint = NrTSingleton<NewGuildManager>.Instance.GetGuildFund()
				};
				this.m_GuildStoreListUIInfo[i].BT_Buy.data = data;
			}
		}
	}

	/// <summary>
	/// Layer 5 is shown and layer 6 hidden. The label shows the player's contribution, and each row
	/// offers a claim at the Sell price.
	/// </summary>
	public void Update_Store_UI()
	{
		base.SetShowLayer(5, true);
		base.SetShowLayer(6, false);
		string contributeText = string.Format("0", new object[0]);
		NEWGUILD.NewGuildMember memberInfoFromPersonID = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(NrTSingleton<NrCharacterManager>.Instance.GetCharID());
		// Without a member record the method returns before touching the label or rows, so they
		// keep their previous content.
		if (memberInfoFromPersonID == null)
		{
			return;
		}
		contributeText = string.Format("{0:N0}", memberInfoFromPersonID.GetContribute());
		this.m_La_GPRemain.text = contributeText;
		List<NrDataNewGuildStore> storeList = NrTSingleton<NrTableNewGuildStore>.Instance.Get_StoreGradeList((int)this.m_eGradeType);
		if (storeList == null)
		{
			TsLog.LogError("SkillGradeList is null : {0}", new object[]
			{
				this.m_eGradeType
			});
			return;
		}
		for (int i = 0; i < STORE_LIST_MAX_COUNT; i++)
		{
			NrDataNewGuildStore nrDataNewGuildStore = storeList[i];
			if (nrDataNewGuildStore == null)
			{
				TsLog.LogError("NrDataNewGuildStore is null - cnt : {0}", new object[]
				{
					i
				});
			}
			else
			{
				int storedCount = 0;
				NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(nrDataNewGuildStore.m_nStoreKind);
				if (guildStoreInfo != null)
				{
					storedCount = guildStoreInfo.i32ItemNum;
				}
				// A row is sold out when its stock is 0 or no store record exists; its button is
				// then disabled.
				bool active = (storedCount > 0) ? false : true;
				this.m_GuildStoreListUIInfo[i].DT_SoldOut.gameObject.SetActive(active);
				this.m_GuildStoreListUIInfo[i].SetItemInfo(nrDataNewGuildStore.m_lItemUnique);
				this.m_GuildStoreListUIInfo[i].SetItemNum(storedCount);
				this.m_GuildStoreListUIInfo[i].SetBtnText(nrDataNewGuildStore.m_lGPValue_Sell);
				this.m_GuildStoreListUIInfo[i].BT_Buy.Click = new Action<UITextButton>(this.OnClick_Sell);
				this.m_GuildStoreListUIInfo[i].BT_Buy.isEnabled = !active;
				// The contribution stored here is read once per redraw and used by OnClick_Sell.
				NewGuild_Store_Main_DLG.cButtonData data = new NewGuild_Store_Main_DLG.cButtonData
				{
					i32GuildStoreKind = nrDataNewGuildStore.m_nStoreKind,
					i64ItemUnique = nrDataNewGuildStore.m_lItemUnique,
					i64GPValue = nrDataNewGuildStore.m_lGPValue_Sell,
					i32GuildMemberPoint = memberInfoFromPersonID.GetContribute()
				};
				this.m_GuildStoreListUIInfo[i].BT_Buy.data = data;
			}
		}
	}
}
