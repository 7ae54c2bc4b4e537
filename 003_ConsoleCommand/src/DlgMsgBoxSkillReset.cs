using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

/// <summary>
/// Confirmation dialog for the skill tree: tab changes, a reset, a paid full reset, discarding
/// edits, and saving before moving to another tab.
/// </summary>
public class DlgMsgBoxSkillReset : Form
{
    private UILabel m_Label_title;
    private UILabel m_La_explain2;
    private UITextButton m_BT_No2;
    private UITextButton m_BT_Buy;
    private UILabel m_La_Goldnum;

    private UITextButton m_BT_2No2;
    private UITextButton m_BT_2Buy;

    private SortedDictionary<int, int> m_listErrorSkillKind = new SortedDictionary<int, int>();

    private eGOONZU_SKILL_MSGBOX_TYPE m_type;
    private int m_i32TabIdx = (int)eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_ATTACK;
    private int m_i32PrevTabIdx = (int)eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_ATTACK;

    //TEXT 요소
    private string strFormat = string.Empty;
    private string strContents = string.Empty;
    private string strParam = string.Empty;

    public DlgMsgBoxSkillReset()
	{
	}

	public override void OnInitComponent()
	{
        m_Label_title = GetControl<UILabel>("Label_title");
        m_La_explain2 = GetControl<UILabel>("La_explain2");
        m_BT_No2 = GetControl<UITextButton>("BT_No2");
        m_BT_No2.Click = OnClickCancel;

        m_BT_Buy = GetControl<UITextButton>("BT_Buy");
        m_BT_Buy.Click = OnClickOk;

        m_La_Goldnum = GetControl<UILabel>("La_Goldnum");

        m_BT_2No2 = GetControl<UITextButton>("BT_2No2");
        m_BT_2No2.Click = OnClickCancel;

        m_BT_2Buy = GetControl<UITextButton>("BT_2Buy");
        m_BT_2Buy.Click = OnClickOk;
	}

	public override void OnInitData()
	{
	}
	
	public override void OnShow()
	{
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

    /// <summary>
    /// The previous tab index is only read by the next-tab type; other types may omit it. Tab index
    /// 1, 2 and 3 choose the attack, defence and special tree texts.
    /// </summary>
    public void SetData(eGOONZU_SKILL_MSGBOX_TYPE type, int i32TabIdx, int i32PrevTabIdx = 0)
    {
        m_type = type;
        m_i32TabIdx = i32TabIdx;
        m_i32PrevTabIdx = i32PrevTabIdx;

        switch (type)
        {
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_TAB:
                {
                    m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("470");
                    strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("722");//{#text}을(를)\n 변경하시겠습니까?

                    // An index outside 1 to 3 keeps strParam from the last call, so an earlier tab
                    // name can show.
                    switch (m_i32TabIdx)
                    {
                        case 1:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("658");//{#text}공격 스킬 트리
                                break;
                            }
                        case 2:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("672");//{#text}방어 스킬 트리
                                break;
                            }
                        case 3:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("2529");//{#text}특성 스킬 트리
                                break;
                            }
                    }
                    // strContents is rebuilt from strFormat with the tab name put in for the text
                    // parameter.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strContents, strFormat, "text", strParam);

                    m_La_explain2.text = strContents;

                    SetShowLayer((int)eLAYER.LAYER_GOONZU, true);
                    SetShowLayer((int)eLAYER.LAYER_NONERESET, false);
                    break;
                }
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_RESET:
                {
                    m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("470");
                    m_La_explain2.text = NrTSingleton<TableText>.Instance.GetTextByMessageBox("26");

                    SetShowLayer((int)eLAYER.LAYER_GOONZU, true);
                    SetShowLayer((int)eLAYER.LAYER_NONERESET, false);
                    break;
                }
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_FULLRESET:
                {
                    m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("673");//스킬 포인트 완전초기화
                    m_La_explain2.text = NrTSingleton<TableText>.Instance.GetTextByMessageBox("624");//모든트리
                    // Price comes from the common constants table and is shown with thousands
                    // separators, e.g. 1500000 as "1,500,000".
                    int PRICE = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GOONZU_SKILL_INIT_COST);
                    {
                        m_La_Goldnum.text = string.Format("{0:N0}", PRICE);
                    }

