/*
 * Shows the player's in-progress quests in six fixed slot rows next to a list of quest groups, and
 * swaps the group list for one group's quests when a group is picked. SetComponent looks up the
 * controls by name, wires the buttons and then fills both views. SetShowQuestList switches between
 * the group view and the quest-list view, and OnCloseQuestlist returns to the slots by rebuilding
 * them. Each button stores the CQuest or CQuestGroup it acts on in its Data field, and the click
 * handlers read it back. Based on the quest state reported by NrQuestSystem, a click sends a
 * completion request, opens NPC talk, or starts auto-pathing and closes the form.
 */
using System;
using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;

public class QuestList_DLG : EzForm
{
    /// <summary>
    /// Caps the slot index in SetOngoingInfo. It equals the length of m_QuestOngoing_Con and the
    /// literal 6 used in the loops, so all of them must change together.
    /// </summary>
    private const int MAX_ONGOING_COUNT = 6;

    private NewListBox m_NewListBox_Grouplist;
    private DrawTexture m_DrawTexture_Npc;

    private DrawTexture m_DrawTexture_QuestlistBG;
    private NewListBox m_NewListBox_Questlist;

    private DrawTexture m_DrawTexture_QuestlisttitleBG;
    private Label m_Label_Questlisttitle;
    private Button m_Button_QuestClose;
    /// <summary>
    /// Each element groups one slot row: a code label, go and delete buttons, and a background. The
    /// elements are created in SetComponent, so the array holds only nulls until then.
    /// </summary>
    private QUEST_ONGOING_CONTROL[] m_QuestOngoing_Con = new QUEST_ONGOING_CONTROL[6];

    public QuestList_DLG()
    {
    }

    /// <summary>
    /// Loads the mobile layout and registers it under QUESTLIST_DLG. Controls exist only after
    /// this, which is why SetComponent does the name lookups.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.mobile, ref form, "QuestList/QuestList_mobile", G_ID.QUESTLIST_DLG, true);

