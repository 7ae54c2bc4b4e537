/*
 * Shows one guild skill, chosen by SetMagicKind, in a dialog. It fills in the skill's icon, grade,
 * description, experience bar and limit timer, and sets up three research buttons that spend items
 * to add experience. OnShow calls Update_UI, which fills the buttons first and then the detail
 * panel; the panel depends on m_bIsLimitOver, which the button pass sets. Update then refreshes
 * the limit countdown from m_nLimitTime once per time unit. A research click reads the cBtnData
 * stored on its button and does one of four things: opens the limit message box, sends the
 * research request, offers a gold purchase or offers a resource purchase.
 */
using NEWGUILD;
using Protocol.Plugin.Define;
using UnityEngine;

public class NewGuild_Skill_Detail_Dlg : Form, IUpdateable
{
	private const int MAX_RESEARCH_NUM = 3;

	private UISprite m_DT_ListBG;

	private UITextButton m_BT_Close;

	private SkillDetailInfo_UI m_SkillDetailInfo_UI;

	/// <summary>
	/// Slot i holds the controls whose names end in i + 1.
	/// </summary>
	private SkillResearchInfo_UI[] m_SkillResearchInfo_UI = new SkillResearchInfo_UI[3];

	private int m_MagicKind;

	/// <summary>
	/// Absolute end time of the guild skill limit, taken from NewGuildManager by
	/// GetStringSkillLimitTime; 0 means no running limit, and Update_RemainTime returns early.
	/// </summary>
	private long m_nLimitTime;

	private long m_nRemainTime;

	private string m_strRemainTime = string.Empty;

	/// <summary>
	/// Earliest time at which Update may refresh the countdown again.
	/// </summary>
	private long m_next_update_time;

	/// <summary>
	/// Set in SetResearchBtnInfo_UI; when true, timer text gets the colour prefix from CTextParser.
	/// </summary>
	private bool m_bIsLimitOver;

	/// <summary>
	/// Cached so SkillExpChange can scale the bar on every tween step without another table lookup.
	/// </summary>
	private int m_nSkillExp_Max;

	/// <summary>
	/// Effect from the most recent research request; OnClose destroys it immediately.
	/// </summary>
	private BaseEffect m_ExpAddEffect;

	private class SkillDetailInfo_UI
	{
		public UISprite DT_SkillImage;

		public UILabel La_ExpNum;

		public UILabel La_DelayTimeNum;

		public UISlider Pb_SkillExp;

		public UILabel La_SkillTier;

		public UILabel La_SkillExplain;

		public SkillDetailInfo_UI(NewGuild_Skill_Detail_Dlg a_dlg)
		{
			DT_SkillImage = a_dlg.GetControl<UISprite>("DT_SkillImage");
			La_ExpNum = a_dlg.GetControl<UILabel>("La_ExpNUM");
			La_DelayTimeNum = a_dlg.GetControl<UILabel>("La_delaytimenum");
			Pb_SkillExp = a_dlg.GetControl<UISlider>("PB_ExpGage");
			La_SkillTier = a_dlg.GetControl<UILabel>("La_SkillTier");
			La_SkillExplain = a_dlg.GetControl<UILabel>("La_SkillName");
		}
	}

	private class SkillResearchInfo_UI
	{
		public UISprite DT_Icon;

		public UILabel La_AddExpNum;

		public UILabel La_Contribute;

		public UITextButton BT_Donate;

		public UISprite DT_ResourceIcon;

		public SkillResearchInfo_UI(NewGuild_Skill_Detail_Dlg a_dlg, int a_nIndex)
		{
			// Control names carry a 1-based suffix, so index 1 binds "DT_Icon1", "BT_Donate1" and
			// so on.
			string iconName = $"DT_Icon{a_nIndex}";
			string expNumName = $"La_ExpNum{a_nIndex}";
			string gPointNumName = $"La_GPointNum{a_nIndex}";
			string donateName = $"BT_Donate{a_nIndex}";
			string useItemName = $"DT_UseItem{a_nIndex}";
			DT_Icon = a_dlg.GetControl<UISprite>(iconName);
			La_AddExpNum = a_dlg.GetControl<UILabel>(expNumName);
			La_Contribute = a_dlg.GetControl<UILabel>(gPointNumName);
			BT_Donate = a_dlg.GetControl<UITextButton>(donateName);
			DT_ResourceIcon = a_dlg.GetControl<UISprite>(useItemName);
		}
	}

