/*
 * Shows one quest group's details and an action button whose purpose depends on the group's state.
 * SetInfo hides every optional control and asks NrQuestSystem for the group state. It then reveals
 * controls for the cleared, ongoing or acceptable case, or else only an OK message. The start
 * button stores a BunttonTempData that tags whether it carries a group or a quest. OnPlace
 * switches on that tag to warp, auto-path to the start place, or auto-path to the next unmet
 * condition, then closes both this form and the quest list.
 */
using Protocol;
using UnityEngine;
using UnityForms;

public class QuestList_Info_DLG : EzForm
{
    private DrawTexture m_DrawTexture_NPCFace;
    private Button m_Button_StartBTN;

    private Label m_Label_Summary;
    private Label m_Label_GroupName;
    private Button m_Button_Close;

    private Label m_Label_Label10;
    private DrawTexture m_DrawTexture_DrawTexture9;

    private Button m_Button_OK;

    private DrawTexture m_DrawTexture_codeBG;
    private DrawTexture m_DrawTexture_codeclear1;
    private DrawTexture m_DrawTexture_codeclear2;
    private Label m_Label_code1;
    private Label m_Label_code2;

    /// <summary>
    /// Pairs a kind tag with a payload. COMPLETE carries a CQuestGroup, and ONGOING and ACCEPTABLE
    /// carry a CQuest. END is the default, and OnPlace has no case for it, so it only closes the
    /// forms.
    /// </summary>
    public class BunttonTempData
    {
        public enum E_DATA_TYPE
        {
            E_DATA_TYPE_COMPLETE,
            E_DATA_TYPE_ONGOING,
            E_DATA_TYPE_ACCEPTABLE,

            E_DATA_TYPE_END,
        }

        public E_DATA_TYPE dataType = E_DATA_TYPE.E_DATA_TYPE_END;
        public object data;
    }

    public QuestList_Info_DLG()
    {
    }

    /// <summary>
    /// TopMost is set before the layout loads. The form is then centered over a black background at
    /// 1f.
    /// </summary>
    public override void InitializeComponent()
    {
        TopMost = true;
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.mobile, ref form, "QuestList/DLG_QuestList_Info_mobile", G_ID.QUESTLIST_INFO_DLG, true);