        Draggable = false;
    }

    public override void SetComponent()
    {
        // Lookups are by exact control name. A name that is absent from the layout leaves its
        // field null, and the first access to that field throws.
        m_NewListBox_Grouplist = GetControl("NewListBox_Grouplist") as NewListBox;
        m_DrawTexture_Npc = GetControl("DrawTexture_Npc") as DrawTexture;

        m_DrawTexture_QuestlistBG = GetControl("DrawTexture_QuestlistBG") as DrawTexture;
        m_NewListBox_Questlist = GetControl("NewListBox_Questlist") as NewListBox;

        m_DrawTexture_QuestlisttitleBG = GetControl("DrawTexture_QuestlisttitleBG") as DrawTexture;
        m_Label_Questlisttitle = GetControl("Label_Questlisttitle") as Label;

        m_Button_QuestClose = GetControl("Button_QuestClose") as Button;

        m_Button_QuestClose.Click += OnCloseQuestlist;

        // The slot objects must exist before the lookups below assign their fields.
        for (int i = 0; i < 6; ++i)
        {
            m_QuestOngoing_Con[i] = new QUEST_ONGOING_CONTROL();
        }

        m_QuestOngoing_Con[0].m_Label_Code = GetControl("Label_Code1") as Label;
        m_QuestOngoing_Con[0].m_Button_Go = GetControl("Button_Go1") as Button;
        m_QuestOngoing_Con[0].m_Button_Delete = GetControl("Button_Delete1") as Button;
        m_QuestOngoing_Con[0].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG1") as DrawTexture;

        m_QuestOngoing_Con[1].m_Label_Code = GetControl("Label_Code2") as Label;
        m_QuestOngoing_Con[1].m_Button_Go = GetControl("Button_Go2") as Button;
        m_QuestOngoing_Con[1].m_Button_Delete = GetControl("Button_Delete2") as Button;
        m_QuestOngoing_Con[1].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG2") as DrawTexture;

        m_QuestOngoing_Con[2].m_Label_Code = GetControl("Label_Code3") as Label;
        m_QuestOngoing_Con[2].m_Button_Go = GetControl("Button_Go3") as Button;
        m_QuestOngoing_Con[2].m_Button_Delete = GetControl("Button_Delete3") as Button;
        m_QuestOngoing_Con[2].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG3") as DrawTexture;

        m_QuestOngoing_Con[3].m_Label_Code = GetControl("Label_Code4") as Label;
        m_QuestOngoing_Con[3].m_Button_Go = GetControl("Button_Go4") as Button;
        m_QuestOngoing_Con[3].m_Button_Delete = GetControl("Button_Delete4") as Button;
        // This slot's background name has an underscore before the digit. Because matching is
        // exact, it must stay as the layout spells it.
        m_QuestOngoing_Con[3].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG_4") as DrawTexture;

        m_QuestOngoing_Con[4].m_Label_Code = GetControl("Label_Code5") as Label;
        m_QuestOngoing_Con[4].m_Button_Go = GetControl("Button_Go5") as Button;
        m_QuestOngoing_Con[4].m_Button_Delete = GetControl("Button_Delete5") as Button;
        m_QuestOngoing_Con[4].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG5") as DrawTexture;

        m_QuestOngoing_Con[5].m_Label_Code = GetControl("Label_Code6") as Label;
        m_QuestOngoing_Con[5].m_Button_Go = GetControl("Button_Go6") as Button;
        m_QuestOngoing_Con[5].m_Button_Delete = GetControl("Button_Delete6") as Button;
        m_QuestOngoing_Con[5].m_DrawTexture_CodeBG = GetControl("DrawTexture_CodeBG6") as DrawTexture;

        // All six rows share the same two handlers. The quest acted on comes from the clicked
        // button's Data, which SetOngoingInfo sets.
        for (int i = 0; i < 6; ++i )
        {
            m_QuestOngoing_Con[i].m_Button_Go.Click += OnStart;
            m_QuestOngoing_Con[i].m_Button_Delete.Click += OnCancle;
        }

        // The NPC portrait uses a fixed character-kind id. If no info is found, the texture stays
        // as the layout left it.
        CHARKIND_INFO charInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(6814);

        if (null != charInfo)
        {
            m_DrawTexture_Npc.SetTexture(charInfo.GetCharImg(eCHAR_IMG_TYPE.NpcProfile));
        }
		
        // Both views are filled on open. SetOngoingInfo also hides the quest-list view, so the
        // form starts on the slots and groups.
        SetOngoingInfo();
        SetGroupList();
    }

    /// <summary>
    /// Used by OnQuest to clear the slot area while a group's quest list is shown.
    /// </summary>
    private void SetShowOngoingCon(bool bShow)
    {
        for (int i = 0; i < 6; ++i )
        {
            m_QuestOngoing_Con[i].SetShow(bShow);
        }

    }

    /// <summary>
    /// Passing true shows the quest-list panel, its title and its close button, and hides the group
    /// list and the form's own closeButton. Passing false does the reverse, so only one view and
    /// one close control are visible at a time.
    /// </summary>
    private void SetShowQuestList(bool bShow)
    {
        m_DrawTexture_QuestlistBG.Visible = bShow;
        m_NewListBox_Questlist.Visible = bShow;

        m_Label_Questlisttitle.Visible = bShow;
        m_DrawTexture_QuestlisttitleBG.Visible = bShow;

        m_Button_QuestClose.Visible = bShow;

        m_NewListBox_Grouplist.Visible = !bShow;
        closeButton.Visible = !bShow;
    }

    /// <summary>
    /// Slot i mirrors record i of the user's current quests. Each slot is hidden first and shown
    /// again only when its record names a quest that CQuestManager knows. A shown slot gets its
    /// button text, the quest in both buttons' Data, and the first condition's progress text.
    /// </summary>
    public void SetOngoingInfo()
    {
        SetShowQuestList(false);
        USER_CURRENT_QUEST_INFO[] userQuest = NrTSingleton<NrQuestSystem>.Instance.GetUserCurrentQuestInfo();

        // The return at MAX_ONGOING_COUNT means only records 0 to 5 are read, so userQuest must
        // hold at least six entries.
        for (int i = 0; i < 10; ++i)
        {
            if ( i >= MAX_ONGOING_COUNT )
            {
                return;
            }
            m_QuestOngoing_Con[i].SetShow(false);

            // An empty unique marks an unused record, and its slot stays hidden.
            if ( userQuest[i].strQuestUnique == string.Empty )
            {
                continue;
            }

            CQuest quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(userQuest[i].strQuestUnique);

            if (null == quest)
            {
                continue;
            }

            m_QuestOngoing_Con[i].SetShow(true);

            // The progress value is passed by ref, so CheckCondition may write to it. Only a met
            // condition with bFailed 0 gets text 493, the same text OnQuest shows for
            // QUESTSTATE_COMPLETE; every other case gets 3685.
            if (quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[0].i64Param, ref userQuest[i].i64ParamVal[0]) && userQuest[i].bFailed == 0)
            {
                m_QuestOngoing_Con[i].m_Button_Go.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "493");
            }
            else
            {
                m_QuestOngoing_Con[i].m_Button_Go.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3685");
            }

            // OnStart reads this Data, and OnCancle reads the Delete button's copy.
            m_QuestOngoing_Con[i].m_Button_Go.Data = quest;
            m_QuestOngoing_Con[i].m_Button_Delete.Data = quest;

            m_QuestOngoing_Con[i].m_Label_Code.Text = quest.GetConditionText(userQuest[i].i64ParamVal[0]);
        }
    }

    /// <summary>
    /// When the quest is complete, sends GS_QUEST_COMPLETE_REQ with the quest unique copied into
    /// the packet and keeps the form open. Otherwise it starts auto-pathing with bType 1 and closes
    /// the form, the same as the last two branches of OnStartQuest.
    /// </summary>
    private void OnStart(IUIObject obj)
    {
        CQuest quest = (obj as Button).Data as CQuest;

        if ( null == quest )
        {
            return;
        }

        // The state is read again at click time, not taken from the button text, so the two can
        // disagree if the state changed after the slots were filled.
        if ( NrTSingleton<NrQuestSystem>.Instance.GetQuestState(quest.GetQuestUnique()) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE )
        {
            GS_QUEST_COMPLETE_REQ req = new GS_QUEST_COMPLETE_REQ();

            TKString.StringChar(quest.GetQuestUnique(), ref req.strQuestUnique);
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_COMPLETE_REQ, req);
        }
        else
        {
            CSelQuestInfo info = new CSelQuestInfo();

            info.m_SelQuest = quest;
            info.bType = 1;

            NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathOnQuestState(info);
            Close();
        }
    }

    /// <summary>
    /// 퀘스트를 포기하는 함수
    /// </summary>
    /// <param name="obj"></param>
    private void OnCancle(IUIObject obj)
    {
        // Nothing is sent here. The handler builds a message box whose text is interface text 3686
        // with the quest title substituted for "target".
        CQuest quest = (obj as Button).Data as CQuest;

        if (null == quest)
        {
            return;
        }        

        string title = NrTSingleton<TableText>.Instance.GetText("Interface", "799");
        string strText = NrTSingleton<TableText>.Instance.GetText("Interface", "3686");
        string realText = String.Empty;

        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref realText, strText, "target", quest.GetQuestTitle());

        // CancleQuest is the box's callback, and the quest is passed as its object argument.
        MsgBoxUI.Create(new Action<MsgBoxUI, object>(CancleQuest), quest, null, null, title, realText);
    }

    /// <summary>
    /// Static because it uses only its argument. It sends GS_QUEST_CANCLE_REQ with the quest
    /// unique, and the slots are not refreshed here.
    /// </summary>
    private static void CancleQuest(MsgBoxUI MsgBox, object a_Object)
    {
        CQuest quest = a_Object as CQuest;

        if ( null == quest )
        {
            return;
        }

        // 메인 패킷요청
        GS_QUEST_CANCLE_REQ req = new GS_QUEST_CANCLE_REQ();

        TKString.StringChar(quest.GetQuestUnique(), ref req.strQuestUnique);

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_CANCLE_REQ, req);
    }

    /// <summary>
    /// Clearing first lets repeated calls rebuild the list without duplicates. Item order follows
    /// the enumeration of the group hash's values.
    /// </summary>
    private void SetGroupList()
    {
        m_NewListBox_Grouplist.Clear();

        foreach (CQuestGroup group in NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup().Values)
        {
            NewListItem newItem = new NewListItem(m_NewListBox_Grouplist.ColumnNum, true);
            // Column 0 carries the group and the click handler OnQuest reads it back. Column 2
            // shows the title.
            newItem.SetListItemData(0, group, OnQuest);
            newItem.SetListItemData(2, group.GetGroupTitle());

            m_NewListBox_Grouplist.Add(newItem);
        }

        // Lays out the rows after all adds.
        m_NewListBox_Grouplist.RepositionItems();
    }

    /// <summary>
    /// Ignored while the quest-info form is shown. Otherwise lists the group's quests in
    /// m_QuestList order and skips uniques that CQuestManager does not know.
    /// </summary>
    private void OnQuest(IUIObject obj)
    {
        if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.QUESTLIST_INFO_DLG))
        {
            return;
        }

        CQuestGroup group = (obj as Button).Data as CQuestGroup;

        if (null == group)
        {
            return;
        }

        SetShowQuestList(true);
        m_NewListBox_Questlist.Clear();

        m_Label_Questlisttitle.Text = group.GetGroupTitle();

        foreach (QUEST_SORTID id in group.m_QuestList)
        {
            CQuest quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(id.m_strQuestUnique);

            if (null == quest)
            {
                continue;
            }

            NewListItem newItem = new NewListItem(m_NewListBox_Questlist.ColumnNum, true);
            newItem.SetListItemData(0, quest.GetQuestTitle());

            string strGo = string.Empty;

            // The state is queried separately for each branch. States other than the three listed
            // leave strGo empty.
            if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(id.m_strQuestUnique) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
            {
                strGo = NrTSingleton<TableText>.Instance.GetText("Interface", "408");
            }
            else if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(id.m_strQuestUnique) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING)
            {
                strGo = NrTSingleton<TableText>.Instance.GetText("Interface", "3685");
            }
            else if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(id.m_strQuestUnique) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
            {
                strGo = NrTSingleton<TableText>.Instance.GetText("Interface", "493");
            }

            if (strGo == string.Empty)
            {
                // Column 1 gets false instead of a clickable entry, so quests in those states
                // cannot be started from this row.
                newItem.SetListItemData(1, false);
            }
            else
            {
                // The button carries the quest for OnStartQuest.
                newItem.SetListItemData(1, strGo, quest, OnStartQuest, null);
            }

            // Shows progress when a current record exists. Otherwise it shows the plain condition
            // text.
            USER_CURRENT_QUEST_INFO curQuest = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(id.m_strQuestUnique);

            if (null == curQuest)
            {
                newItem.SetListItemData(2, quest.GetConditionText());
            }
            else
            {
                newItem.SetListItemData(2, quest.GetConditionText(curQuest.i64ParamVal[0]));
            }

            m_NewListBox_Questlist.Add(newItem);
        }

        m_NewListBox_Questlist.RepositionItems();
        // The slots are hidden only after the list is built, and OnCloseQuestlist brings them back
        // through SetOngoingInfo.
        SetShowOngoingCon(false);
    }

    /// <summary>
    /// 퀘스트 시작 버튼을 눌렀을 경우
    /// </summary>
    /// <param name="obj"></param>
    private void OnStartQuest(IUIObject obj)
    {
        // Branches on the current state. ACCEPTABLE opens the NPC talk form for the quest's NPC,
        // COMPLETE sends a completion request, and any other state starts auto-pathing and closes
        // the form.
        CQuest quest = (obj as Button).Data as CQuest;

        if (null == quest)
        {
            return;
        }

        // 수락가능 일경우 Npc 찾아가서 컨텐츠를 받아라.
        if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(quest.GetQuestUnique()) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
        {
            CHARKIND_INFO npcInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(quest.GetQuestNpcCharKind());

            // If the quest NPC's info is missing, the click does nothing.
            if (null != npcInfo)
            {
                NpcTalkUI_DLG npcTalk = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG) as NpcTalkUI_DLG;
                // SubNPCList is cleared before SetQuestTalk, so that call sees no sub-NPC list.
                npcTalk.SubNPCList = null;
                npcTalk.SetQuestTalk(npcInfo.CHARKIND, quest);
                npcTalk.Show();
            }
        }
        else if ( NrTSingleton<NrQuestSystem>.Instance.GetQuestState(quest.GetQuestUnique()) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE )
        {
            GS_QUEST_COMPLETE_REQ req = new GS_QUEST_COMPLETE_REQ();

            TKString.StringChar(quest.GetQuestUnique(), ref req.strQuestUnique);
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_COMPLETE_REQ, req);
        }
        else
        {
            CSelQuestInfo selQuest = new CSelQuestInfo();

            selQuest.m_SelQuest = quest;
            selQuest.bType = 1;

            NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathOnQuestState(selQuest);
            Close();
        }
    }

    /// <summary>
    /// SetOngoingInfo re-reads the current quest records rather than reusing the earlier fill. It
    /// also hides the quest list itself.
    /// </summary>
    private void OnCloseQuestlist(IUIObject obj)
    {
        SetShowQuestList(false);
        SetOngoingInfo();
    }
}