	/// <summary>
	/// Snapshot of one research button's state, taken at the last SetResearchBtnInfo_UI and stored
	/// on the button's data for OnClick_Research to read.
	/// </summary>
	private class cBtnData
	{
		public int i32MagicKind;

		public int i32BtnIndex;

		public byte byBtnValue;

		public long i64ItemUnique;

		public int i32ItemNum;

		/// <summary>
		/// Stays false unless the button was enabled with a known required item, so clicks on
		/// closed buttons are rejected.
		/// </summary>
		public bool m_bIsOpen;
	}

	public override void OnInitComponent()
	{
		m_DT_ListBG = GetControl<UISprite>("DT_ListBG");
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_SkillDetailInfo_UI = new SkillDetailInfo_UI(this);
		for (int i = 0; i < 3; i++)
		{
			m_SkillResearchInfo_UI[i] = new SkillResearchInfo_UI(this, i + 1);
		}
		Bind_Event();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		Update_UI();
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		// Destroying the effect here keeps it from outliving the dialog.
		if (m_ExpAddEffect != null)
		{
			m_ExpAddEffect.SetDestroyTime(0f);
			m_ExpAddEffect = null;
		}
	}

	public override void OnRefresh()
	{
	}

	private void Bind_Event()
	{
		m_BT_Close.Click = OnClick_Close;
		for (int i = 0; i < 3; i++)
		{
			m_SkillResearchInfo_UI[i].BT_Donate.Click = OnClick_Research;
		}
	}

	public void Update()
	{
		// Limits the countdown refresh to once per unit of Plugin_Common.GetCurTime, not once per
		// frame.
		if (m_next_update_time > Plugin_Common.GetCurTime())
		{
			return;
		}
		m_next_update_time = Plugin_Common.GetCurTime() + 1;
		Update_RemainTime();
	}

	public void Update_RemainTime()
	{
		if (m_nLimitTime <= 0)
		{
			return;
		}
		m_nRemainTime = m_nLimitTime - Plugin_Common.GetCurTime();
		// On expiry m_nLimitTime is cleared, so later ticks return early and the expired text
		// stays.
		if (m_nRemainTime <= 0)
		{
			m_nLimitTime = 0L;
			string expiredText = NrTSingleton<TableText>.Instance.GetTextByInterface("1745");
			m_SkillDetailInfo_UI.La_DelayTimeNum.text = expiredText;
		}
		else
		{
			string remainTimeText = Plugin_Common.ConvertTime(m_nRemainTime);
			if (m_bIsLimitOver)
			{
				m_strRemainTime = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1207")}{remainTimeText}";
			}
			else
			{
				m_strRemainTime = remainTimeText;
			}
			m_SkillDetailInfo_UI.La_DelayTimeNum.text = m_strRemainTime;
		}
	}

	private void OnClick_Close(UITextButton obj)
	{
		base.Close();
	}