        Draggable = false;
        SetScreenCenter();
        ShowBlackBG(1f);
    }

    /// <summary>
    /// Close and OK share OnExit, and only the start button does real work.
    /// </summary>
    public override void SetComponent()
    {
        m_DrawTexture_NPCFace = GetControl("DrawTexture_NPCFace") as DrawTexture;
        m_Button_StartBTN = GetControl("Button_StartBTN") as Button;

        m_Label_Summary = GetControl("Label_Summary") as Label;
        m_Label_GroupName = GetControl("Label_GroupName") as Label;
        m_Button_Close = GetControl("Button_Close") as Button;

        m_Label_Label10 = GetControl("Label_Label10") as Label;
        m_DrawTexture_DrawTexture9 = GetControl("DrawTexture_DrawTexture9") as DrawTexture;

        m_Button_OK = GetControl("Button_OK") as Button;

        m_DrawTexture_codeBG = GetControl("DrawTexture_codeBG") as DrawTexture;
        m_DrawTexture_codeclear1 = GetControl("DrawTexture_codeclear1") as DrawTexture;
        m_DrawTexture_codeclear2 = GetControl("DrawTexture_codeclear2") as DrawTexture;
        m_Label_code1 = GetControl("Label_code1") as Label;
        m_Label_code2 = GetControl("Label_code2") as Label;

        m_Button_StartBTN.Click += OnPlace;
        m_Button_Close.Click += OnExit;
        m_Button_OK.Click += OnExit;
    }

    /// <summary>
    /// Visibility is reset on every call so controls from a previous group do not linger. The state
    /// is queried up to three times. The out overload supplies strQuestUnique for the ongoing and
    /// acceptable cases.
    /// </summary>
    public void SetInfo( CQuestGroup cGroup )
    {
        CQuest quest = null;

        m_Label_GroupName.Text = cGroup.GetGroupTitle();

        m_Label_Summary.Visible = false;
        m_DrawTexture_DrawTexture9.Visible = false;
        m_Button_Close.Visible = false;
        m_Label_Label10.Visible = false;
        m_Button_OK.Visible = false;

        // 퀘스트 진행 박스
        m_DrawTexture_codeBG.Visible = false;
        m_DrawTexture_codeclear1.Visible = false;
        m_DrawTexture_codeclear2.Visible = false;
        m_Label_code1.Visible = false;
        m_Label_code2.Visible = false;

        m_Button_StartBTN.Visible = false;

        CHARKIND_INFO npcInfo = null;
        string strQuestUnique = string.Empty;

        // This first check uses the overload without out, so strQuestUnique is filled only by the
        // later checks.
        if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(cGroup.GetGroupUnique()) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR)
        {
            m_Label_Summary.Visible = true;
            m_DrawTexture_DrawTexture9.Visible = true;
            m_Label_Label10.Visible = true;

            m_Button_StartBTN.Visible = true;
            m_Button_Close.Visible = true;

            // The portrait NPC comes from the group's character code, not from a quest.
            npcInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(cGroup.GetGroupInfo().m_CharCode);

            m_Label_Summary.Text = string.Empty;

            NrTSingleton<TableText>.Instance.GetText("Quest_Title", string.Format("summary_group_{0}", cGroup.GetGroupUnique()));
            string strTemp = string.Empty;
            string strText = NrTSingleton<TableText>.Instance.GetText("Interface", "3562");
            // Label10 shows interface text 3562 with the NPC name substituted for "targetname".
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTemp, strText, "targetname", npcInfo.GetName());
            m_Label_Label10.Text = strTemp;

            //QuestList에서 누른 퀘스트인 cGroup을 담아서 넘긴다.
            QuestList_Info_DLG.BunttonTempData tempData = new BunttonTempData();
            tempData.dataType = QuestList_Info_DLG.BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_COMPLETE;
            tempData.data = cGroup;

            // OnPlace warps to the group's coordinates for this tag.
            m_Button_StartBTN.Data = tempData;
        }
        else if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(cGroup.GetGroupUnique(), out strQuestUnique) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ONGONIG)
        {
            // On either early return only the group name has been set, and no portrait is drawn.
            quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);

            if (null == quest)
            {
                return;
            }

            USER_CURRENT_QUEST_INFO curQuest = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(strQuestUnique);

            if (null == curQuest)
            {
                return;
            }

            m_Button_StartBTN.Visible = true;
            m_Button_Close.Visible = true;
            m_DrawTexture_codeBG.Visible = true;

            //Quest 자신인 quest를 담아서 넘긴다.
            QuestList_Info_DLG.BunttonTempData tempData = new BunttonTempData();
            tempData.dataType = QuestList_Info_DLG.BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_ONGOING;
            tempData.data = quest;

            m_Button_StartBTN.Data = tempData;

            // From here the button carries the quest itself, and OnPlace picks which condition to
            // path to.
            m_Button_StartBTN.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2214");

            // Each of the first two conditions is shown only if it is present with a positive
            // code. A met, non-failed condition gets its clear mark and text prefixed by color
            // code 1105.
            if (quest.GetQuestCommon().cQuestCondition[0] != null && quest.GetQuestCommon().cQuestCondition[0].i32QuestCode > 0)
            {
                m_Label_code1.Visible = true;
                string strText1 = quest.GetConditionText(curQuest.i64ParamVal[0]);

                if (quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[0].i64Param, ref curQuest.i64ParamVal[0]) && curQuest.bFailed == 0)
                {
                    m_DrawTexture_codeclear1.Visible = true;
                    m_Label_code1.Text = NrTSingleton<CTextParser>.Instance.GetTextColor("1105") + strText1;
                }
                else
                {
                    m_Label_code1.Text = strText1;
                }
            }

            if (quest.GetQuestCommon().cQuestCondition[1] != null && quest.GetQuestCommon().cQuestCondition[1].i32QuestCode > 0)
            {
                m_Label_code2.Visible = true;
                // Index 1 is passed so the second condition's text and check use slot 1.
                string strText2 = quest.GetConditionText(curQuest.i64ParamVal[1], 1);

                if (quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[1].i64Param, ref curQuest.i64ParamVal[1], 1) && curQuest.bFailed == 0)
                {
                    m_DrawTexture_codeclear2.Visible = true;
                    m_Label_code2.Text = NrTSingleton<CTextParser>.Instance.GetTextColor("1105") + strText2;
                }
                else
                {
                    m_Label_code2.Text = strText2;
                }
            }

            // This may be null, which is handled by the portrait check at the end.
            npcInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(quest.GetQuestNpcCharKind());
        }
        else if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(cGroup.GetGroupUnique(), out strQuestUnique) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ACCEPABLE)
        {
            quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);

            if (null == quest)
            {
                return;
            }

            npcInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(quest.GetQuestNpcCharKind());

            if (null == npcInfo)
            {
                return;
            }

            m_Button_StartBTN.Visible = true;
            m_Label_Summary.Visible = true;
            m_Button_Close.Visible = true;
            m_Label_Label10.Visible = true;
            m_DrawTexture_DrawTexture9.Visible = true;

            m_Label_Summary.Text = string.Empty;

            NrTSingleton<TableText>.Instance.GetText("Quest_Title", string.Format("summary_group_{0}", cGroup.GetGroupUnique()));
            string strTemp = string.Empty;
            string strText = NrTSingleton<TableText>.Instance.GetText("Interface", "3562");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTemp, strText, "targetname", npcInfo.GetName());
            m_Label_Label10.Text = strTemp;

            QuestList_Info_DLG.BunttonTempData tempData = new BunttonTempData();
            tempData.dataType = QuestList_Info_DLG.BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_ACCEPTABLE;
            tempData.data = quest;

            m_Button_StartBTN.Data = tempData;
        }
        else
        {
            // The first quest is only checked for existence. This branch gives no start button,
            // only OK and an interface message.
            quest = cGroup.GetFirstQuest();

            if (null == quest)
            {
                return;
            }

            m_Button_OK.Visible = true;
            m_Label_Label10.Visible = true;
            m_DrawTexture_DrawTexture9.Visible = true;

            m_Label_Label10.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3580");
        }

        // Both the NPC info and its image may be missing. Either way the portrait is left
        // unchanged.
        if (null != npcInfo)
        {
            Texture2D Img = npcInfo.GetCharImg(eCHAR_IMG_TYPE.NpcProfile);

            if (null != Img)
            {
                m_DrawTexture_NPCFace.SetTexture(Img);
            }
        }
    }

    /// <summary>
    /// Data is null when SetInfo never stored a tag, and then nothing is closed.
    /// </summary>
    private void OnPlace(IUIObject obj)
    {
        BunttonTempData buttonData = (obj as Button).Data as BunttonTempData;

        if (buttonData == null)
        {
            return;
        }

        switch (buttonData.dataType)
        {
            case BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_ACCEPTABLE:                
                {
                    CQuest quest = buttonData.data as CQuest;
                    if (null == quest)
                    {
                        return;
                    }

                    NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathStartPlace(quest);
                }
                break;
            case BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_COMPLETE:
                {
                    CQuestGroup quest = buttonData.data as CQuestGroup;

                    if (null == quest)
                    {
                        return;
                    }

                    // Packs map and section into one number. For example, map 12 and section 3
                    // give 1203, which stays distinct only while the section is below 100.
                    int mapIndex = quest.GetGroupInfo().m_i32MapIdx * 100 + quest.GetGroupInfo().m_i32Mapsec;
                    NrTSingleton<Warp>.Instance.direct_warp_to_dungeon(Protocol.Plugin.Define.eWARP_TYPE.WT_QUEST, mapIndex, quest.GetGroupInfo().m_sMon_X, quest.GetGroupInfo().m_sMon_Y);
                }                
                break;
            case BunttonTempData.E_DATA_TYPE.E_DATA_TYPE_ONGOING:
                {
                    CQuest quest = buttonData.data as CQuest;
                    if (null == quest)
                    {
                        return;
                    }
                    USER_CURRENT_QUEST_INFO curQuest = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(quest.GetQuestUnique());
                    if (null == curQuest)
                    {
                        return;
                    }

                    CSelQuestInfo selQuestInfo = new CSelQuestInfo();
                    selQuestInfo.m_SelQuest = quest;
                    selQuestInfo.bType = 1;
                    // Targets the first unmet condition in index order when the quest is not
                    // failed. If both conditions are met or the quest has failed, it paths with
                    // m_bComplete true and condition 0.
                    if (quest.GetQuestCommon().cQuestCondition[0] != null
                        && quest.GetQuestCommon().cQuestCondition[0].i32QuestCode > 0
                        && quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[0].i64Param, ref curQuest.i64ParamVal[0]) == false
                        && curQuest.bFailed == 0)
                    {
                        selQuestInfo.m_bComplete = false;
                        selQuestInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[0];
                        selQuestInfo.strCon = quest.GetConditionText(curQuest.i64ParamVal[0]);
                        NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(selQuestInfo);
                    }
                    else if (quest.GetQuestCommon().cQuestCondition[1] != null
                        && quest.GetQuestCommon().cQuestCondition[1].i32QuestCode > 0
                        && quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[1].i64Param, ref curQuest.i64ParamVal[1], 1) == false
                        && curQuest.bFailed == 0)
                    {
                        selQuestInfo.m_bComplete = false;
                        selQuestInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[1];
                        selQuestInfo.strCon = quest.GetConditionText(curQuest.i64ParamVal[1], 1);
                        NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(selQuestInfo);
                    }
                    else
                    {
                        selQuestInfo.m_bComplete = true;
                        selQuestInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[0];
                        selQuestInfo.strCon = quest.GetConditionText(curQuest.i64ParamVal[0]);
                        NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(selQuestInfo);
                    }
                }
                break;
        }

        // Closes the quest list and then this form. Any early return above skips both closes.
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.QUESTLIST_DLG);

        Close();
    }

    /// <summary>
    /// Closes only this form. The quest list stays open.
    /// </summary>
    private void OnExit(IUIObject obj)
    {
        Close();
    }
};