                    // Full reset swaps the plain confirm layer for the one with the gold price and
                    // its own buttons.
                    SetShowLayer((int)eLAYER.LAYER_GOONZU, false);
                    SetShowLayer((int)eLAYER.LAYER_NONERESET, true);
                    break;
                }
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_CHANGEDATA:
                {
                    m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("470");
                    m_La_explain2.text = NrTSingleton<TableText>.Instance.GetTextByMessageBox("27");

                    SetShowLayer((int)eLAYER.LAYER_GOONZU, true);
                    SetShowLayer((int)eLAYER.LAYER_NONERESET, false);
                    break;
                }
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_NEXTTAB:
                {
                    m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("470");
                    strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("722");//{#text}을(를)\n 변경하시겠습니까?

                    // Names the tab being left, not the one being opened, because that tab's edits
                    // are the ones saved.
                    switch (m_i32PrevTabIdx)
                    {
                        case 1:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("658");//{#text}공격 스킬 트리
                                break;
                            }
                        case 2:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("672");//{#text}방어 스킬 트리
                                break;
                            }
                        case 3:
                            {
                                strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("2529");//{#text}특성 스킬 트리
                                break;
                            }
                    }
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strContents, strFormat, "text", strParam);

                    m_La_explain2.text = strContents;

                    SetShowLayer((int)eLAYER.LAYER_GOONZU, true);
                    SetShowLayer((int)eLAYER.LAYER_NONERESET, false);
                    break;
                }
        }
    }

    /// <summary>
    /// Checks the temporary skill levels and, only if all checks pass, sends them to the server and
    /// clears the modified flag. Returns false on a missing character, too few points, or any rule
    /// failure; nothing is sent then.
    /// </summary>
    private bool CheckAndSaveGoonzuSkill(int i32TabIdx)
    {
        // Cleared on each call so errors from an earlier attempt are not shown again.
        m_listErrorSkillKind.Clear();

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
            return false;

        GoonzuSkill skill = null;

        // Points already spent: the sum of saved skill levels.
        int nat_i32UseSkillPoint = 0;
        var skillKinds = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
        foreach (var kind in skillKinds)
        {
            skill = myCharInfo.GetGoonzuSkill(kind.SKILL_KIND);
            if (skill == null)
            {
                continue;
            }

            nat_i32UseSkillPoint += skill.GetLevel();
        }

        int i32UseSkillPoint = 0;
        GoonzuSkill skillTemp = null;

        int i = 0;
        // Sums the edited levels and checks each edited skill against its prerequisite skills.
        foreach (var kind in skillKinds)
        {
            skill = myCharInfo.GetGoonzuSkillTemp(kind.SKILL_KIND);
            if (skill == null)
            {
                continue;
            }

            i = 0;
            for (; i < kind.NEXT_CONDITION.Length; ++i)
            {
                // Zero or negative entries mark unused prerequisite slots.
                if (0 >= kind.NEXT_CONDITION[i])
                {
                    continue;
                }

                skillTemp = myCharInfo.GetGoonzuSkillTemp(kind.NEXT_CONDITION[i]);
                if (skillTemp == null)
                {
                    continue;
                }
                // A prerequisite only counts here when it has a level in the edited set.
                if (0 >= skillTemp.GetLevel())
                {
                    continue;
                }

                // 낭녀레벨 체크
                if (myCharInfo.GetLevel() < kind.GOONZU_LEVEL_LIMIT)
                {
                    // One entry per skill kind; the first failed rule decides the shown value.
                    if (!m_listErrorSkillKind.ContainsKey(kind.SKILL_KIND))
                    {
                        m_listErrorSkillKind[kind.SKILL_KIND] = kind.SKILL_GRADE_DETAIL;
                    }
                }

                // 습득 및 레벨 체크
                if (!myCharInfo.IsGoonzuSkillLevelupTemp(kind.NEXT_CONDITION[i]))
                {
                    if (!m_listErrorSkillKind.ContainsKey(kind.SKILL_KIND))
                    {
                        m_listErrorSkillKind[kind.SKILL_KIND] = kind.SKILL_GRADE_DETAIL;
                    }
                }
            }

            i32UseSkillPoint += skill.GetLevel();
        }

        // Edited levels may not use more than free points plus points already spent. Example: 5
        // free and 10 spent allow up to 15 edited levels; 16 fails.
        if (myCharInfo.GetSkillPoint() + nat_i32UseSkillPoint < i32UseSkillPoint)
        {
            TsLog.Log("---- Error : {0} < {1}", myCharInfo.GetSkillPoint() + nat_i32UseSkillPoint, i32UseSkillPoint);
            return false;
        }

        // 잘못 설정되어있는 스킬들 보여주기
        if (0 < m_listErrorSkillKind.Keys.Count)
        {
            TsLog.Log("---- Error : {0}", m_listErrorSkillKind.Keys.Count);

            if (NrGlobalReference.Instance.GetGMLevel() > 0)
            {
                // MsgBox
                DlgMsgBoxSkillError dlg_GMError = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxSkillError>(G_ID.GOONZUSKILL_MSG_DLG, string.Empty);
                if (dlg_GMError != null)
                {
                    dlg_GMError.SetData(m_listErrorSkillKind.Values);
                }
            }

            return false;
        }

        // 서버 전송
        PROTOCOL.GAME.GS_GOONZU_SKILL_SET_REQ recvMsg = new PROTOCOL.GAME.GS_GOONZU_SKILL_SET_REQ();

        // Slots are filled from 0 with only skills that have a kind and level above 0, so the
        // arrays stay packed.
        i = 0;
        // The tab index is sent as a byte, so it must fit in 0 to 255.
        recvMsg.byteType = (byte)i32TabIdx;

        foreach (var kind in skillKinds)
        {
            skillTemp = myCharInfo.GetGoonzuSkillTemp(kind.SKILL_KIND);
            if (skillTemp == null)
            {
                continue;
            }
            if (0 >= skillTemp.GetKind() || 0 >= skillTemp.GetLevel())
            {
                continue;
            }

            recvMsg.i32SkillKind[i] = skillTemp.GetKind();
            recvMsg.i32SkillLevel[i] = skillTemp.GetLevel();

            ++i;
        }

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GOONZU_SKILL_SET_REQ, recvMsg);
        // The info dialog and modified flag are only reset after the packet is sent.
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.GOONZUSKILL_INFO_DLG);
        myCharInfo.SetGoonzuSkillModified(false);

        return true;
    }

    public void OnClickOk(UITextButton obj)
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
            return;
        
        switch (m_type)
        {
                //스킬트리 탭 이동//스킬트리 입장
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_TAB:
                {
                    // The save result is ignored; the dialog closes and the tutorial trigger fires
                    // even when the save fails.
                    CheckAndSaveGoonzuSkill(m_i32TabIdx);
                    base.Close();
                    NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.GOONZUSKILLTREE_RESET_DLG, "BT_Buy", null);
                    break;
                }
                //스킬초기화//스킬트리 초기화
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_RESET:
                {
                    // Reset only reloads the tree from the saved data on the client; no packet is
                    // sent.
                    DlgGoonzuSkillTree dlg_GoonzuSkillTreeBase = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);
                    if (dlg_GoonzuSkillTreeBase != null)
                    {
                        dlg_GoonzuSkillTreeBase.SetData((eGOONZU_SKILL_TAB_TYPE)m_i32TabIdx);
                        dlg_GoonzuSkillTreeBase.SetOkCancelButton(false);
                    }

                    MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.GOONZUSKILL_INFO_DLG);
                    base.Close();
                    myCharInfo.SetGoonzuSkillModified(false);

                    break;
                }
                //스킬 포인트 완전초기화
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_FULLRESET:
                {
                    // The full reset is a server request with an empty body; the price shown is
                    // not checked here.
                    PROTOCOL.GAME.GS_GOONZU_SKILL_INIT_REQ recvMsg = new PROTOCOL.GAME.GS_GOONZU_SKILL_INIT_REQ();
                    PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GOONZU_SKILL_INIT_REQ, recvMsg);

                    MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.GOONZUSKILL_INFO_DLG);
                    base.Close();
                    myCharInfo.SetGoonzuSkillModified(false);

                    break;
                }
                //탭 이동 취소 //스킬트리 입장 취소
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_CHANGEDATA:
                {
                    MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_GOONZU_SKILL_TREE);

                    MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.GOONZUSKILL_INFO_DLG);
                    base.Close();
                    myCharInfo.SetGoonzuSkillModified(false);
                }
                break;
                //스킬트리 탭 -> 다른 탭으로 이동
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_NEXTTAB:
                {
                    //저장성공하면 예외처리
                    if (CheckAndSaveGoonzuSkill(m_i32PrevTabIdx))
                    {
                        switch ((eGOONZU_SKILL_TAB_TYPE)m_i32TabIdx)
                        {
                            case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_ATTACK:
                                {
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_DEFENCE_DLG);
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_SPECIAL_DLG);
                                    break;
                                }
                            case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_DEFENCE:
                                {
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_ATTACK_DLG);
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_SPECIAL_DLG); break;
                                }
                            case eGOONZU_SKILL_TAB_TYPE.SKILL_TAB_SPECIAL:
                                {
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_ATTACK_DLG);
                                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GOONZUSKILL_DEFENCE_DLG); 
                                    break;
                                }
                        }

                        DlgGoonzuSkillTree dlg_GoonzuSkillTreeBase = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);
                        if (dlg_GoonzuSkillTreeBase != null)
                        {
                            dlg_GoonzuSkillTreeBase.SetSelectTabIdx(m_i32TabIdx);
                        }
                    }
                    else
                    {
                        DlgGoonzuSkillTree dlg_GoonzuSkillTreeBase = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);
                        if (dlg_GoonzuSkillTreeBase != null)
                        {
                            dlg_GoonzuSkillTreeBase.SetPrevTabIdx();
                        }
                    }
                    base.Close();
                    break;
                }
        }
    }

    public void OnClickCancel(UITextButton obj)
    {
        switch (m_type)
        {
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_TAB:
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_RESET:
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_FULLRESET:
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_CHANGEDATA:
                {
                    base.Close();
                    break;
                }
            // Cancelling a tab move also returns the tree to the previous tab, so the selection
            // matches the shown tree.
            case eGOONZU_SKILL_MSGBOX_TYPE.SKILL_MSGBOX_GO_NEXTTAB:
                {
                    DlgGoonzuSkillTree dlg_GoonzuSkillTreeBase = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);
                    if (dlg_GoonzuSkillTreeBase != null)
                    {
                        dlg_GoonzuSkillTreeBase.SetPrevTabIdx();
                    }
                    base.Close();
                    break;
                }
        }
    }

}