	private void OnClick_Research(UITextButton obj)
	{
		TsLog.Log("OnClick_Research");
		cBtnData btnData = (cBtnData)obj.data;
		if (btnData == null)
		{
			TsLog.LogError("btndata is null");
			return;
		}
		// Index 0 skips the value test; any other index also needs the button to be open.
		if (btnData.i32BtnIndex > 0 && btnData.byBtnValue < 0)
		{
			TsLog.LogError("Not Enable Research");
			return;
		}
		if (!btnData.m_bIsOpen)
		{
			TsLog.LogError("Not Open Data");
			return;
		}
		// While the guild limit is over, no request is sent. The message box opens only while time
		// remains, so a click after expiry does nothing.
		if (NrTSingleton<NewGuildManager>.Instance.IsSkillLimitOver())
		{
			if (m_nRemainTime > 0)
			{
				MsgBox_GuildSkill_Dlg guildSkillMsgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_GuildSkill_Dlg>(G_ID.MSGBOX_GUILDSKILL_DLG);
				if (guildSkillMsgBox != null)
				{
					guildSkillMsgBox.SetData(btnData.i32MagicKind, m_nLimitTime);
				}
			}
		}
		else if (Common_Item.IsItem(btnData.i64ItemUnique, btnData.i32ItemNum))
		{
			if (IsOverSkillExp(btnData.i32MagicKind))
			{
				TsLog.LogError("IsOverSkillExp");
			}
			else
			{
				Send_GS_NEWGUILD_SKILL_SET_REQ(btnData);
				ClickSound(btnData.i64ItemUnique);
			}
		}
		else if (btnData.i64ItemUnique == 700001)
		{
			// Asks only for the shortfall: needing 500 and holding 320 opens the purchase for 180.
			MsgBox_BuyGold_Dlg.OpenDlg(btnData.i32ItemNum - Common_Item.GetItemNum(700001L));
		}
		else
		{
			// Any other missing resource opens the purchase dialog for the full required count.
			MsgBox_BuyResource_Dlg buyResourceMsgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG);
			if (buyResourceMsgBox != null)
			{
				buyResourceMsgBox.Set_BuyItem(btnData.i64ItemUnique, btnData.i32ItemNum);
			}
		}
	}

	private void ClickSound(long i64ItemUnique)
	{
		// The item unique is cast to eItemKind to pick a sound; values matching neither case play
		// the default sound.
		switch ((Protocol.Plugin.Define.eItemKind)(int)i64ItemUnique)
		{
		default:
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_IRON");
			break;
		case Protocol.Plugin.Define.eItemKind.DEF_KIND_DESCENT001:
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_WOOD");
			break;
		case Protocol.Plugin.Define.eItemKind.DEF_KIND_POINT001:
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_RICE");
			break;
		}
	}

	/// <summary>
	/// Must be called before the dialog is shown, since every table lookup uses m_MagicKind.
	/// </summary>
	public void SetMagicKind(int MagicKind)
	{
		m_MagicKind = MagicKind;
	}

	public void Update_UI()
	{
		// The button pass must run first, because it sets m_bIsLimitOver, which the timer text
		// here reads.
		SetResearchBtnInfo_UI();
		SetSkillDetailInfo_UI();
	}

	public void SetSkillDetailInfo_UI()
	{
		// While the experience tween runs, this call is skipped; the tween's onComplete calls it
		// again once it ends.
		if (!LeanTween.isTweening(base.container.formUI))
		{
			NrDataNewGuildSkill nrDataNewGuildSkill = NrTSingleton<NrTableNewGuildSkill>.Instance.Get(m_MagicKind);
			if (nrDataNewGuildSkill == null)
			{
				TsLog.LogError("NrDataNewGuildSkill is null!!");
			}
			else
			{
				NrDataNewGuildSkillDetail nrDataNewGuildSkillDetail = NrTSingleton<NrTableNewGuildSkillDetail>.Instance.Get(m_MagicKind);
				if (nrDataNewGuildSkillDetail == null)
				{
					TsLog.LogError("NrDataNewGuildSkill is null!!");
				}
				else
				{
					m_SkillDetailInfo_UI.La_SkillTier.text = nrDataNewGuildSkill.m_nSkillGrade.ToString();
					m_SkillDetailInfo_UI.DT_SkillImage.spriteName = nrDataNewGuildSkill.m_strIconPath;
					m_SkillDetailInfo_UI.DT_SkillImage.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_SkillDetailInfo_UI.DT_SkillImage.spriteName);
					string s = string.Empty;
					string explainFormat = NrTSingleton<TableText>.Instance.GetText(nrDataNewGuildSkill.m_nExplainType, nrDataNewGuildSkill.m_nExplainIdx.ToString());
					// The table text's "param", "param2" and "param3" placeholders are filled from
					// the first three detail parameters.
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s, explainFormat, "param", nrDataNewGuildSkillDetail.m_Param[0].i32ParamValue.ToString(), "param2", nrDataNewGuildSkillDetail.m_Param[1].i32ParamValue.ToString(), "param3", nrDataNewGuildSkillDetail.m_Param[2].i32ParamValue.ToString());
					m_SkillDetailInfo_UI.La_SkillExplain.text = s;
					// This call also resets m_nLimitTime and m_nRemainTime, which
					// Update_RemainTime then counts down from.
					string limitTimeText = GetStringSkillLimitTime(m_MagicKind);
					if (m_bIsLimitOver)
					{
						limitTimeText = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1207")}{limitTimeText}";
					}
					else
					{
						limitTimeText = $"{limitTimeText}";
					}
					m_SkillDetailInfo_UI.La_DelayTimeNum.text = limitTimeText;
					int skillExp_Cur = GetSkillExp_Cur(m_MagicKind);
					int skillExp_Before = GetSkillExp_Before(m_MagicKind);
					m_nSkillExp_Max = nrDataNewGuildSkill.m_nSkillExp_Max;
					// New experience since the last view is animated. For example, before 40,
					// current 100 and maximum 200 moves the bar from 0.2 to 0.5 over one second.
					if (skillExp_Cur > skillExp_Before)
					{
						float time = 1f;
						LTDescr expTween = LeanTween.value(base.container.formUI, SkillExpChange, skillExp_Before, skillExp_Cur, time);
						// Storing current as the new "before" value makes the rerun from
						// onComplete take the direct branch and settle the final value.
						expTween.onComplete = SetSkillDetailInfo_UI;
						expTween.setEase(LeanTweenType.linear);
						SetSkillExp_Before(m_MagicKind, skillExp_Cur);
					}
					else
					{
						SkillExpChange(skillExp_Cur);
					}
				}
			}
		}
	}

	private void SkillExpChange(float a_fValue_Cur)
	{
		string expFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("793");
		string s = string.Empty;
		// The value is truncated to int for the label while the bar uses the full float, so the
		// number steps while the bar moves smoothly.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s, expFormat, "nowexp", (int)a_fValue_Cur, "needexp", m_nSkillExp_Max);
		m_SkillDetailInfo_UI.La_ExpNum.text = s;
		m_SkillDetailInfo_UI.Pb_SkillExp.value = a_fValue_Cur / (float)m_nSkillExp_Max;
	}

	public void SetResearchBtnInfo_UI()
	{
		NrDataNewGuildSkill nrDataNewGuildSkill = NrTSingleton<NrTableNewGuildSkill>.Instance.Get(m_MagicKind);
		if (nrDataNewGuildSkill == null)
		{
			TsLog.LogError("NrDataNewGuildSkill is null!!");
			return;
		}
		NrDataNewGuildSkillDetail nrDataNewGuildSkillDetail = NrTSingleton<NrTableNewGuildSkillDetail>.Instance.Get(m_MagicKind);
		if (nrDataNewGuildSkillDetail == null)
		{
			TsLog.LogError("NrDataNewGuildSkillDetail is null!!");
			return;
		}
		m_bIsLimitOver = NrTSingleton<NewGuildManager>.Instance.IsSkillLimitOver();
		bool isComplete = IsSkillCompleteCheck(m_MagicKind);
		for (int i = 0; i < 3; i++)
		{
			int research_AddExp = GetResearch_AddExp(i);
			int research_AddContribute = GetResearch_AddContribute(i);
			m_SkillResearchInfo_UI[i].La_AddExpNum.text = research_AddExp.ToString();
			m_SkillResearchInfo_UI[i].La_Contribute.text = research_AddContribute.ToString();
			cBtnData btnData = new cBtnData();
			btnData.i32MagicKind = m_MagicKind;
			btnData.i32BtnIndex = i;
			btnData.byBtnValue = NrTSingleton<NewGuildManager>.Instance.GetSkillResearch_BtnValue(m_MagicKind, i);
			// The first button is always considered; the others only when the manager reports a
			// positive value for them. A completed skill closes all three.
			if ((i == 0 || btnData.byBtnValue > 0) && !isComplete)
			{
				// If no item info is found, the button keeps its previous look, but m_bIsOpen
				// stays false, so clicks are rejected.
				SIMPLE_ITEM needItemInfo = nrDataNewGuildSkillDetail.GetNeedItemInfo(i, btnData.byBtnValue);
				if (needItemInfo != null)
				{
					btnData.i64ItemUnique = needItemInfo.i64ItemUnique;
					btnData.i32ItemNum = needItemInfo.i32ItemNum;
					string researchBtn_ResourceIcon = GetResearchBtn_ResourceIcon(needItemInfo.i64ItemUnique);
					// N0 adds group separators and no decimals, for example 12000 becomes "12,000"
					// depending on culture.
					string itemNumText = $"{needItemInfo.i32ItemNum:N0}";
					m_SkillResearchInfo_UI[i].DT_ResourceIcon.gameObject.SetActive(true);
					m_SkillResearchInfo_UI[i].DT_ResourceIcon.spriteName = researchBtn_ResourceIcon;
					m_SkillResearchInfo_UI[i].BT_Donate.text = itemNumText;
					m_SkillResearchInfo_UI[i].BT_Donate.isEnabled = true;
					btnData.m_bIsOpen = true;
				}
			}
			else
			{
				m_SkillResearchInfo_UI[i].DT_ResourceIcon.gameObject.SetActive(false);
				m_SkillResearchInfo_UI[i].BT_Donate.text = "???";
				m_SkillResearchInfo_UI[i].BT_Donate.isEnabled = false;
				btnData.m_bIsOpen = false;
			}
			// Each refresh replaces the button's data, so clicks always see the latest state.
			m_SkillResearchInfo_UI[i].BT_Donate.data = btnData;
		}
	}

	public int GetResearch_AddExp(int a_nIndex)
	{
		// Indexes outside 0 to 2 yield 0.
		int result = 0;
		switch (a_nIndex)
		{
		case 0:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_1_EXP);
			break;
		case 1:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_2_EXP);
			break;
		case 2:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_3_EXP);
			break;
		}
		return result;
	}

	public int GetResearch_AddContribute(int a_nIndex)
	{
		int result = 0;
		switch (a_nIndex)
		{
		case 0:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_1_CONTRIBUTE);
			break;
		case 1:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_2_CONTRIBUTE);
			break;
		case 2:
			result = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_RESEARCH_3_CONTRIBUTE);
			break;
		}
		return result;
	}

	public string GetResearchBtn_ResourceIcon(long a_lItemUnique)
	{
		string result = string.Empty;
		// Item uniques map to small resource icons; any other unique falls back to "Win_I_Deco02".
		switch (a_lItemUnique)
		{
		case 600001L:
			result = "Win_I_RiceS";
			break;
		case 600011L:
			result = "Win_I_WoodS";
			break;
		case 600021L:
			result = "Win_I_CopperS";
			break;
		case 600031L:
			result = "Win_I_IronS";
			break;
		case 700001L:
			result = "Win_I_GoldS";
			break;
		default:
			result = "Win_I_Deco02";
			break;
		}
		return result;
	}

	public int GetSkillExp_Cur(int a_nMagicKind)
	{
		// A missing guild skill counts as 0 experience.
		int result = 0;
		NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(a_nMagicKind);
		if (guildSkill != null)
		{
			result = guildSkill.GetMagicExp();
		}
		return result;
	}

	public int GetSkillExp_Before(int a_nMagicKind)
	{
		int result = 0;
		NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(a_nMagicKind);
		if (guildSkill != null)
		{
			result = guildSkill.GetMagicExp_Before();
		}
		return result;
	}

	public void SetSkillExp_Before(int a_nMagicKind, int a_nValue)
	{
		NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(a_nMagicKind);
		if (guildSkill != null)
		{
			guildSkill.SetMagicExp_Before(a_nValue);
		}
	}

	public string GetStringSkillLimitTime(int a_nMagicKind)
	{
		// Starts from 0 so a limit from an earlier call does not survive when the manager now
		// reports none.
		m_nLimitTime = 0L;
		if (NrTSingleton<NewGuildManager>.Instance.GetSkillLimitTime() > 0)
		{
			m_nLimitTime = NrTSingleton<NewGuildManager>.Instance.GetSkillLimitTime();
		}
		if (m_nLimitTime > 0)
		{
			m_nRemainTime = m_nLimitTime - Plugin_Common.GetCurTime();
			// Only a negative remainder shows the expired text here; exactly 0 is passed to
			// ConvertTime, while Update_RemainTime treats 0 as expired.
			if (m_nRemainTime < 0)
			{
				m_strRemainTime = NrTSingleton<TableText>.Instance.GetTextByInterface("1745");
			}
			else
			{
				m_strRemainTime = Plugin_Common.ConvertTime(m_nRemainTime);
			}
			return m_strRemainTime;
		}
		return NrTSingleton<TableText>.Instance.GetTextByInterface("1745");
	}

	public bool IsOverSkillExp(int a_nMagicKind)
	{
		NrDataNewGuildSkill nrDataNewGuildSkill = NrTSingleton<NrTableNewGuildSkill>.Instance.Get(a_nMagicKind);
		if (nrDataNewGuildSkill == null)
		{
			TsLog.LogError("NrDataNewGuildSkill is null!!");
			// A missing table row counts as full, which blocks the research request.
			return true;
		}
		int magicExp = 0;
		NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(a_nMagicKind);
		if (guildSkill != null)
		{
			magicExp = guildSkill.GetMagicExp();
		}
		if (magicExp >= nrDataNewGuildSkill.m_nSkillExp_Max)
		{
			return true;
		}
		return false;
	}

	public bool IsSkillCompleteCheck(int a_nMagicKind)
	{
		NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(a_nMagicKind);
		if (guildSkill != null)
		{
			return guildSkill.IsMagicComplete();
		}
		// A missing guild skill counts as not complete, which leaves the buttons open.
		return false;
	}

	private void Send_GS_NEWGUILD_SKILL_SET_REQ(cBtnData btndata)
	{
		// While button lock 2 is on, neither the effect nor the packet is sent.
		if (NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock(2))
		{
			TsLog.LogError("Now Button Lock On");
		}
		else
		{
			UITextButton bT_Donate = m_SkillResearchInfo_UI[btndata.i32BtnIndex].BT_Donate;
			if (bT_Donate != null)
			{
				string effectAnimationClipName = GetEffectAnimationClipName(btndata.i32BtnIndex);
				// The effect is attached to the list background, and the button index picks its
				// animation clip.
				m_ExpAddEffect = BaseEffectManager.GetInstance().CreateUnit(formId, base.container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, m_DT_ListBG.gameObject, "fx_UI_skillupgrade", new Vector3(1f, 1f, 1f), 1f, effectAnimationClipName, null, null);
				if (m_ExpAddEffect != null)
				{
					m_ExpAddEffect.SetPosition(Vector3.zero);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "SKILL_UPGRADE");
				}
			}
			PROTOCOL.GS_NEWGUILD_SKILL_SET_REQ skillSetReq = new PROTOCOL.GS_NEWGUILD_SKILL_SET_REQ();
			skillSetReq.i32MagicKind = btndata.i32MagicKind;
			skillSetReq.i32ButtonIndex = btndata.i32BtnIndex;
			skillSetReq.byBtnValue = btndata.byBtnValue;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_SKILL_SET_REQ, skillSetReq);
			// The loading spinner is shown once the request packet has been sent.
			LoadingSpin_Dlg.Show_LoadingSpin(a_bIsShow: true);
		}
	}

	private string GetEffectAnimationClipName(int a_nBtnindex)
	{
		// Indexes outside 0 to 2 give an empty clip name.
		string result = string.Empty;
		if (a_nBtnindex == 0)
		{
			result = $"01";
		}
		else if (a_nBtnindex == 1)
		{
			result = $"02";
		}
		else if (a_nBtnindex == 2)
		{
			result = $"03";
		}
		return result;
	}
}
