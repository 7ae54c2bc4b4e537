using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lord's skill tree: three tabs (attack, defence, special; DlgGoonzuBattleSkill,
/// DlgGoonzuSubSkill, DlgGoonzuSupportSkill) over the edit copy of the skills (NrMyCharInfo's
/// GoonzuSkillTemp) and its point pool. OK saves the shown tab, Cancel drops the edits, the reset
/// button asks for the paid full reset; each asks through DlgMsgBoxSkillReset, as does a change of
/// tab or closing while edits are pending.
/// </summary>
public class DlgGoonzuSkillTree : Form, IUpdateable
{
	private UITextButton[] m_BT_Tab = new UITextButton[3];
	private UITextButton m_BT_OK;
	private UITextButton m_BT_Cancel;
	private UITextButton m_BT_FullReset;
	private UITextButton m_BT_Close;
	private UILabel m_La_SkillPoint;

	private Dictionary<eGOONZU_SKILL_TAB_TYPE, DlgGoonzuSkillBase> m_listSkillDlg = new Dictionary<eGOONZU_SKILL_TAB_TYPE, DlgGoonzuSkillBase>();

	/// <summary>
	/// The tab shown; a tab button pressed while edits are pending waits for the message box.
	/// </summary>
	private eGOONZU_SKILL_TAB_TYPE m_eCurTab = eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_ATTACK;

	public override void OnInitComponent()
	{
		for (int i = 0; i < m_BT_Tab.Length; i++)
		{
			m_BT_Tab[i] = GetControl<UITextButton>(string.Format("BT_Tab{0}", i + 1));
			m_BT_Tab[i].data = i + 1;
			m_BT_Tab[i].Click = OnClickTab;
		}
		m_BT_OK = GetControl<UITextButton>("BT_OK");
		m_BT_OK.Click = OnClickOK;
		m_BT_Cancel = GetControl<UITextButton>("BT_Cancel");
		m_BT_Cancel.Click = OnClickCancel;
		m_BT_FullReset = GetControl<UITextButton>("BT_FullReset");
		m_BT_FullReset.Click = OnClickFullReset;
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_BT_Close.Click = OnClickClose;
		m_La_SkillPoint = GetControl<UILabel>("La_SkillPoint");

		SetOkCancelButton(false);
	}

	public override void OnClose()
	{
		foreach (DlgGoonzuSkillBase dlg in m_listSkillDlg.Values)
		{
			if (dlg.goDlg != null)
			{
				Object.Destroy(dlg.goDlg);
			}
		}
		m_listSkillDlg.Clear();
	}

	public void Update()
	{
		IDlgGoonzuSkill dlg = GetCurrentSelectedSkillBase() as IDlgGoonzuSkill;
		if (dlg != null)
		{
			dlg.Update();
		}
	}

	public DlgGoonzuSkillBase GetCurrentSelectedSkillBase()
	{
		DlgGoonzuSkillBase dlg;
		m_listSkillDlg.TryGetValue(m_eCurTab, out dlg);
		return dlg;
	}

	/// <summary>
	/// Shows a tab on the saved skills: the edit copy is rebuilt from them.
	/// </summary>
	public void SetData(eGOONZU_SKILL_TAB_TYPE eTab)
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
		{
			return;
		}
		myCharInfo.SetGoonzuSkillTemp((int)eTab);

		m_eCurTab = eTab;
		DlgGoonzuSkillBase shown = GetSkillDlg(eTab);
		foreach (KeyValuePair<eGOONZU_SKILL_TAB_TYPE, DlgGoonzuSkillBase> pair in m_listSkillDlg)
		{
			if (pair.Value.goDlg != null)
			{
				pair.Value.goDlg.SetActive(pair.Value == shown);
			}
		}
		SetTabButton();

		IDlgGoonzuSkill dlg = shown as IDlgGoonzuSkill;
		if (dlg != null)
		{
			dlg.SetData();
		}
		UpdateData();
	}

	/// <summary>
	/// The points left in the edit copy.
	/// </summary>
	public void UpdateData()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
		{
			return;
		}
		m_La_SkillPoint.text = myCharInfo.GetSkillPointTemp().ToString();
	}

	public void UpdateCurTabData()
	{
		IDlgGoonzuSkill dlg = GetCurrentSelectedSkillBase() as IDlgGoonzuSkill;
		if (dlg != null)
		{
			dlg.UpdateData();
		}
	}

	/// <summary>
	/// OK and Cancel show while the edit copy differs from the saved skills.
	/// </summary>
	public void SetOkCancelButton(bool bShow)
	{
		m_BT_OK.gameObject.SetActive(bShow);
		m_BT_Cancel.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// Marks on a tab the nodes a skill still needs (SKILL_GRADE_DETAIL values).
	/// </summary>
	public void BlinkErrorNode(eGOONZU_SKILL_TAB_TYPE eTab, SortedDictionary<int, int> listErrorSkillKind)
	{
		DlgGoonzuSkillBase dlg;
		if (m_listSkillDlg.TryGetValue(eTab, out dlg))
		{
			dlg.BlinkErrorNode(listErrorSkillKind);
		}
	}

	/// <summary>
	/// The tab to go to once the tab left is saved.
	/// </summary>
	public void SetSelectTabIdx(int i32TabIdx)
	{
		SetData((eGOONZU_SKILL_TAB_TYPE)i32TabIdx);
		SetOkCancelButton(false);
	}

	/// <summary>
	/// The change of tab did not happen: the buttons mark the shown tab again.
	/// </summary>
	public void SetPrevTabIdx()
	{
		SetTabButton();
	}

	private DlgGoonzuSkillBase GetSkillDlg(eGOONZU_SKILL_TAB_TYPE eTab)
	{
		DlgGoonzuSkillBase dlg;
		if (m_listSkillDlg.TryGetValue(eTab, out dlg))
		{
			return dlg;
		}
		switch (eTab)
		{
		case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_ATTACK:
			dlg = new DlgGoonzuBattleSkill();
			break;
		case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_DEFENCE:
			dlg = new DlgGoonzuSubSkill();
			break;
		case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_SPECIAL:
			dlg = new DlgGoonzuSupportSkill();
			break;
		default:
			return null;
		}
		dlg.Init();
		if (dlg.goDlg != null)
		{
			dlg.goDlg.transform.SetParent(transform, false);
		}
		((IDlgGoonzuSkill)dlg).InitData();
		m_listSkillDlg.Add(eTab, dlg);
		return dlg;
	}

	private void SetTabButton()
	{
		for (int i = 0; i < m_BT_Tab.Length; i++)
		{
			m_BT_Tab[i].bg_Sprite.SetGrayScale(i + 1 != (int)m_eCurTab);
		}
	}

	private bool IsModified()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		return myCharInfo != null && myCharInfo.GetSkillPoint() != myCharInfo.GetSkillPointTemp();
	}

	private DlgMsgBoxSkillReset OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE type, int i32TabIdx, int i32PrevTabIdx)
	{
		DlgMsgBoxSkillReset msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxSkillReset>(G_ID.DLG_MSGBOX_SKILL_RESET, string.Empty);
		if (msgBox != null)
		{
			msgBox.SetData(type, i32TabIdx, i32PrevTabIdx);
		}
		return msgBox;
	}

	private void OnClickTab(UITextButton obj)
	{
		int i32TabIdx = (int)obj.data;
		if (i32TabIdx == (int)m_eCurTab)
		{
			return;
		}
		m_BT_Tab[i32TabIdx - 1].bg_Sprite.SetGrayScale(false);
		if (IsModified())
		{
			OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_NEXTTAB, i32TabIdx, (int)m_eCurTab);
			return;
		}
		SetSelectTabIdx(i32TabIdx);
	}

	private void OnClickOK(UITextButton obj)
	{
		OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_TAB, (int)m_eCurTab, 0);
	}

	private void OnClickCancel(UITextButton obj)
	{
		OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_RESET, (int)m_eCurTab, 0);
	}

	private void OnClickFullReset(UITextButton obj)
	{
		OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_FULLRESET, (int)m_eCurTab, 0);
	}

	private void OnClickClose(UITextButton obj)
	{
		if (IsModified())
		{
			OpenMsgBox(eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_CHANGEDATA, (int)m_eCurTab, 0);
			return;
		}
		Close();
	}
}
