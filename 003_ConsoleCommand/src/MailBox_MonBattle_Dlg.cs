/*
 * Shows the detail view of a monster-battle mail. A server acknowledgement's binary payload is
 * deserialized into one of three report structures, and the result fills the labels, two soldier
 * lists and a reward list. SetData, SetWinReport and SetLoseReport are the entry points. Each one
 * stores the MAILBOX_INFO on the receive and delete buttons so the click handlers can later send
 * mailbox requests, and each writes the battle position into the shared BookMarkManager. The lists
 * follow one pattern: Clear, AddItem per row, then Repostiion, with rows drawn by the OnChange
 * callbacks. OnInitComponent must run before any setter, because the setters use the controls it
 * binds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailBox_MonBattle_Dlg : Form
{
    /// <summary>
    /// Wraps one reward row. data holds either a MAILBOX_REWARD_ITEM or a MAILBOX_REWARD_ITEM_NEW,
    /// and SetNLB_ListItem tells them apart with a type test. isReceived is set by the fill methods
    /// but is not read by the row callback.
    /// </summary>
    public class NewListBox_Reward_Info
    {
        public object data;
        public bool isReceived;
    }

    private UILabel m_LB_MonsterLv;
    private UILabel m_LB_MonsterPos;
    private UILabel m_LB_MonsterDay;
    private UILabel m_LB_MonsterTime;
    private UILabel m_La_SolNum;
    private UILabel m_La_InjuryNum;
    private UILabel m_La_TotalNum;
    private UILabel m_La_DeadNum;
    private UILabel m_La_WarHistoryID;
    /// <summary>
    /// Three fill paths share this list (general report, win report and lose report), and each
    /// clears it first. Its rows can therefore be BATTLE_SOL or MONSTER_SOLDIER_DETAIL, which is
    /// why its callback accepts both types.
    /// </summary>
    private BindScrollView m_NLB_ListMonster = null;
    private BindScrollView m_NLB_ListItem = null;
    /// <summary>
    /// Only the lose-report filler puts rows in this list, so its callback casts every row straight
    /// to BATTLE_SOL.
    /// </summary>
    private BindScrollView m_NLB_MonList2 = null;

    private UITextButton m_BT_Close = null;
    private UITextButton m_BT_Detail_Receive = null;
    private UITextButton m_BT_Detail_Delete = null;
    private UITextButton m_BT_GPSGo = null;

    private UILabel m_LB_MyRank;
    private UILabel m_LB_MyName;

    /// <summary>
    /// One slot per top-three ranker: index 0 to 2 maps to the controls suffixed 1 to 3.
    /// </summary>
    private UILabel[] m_LB_Rank = new UILabel[3];
    private UILabel[] m_LB_Rank_Name = new UILabel[3];


    /// <summary>
    /// Looks up every control by name and wires the click and row-render handlers. The report
    /// setters dereference these fields, so they only work after this has run.
    /// </summary>
    public override void OnInitComponent()
    {
        container.isBlackBg = true;
        // close
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click += OnClick_Close;

        m_BT_Detail_Receive = GetControl<UITextButton>("BT_Receive");
        m_BT_Detail_Receive.Click += OnClick_Recieve;

        m_BT_Detail_Delete = GetControl<UITextButton>("BT_Delete");
        m_BT_Detail_Delete.Click += OnClick_Delete;

        m_LB_MonsterLv = GetControl<UILabel>("La_MonsterLv");
        m_LB_MonsterPos = GetControl<UILabel>("La_MonsterPosition");
        m_LB_MonsterDay = GetControl<UILabel>("La_Day");
        m_LB_MonsterTime = GetControl<UILabel>("La_Time");
        m_La_SolNum = GetControl<UILabel>("La_SolNum");
        m_La_InjuryNum = GetControl<UILabel>("La_InjuryNum");
        m_La_TotalNum = GetControl<UILabel>("La_TotalNum");
        m_La_DeadNum = GetControl<UILabel>("La_DeadNum");
        m_La_WarHistoryID = GetControl<UILabel>("La_WarHistoryID");

        m_NLB_ListMonster = GetControl<BindScrollView>("NLB_MonList");
        m_NLB_ListMonster.scrollDirection = UIScrollView.Movement.Horizontal;
        // Each list is initialized with the container's depth and the GUI layer. OnShow copies the
        // depth again because it can differ by the time the dialog is shown.
        m_NLB_ListMonster.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // OnChange is raised per visible row with the object given to AddItem; that object's type
        // decides how the row is drawn.
        m_NLB_ListMonster.OnChange += SetNLB_ListMonsterItem;
        
        m_NLB_ListItem = GetControl<BindScrollView>("nlb_RaidBattleReward");
        m_NLB_ListItem.scrollDirection = UIScrollView.Movement.Horizontal;
        m_NLB_ListItem.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_ListItem.OnChange += SetNLB_ListItem;

        m_NLB_MonList2 = GetControl<BindScrollView>("NLB_MonList2");
        m_NLB_MonList2.scrollDirection = UIScrollView.Movement.Horizontal;
        m_NLB_MonList2.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_MonList2.OnChange += SetNLB_MonList;

        m_BT_GPSGo = GetControl<UITextButton>("BT_GPSGo");
        // This button's handler is assigned with = instead of +=, so it replaces any handler
        // already on the control.
        m_BT_GPSGo.Click = OnClick_Go;

        // Builds 1-based control names, so i = 0 binds "LB_Rank1_Name" and "LB_Rank1".
        for (int i = 0; i < 3; ++i)
        {
            string NameFormat = "LB_Rank{0}_Name";
            m_LB_Rank_Name[i] = new UILabel();
            m_LB_Rank_Name[i] = GetControl<UILabel>(string.Format(NameFormat, (i + 1)));

            NameFormat = "LB_Rank{0}";
            m_LB_Rank[i] = new UILabel();
            m_LB_Rank[i] = GetControl<UILabel>(string.Format(NameFormat, (i + 1)));
        }

        m_LB_MyRank = GetControl<UILabel>("LB_MyRank");
        m_LB_MyName = GetControl<UILabel>("LB_MyName");


        // Layer 3 starts hidden. Every report setter later sets layer 3 explicitly, either on or
        // off.
        SetShowLayer(3, false);
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // Keeps all three scroll lists at the dialog's current depth so their rows draw with it.
        m_NLB_ListMonster.depth = container.depth;
        m_NLB_ListItem.depth = container.depth;
        m_NLB_MonList2.depth = container.depth;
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
    /// Closes this detail view first, then refreshes the mailbox list dialog's page if that dialog
    /// exists.
    /// </summary>
    private void OnClick_Close(UITextButton obj)
    {
        Close();
        MailBox_Dlg pMailBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
        if (pMailBoxDlg != null)
            pMailBoxDlg.Refresh_Page();
    }

    void OnClick_Recieve(UITextButton obj)
    {
        // The mail object comes from the button's data, which a report setter stored. If no setter
        // has run, the cast yields null and the click does nothing.
        PROTOCOL.GAME.MAILBOX_INFO data = (PROTOCOL.GAME.MAILBOX_INFO)obj.data;
        if (data == null)
            return;
        // Sends the attachment-get request with the flag true and closes at once, without waiting
        // for the server's answer.
        NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ(data, true);
        Close();
    }

    void OnClick_Delete(UITextButton obj)
    {
        PROTOCOL.GAME.MAILBOX_INFO data = (PROTOCOL.GAME.MAILBOX_INFO)obj.data;
        if (data == null)
            return;
        // When Check_Remove_MailData returns false, an OK/Cancel box is created with
        // Send_Delete_MailBox as its callback and the mail as its argument. Otherwise the delete
        // is sent straight away, passing null for the box.
        if (!NrTSingleton<MailBoxManager>.Instance.Check_Remove_MailData(data))
        {
            MsgBoxUI.Create(Send_Delete_MailBox, data, "All Delete Mail", "Really Delete?", eMsgType.MB_OK_CANCEL);
        }
        else
        {
            Send_Delete_MailBox(null, data);
        }
    }

    /// <summary>
    /// Shared by both delete routes. Because it uses an as-cast, an argument that is not a
    /// MAILBOX_INFO makes it return without sending anything.
    /// </summary>
    public void Send_Delete_MailBox(MsgBoxUI a_cthis, System.Object a_oObject)
    {
        PROTOCOL.GAME.MAILBOX_INFO data = a_oObject as PROTOCOL.GAME.MAILBOX_INFO;
        if (data == null)
            return;
        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_DELETE_REQ(data);
        Close();
    }

    /// <summary>
    /// On the MAIN_W scene it moves through the HUD's left menu and sets WORLDCHECK; if the HUD or
    /// its menu is missing, nothing moves. On any other scene WorldMapMove is called instead. In
    /// every case both this dialog and the mailbox dialog are then closed.
    /// </summary>
    void OnClick_Go(UITextButton obj)
    {
        if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.MAIN_W))
        {
            Hud_Dlg hud = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD);
            if (hud != null && hud.leftMenu != null)
            {
                hud.leftMenu.MoveWorld();
                NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
            }
        }
        else
        {
            NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
        }

        Close();
        MailBox_Dlg DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
        if (DLG != null)
            DLG.Close();
    }

    /// <summary>
    ///  Server Recieved Data
    /// </summary>
    public void SetData(PROTOCOL.GAME.GS_NEW_MAILBOX_GET_ACK ACK, PROTOCOL.GAME.MAILBOX_INFO a_MailboxInfo)
    {
        // Only a byte value of exactly 1 counts as received; 0, 2 or any other value gives false.
        bool IsReceivedItem = (ACK.byIsReceivedItem == 1) ? true : false;
        m_BT_Detail_Receive.data = a_MailboxInfo;
        m_BT_Detail_Delete.data = a_MailboxInfo;

        int nByteLength = 0;
        // Deserializes the payload from offset 0. nByteLength is passed by ref and is not used
        // afterwards.
        MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_REPORT Report = (MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_REPORT)(PROTOCOL.ReceivePakcet.DeserializePacket(ACK.byBinaryData, 0, ref nByteLength, typeof(MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_REPORT)));

        TsLog.LogError("[메일상세] mon_kind : {0}, Level : {1}, posX : {2}, posY : {3}", Report.mon_kind, Report.mon_level, Report.pos_x, Report.pos_y);

        string temp = string.Empty;
        string szPosition = NrTSingleton<TableText>.Instance.GetTextByInterface("613");
        // Text 613 is a template; ReplaceParam fills its ResourceLv and ResourceName slots into
        // temp, and temp is reused for the position text below.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPosition, "ResourceLv", Report.mon_level, "ResourceName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(Report.mon_kind));
        m_LB_MonsterLv.text = temp;

        string szPos = NrTSingleton<TableText>.Instance.GetTextByInterface("614");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPos, "ResourceX", Report.pos_x, "ResourceY", Report.pos_y);
        m_LB_MonsterPos.text = temp;

        // These singleton fields are overwritten by whichever report was shown last.
        NrTSingleton<BookMarkManager>.Instance.POS_X = Report.pos_x;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = Report.pos_y;

        // The same return_time produces two strings: a date for one label and an
        // hour-minute-second form for the other.
        string temp_DayStr = Plugin_Common.GetDueDatetoString(Report.return_time);
        m_LB_MonsterDay.text = temp_DayStr;
        string temp_hms_str = Plugin_Common.GetDueDateString_HMS(Report.return_time);
        m_LB_MonsterTime.text = temp_hms_str;
        m_La_SolNum.text = Plugin_Common.Number_Format(Report.my_total_solnum);
        m_La_InjuryNum.text = Plugin_Common.Number_Format(Report.my_wound_solnum);
        m_La_TotalNum.text = Plugin_Common.Number_Format(Report.my_alive_solmun);
        m_La_DeadNum.text = Plugin_Common.Number_Format(Report.my_dead_solnum);

        // Fills the monster list from the payload before branching. On the non-301 branch,
        // Set_NewListBox_MonSol_LoseReport clears and refills it from the same array.
        Set_NewListBox_ListMonster(Report);

        // For mail type 301, rewards are listed only while unreceived; once received, null is
        // passed, which leaves the list empty. Receive and Delete are then mutually exclusive:
        // exactly one is active and visible.
        if (ACK.i32MailType == 301)
        {
            SetShowLayer(1, true);
            SetShowLayer(2, false);
            if (false == IsReceivedItem)
                Set_NewListBox_ListItem_Reward(Report.reward_item_info);
            else
                Set_NewListBox_ListItem_Reward(null);

            m_BT_Detail_Receive.isEnabled = !IsReceivedItem;
            m_BT_Detail_Receive.gameObject.SetActive(!IsReceivedItem);

            m_BT_Detail_Delete.isEnabled = IsReceivedItem;
            m_BT_Detail_Delete.gameObject.SetActive(IsReceivedItem);
        }
        else
        {
            // 패배리포트
            SetShowLayer(1, false);
            // For any other type, both soldier lists are filled and both action buttons are
            // hidden, so this mail cannot be received or deleted from here.
            SetShowLayer(2, true);
            Set_NewListBox_MonSol_LoseReport(Report.mon_sol_info);

            m_BT_Detail_Receive.isEnabled = false;
            m_BT_Detail_Receive.gameObject.SetActive(false);

            m_BT_Detail_Delete.isEnabled = false;
            m_BT_Detail_Delete.gameObject.SetActive(false);
        }

        // SetData always ends with layer 3 on and layer 4 off, and it never touches the ranking
        // labels.
        SetShowLayer(3, true);
        SetShowLayer(4, false);
    }
    // 승리리포트
    public void SetWinReport(PROTOCOL.GAME.GS_NEW_MAILBOX_GET_ACK ACK, PROTOCOL.GAME.MAILBOX_INFO a_MailboxInfo)
    {
        // Layer 1 is always shown here. Unlike SetData, the monster list comes from the
        // world-monster tables through mon_unique rather than from the payload.
        SetShowLayer(1, true);
        SetShowLayer(2, false);
        bool IsReceivedItem = (ACK.byIsReceivedItem == 1) ? true : false;
        m_BT_Detail_Receive.data = a_MailboxInfo;
        m_BT_Detail_Delete.data = a_MailboxInfo;

        int nByteLength = 0;
        MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_WIN_REPORT Report = (MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_WIN_REPORT)(PROTOCOL.ReceivePakcet.DeserializePacket(ACK.byBinaryData, 0, ref nByteLength, typeof(MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_WIN_REPORT)));

        string temp = string.Empty;
        string szPosition = NrTSingleton<TableText>.Instance.GetTextByInterface("613");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPosition, "ResourceLv", Report.mon_level, "ResourceName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(Report.mon_kind));
        m_LB_MonsterLv.text = temp;

        string szPos = NrTSingleton<TableText>.Instance.GetTextByInterface("614");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPos, "ResourceX", Report.pos_x, "ResourceY", Report.pos_y);
        m_LB_MonsterPos.text = temp;

        NrTSingleton<BookMarkManager>.Instance.POS_X = Report.pos_x;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = Report.pos_y;

        string szWarID = NrTSingleton<TableText>.Instance.GetTextByInterface("2704");
        // szWarID is both the template and the output of ReplaceParam, so the template text is
        // replaced by the filled-in war history number.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szWarID, szWarID, "num", Report.warHistoryID);
        m_La_WarHistoryID.text = szWarID;

        string temp_DayStr = Plugin_Common.GetDueDatetoString(Report.return_time);
        m_LB_MonsterDay.text = temp_DayStr;

        string temp_hms_str = Plugin_Common.GetDueDateString_HMS(Report.return_time);
        m_LB_MonsterTime.text = temp_hms_str;

        m_La_SolNum.text = Plugin_Common.Number_Format(Report.my_total_solnum);
        m_La_InjuryNum.text = Plugin_Common.Number_Format(Report.my_wound_solnum);
        m_La_TotalNum.text = Plugin_Common.Number_Format(Report.my_alive_solmun);
        m_La_DeadNum.text = Plugin_Common.Number_Format(Report.my_dead_solnum);

        Set_NewListBox_MonSol_WinReport(Report.mon_unique);

        // Unlike SetData, rewards are listed even after they were received; the received state is
        // passed into each row.
        Set_NewListBox_Reward_WinReport(Report.reward_item_info, IsReceivedItem);

        // A my_rank above 0 switches to layer 4 and fills the ranking. A rank of 0 or below keeps
        // layer 3 shown and layer 4 hidden.
        if (Report.my_rank > 0)
        {
            SetShowLayer(3, false);
            SetShowLayer(4, true);

            string szBattleRank = string.Empty;
            float per = 0f;
            string per_Str = string.Empty;
            for (int i = 0; i < 3; ++i)
            {
                // A ranker whose converted name is empty has both of its labels hidden, so with
                // two rankers only slots 0 and 1 stay visible.
                string sz_name = TKString.NEWString(Report.ranker_name[i]);

                if (string.IsNullOrEmpty(sz_name) == false)
                {
                    // Kill percent is stored scaled by 100: for example, 4567 / 100f = 45.67, and
                    // F2 formats it as "45.67".
                    per = Report.ranker_kill_percent[i] / 100f;
                    per_Str = string.Format("{0:F2}", per);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szBattleRank, NrTSingleton<TableText>.Instance.GetTextByInterface("1957"), "name", sz_name, "rate", per_Str);
                    m_LB_Rank_Name[i].text = szBattleRank;
                }
                else
                {
                    m_LB_Rank_Name[i].gameObject.SetActive(false);
                    m_LB_Rank[i].gameObject.SetActive(false);
                }
            }

            // The player's own rank line is shown only for ranks above 3, for example rank 5.
            // Ranks 1 to 3 hide both the player's rank and name labels.
            if (Report.my_rank > 3)
            {
                string myRank = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref myRank, NrTSingleton<TableText>.Instance.GetTextByInterface("1956"), "count", Report.my_rank);
                m_LB_MyRank.text = myRank;

                per = Report.my_kill_percent / 100f;
                per_Str = string.Format("{0:F2}", per);
                // szBattleRank is reused from the loop; the second ReplaceParam fills template
                // 1957 with the player's own name and rate.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szBattleRank, NrTSingleton<TableText>.Instance.GetTextByInterface("1957"), "name", NrTSingleton<NrCharacterManager>.Instance.Get_Name(), "rate", per_Str);
                m_LB_MyName.text = szBattleRank;
            }
            else
            {
                m_LB_MyRank.gameObject.SetActive(false);
                m_LB_MyName.gameObject.SetActive(false);
            }
        }
        else
        {
            SetShowLayer(3, true);
            SetShowLayer(4, false);
        }

        // Same exclusivity as in SetData: Receive is shown while the reward is unreceived, and
        // Delete is shown after it has been received.
        m_BT_Detail_Receive.isEnabled = !IsReceivedItem;
        m_BT_Detail_Receive.gameObject.SetActive(!IsReceivedItem);

        m_BT_Detail_Delete.isEnabled = IsReceivedItem;
        m_BT_Detail_Delete.gameObject.SetActive(IsReceivedItem);
    }
    // 패배리포트
    public void SetLoseReport(PROTOCOL.GAME.GS_NEW_MAILBOX_GET_ACK ACK, PROTOCOL.GAME.MAILBOX_INFO a_MailboxInfo)
    {
        // The layers are fixed up front. There is no reward list in this report, and the buttons
        // are hidden at the end even though their data is still set.
        SetShowLayer(1, false);
        SetShowLayer(2, true);
        SetShowLayer(3, true);
        SetShowLayer(4, false);
        m_BT_Detail_Receive.data = a_MailboxInfo;
        m_BT_Detail_Delete.data = a_MailboxInfo;

        int nByteLength = 0;
        MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_LOSE_REPORT Report = (MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_LOSE_REPORT)(PROTOCOL.ReceivePakcet.DeserializePacket(ACK.byBinaryData, 0, ref nByteLength, typeof(MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_LOSE_REPORT)));

        TsLog.LogError("[메일상세] mon_kind : {0}, Level : {1}, posX : {2}, posY : {3}", Report.mon_kind, Report.mon_level, Report.pos_x, Report.pos_y);

        string temp = string.Empty;
        string szPosition = NrTSingleton<TableText>.Instance.GetTextByInterface("613");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPosition, "ResourceLv", Report.mon_level, "ResourceName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(Report.mon_kind));
        m_LB_MonsterLv.text = temp;

        string szPos = NrTSingleton<TableText>.Instance.GetTextByInterface("614");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, szPos, "ResourceX", Report.pos_x, "ResourceY", Report.pos_y);
        m_LB_MonsterPos.text = temp;

        NrTSingleton<BookMarkManager>.Instance.POS_X = Report.pos_x;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = Report.pos_y;

        string szWarID = NrTSingleton<TableText>.Instance.GetTextByInterface("2704");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szWarID, szWarID, "num", Report.warHistoryID);
        m_La_WarHistoryID.text = szWarID;


        string temp_DayStr = Plugin_Common.GetDueDatetoString(Report.return_time);
        m_LB_MonsterDay.text = temp_DayStr;

        string temp_hms_str = Plugin_Common.GetDueDateString_HMS(Report.return_time);
        m_LB_MonsterTime.text = temp_hms_str;

        m_La_SolNum.text = Plugin_Common.Number_Format(Report.my_total_solnum);
        m_La_InjuryNum.text = Plugin_Common.Number_Format(Report.my_wound_solnum);
        m_La_TotalNum.text = Plugin_Common.Number_Format(Report.my_alive_solmun);
        m_La_DeadNum.text = Plugin_Common.Number_Format(Report.my_dead_solnum);

        // A single array feeds both soldier lists; see Set_NewListBox_MonSol_LoseReport for how
        // they differ.
        Set_NewListBox_MonSol_LoseReport(Report.mon_sol_info);

        m_BT_Detail_Receive.isEnabled = false;
        m_BT_Detail_Receive.gameObject.SetActive(false);

        m_BT_Detail_Delete.isEnabled = false;
        m_BT_Detail_Delete.gameObject.SetActive(false);
    }

    /// <summary>
    ///  몬스터 병사 리스트박스.
    /// </summary>
    private void Set_NewListBox_ListMonster(MAIL_TYPE_BINARY_DATA.MONSTER_BATTLE_REPORT MonsterInfo)
    {
        // Entries with sol_kind 0 or below are skipped. The row callback shows wound_num as the
        // count for these BATTLE_SOL rows.
        m_NLB_ListMonster.Clear();
       
        for (int i = 0; i < MonsterInfo.mon_sol_info.Length; ++i)
        {
            MAIL_TYPE_BINARY_DATA.BATTLE_SOL param = MonsterInfo.mon_sol_info[i];

            if (0 >= param.sol_kind)
            {
                continue;
            }
            TsLog.Log("병사 리스트박스.[{0}] {1}, cnt={2}", i, param.sol_kind, param.wound_num);
            m_NLB_ListMonster.AddItem( param);
        }
     
        // Repostiion runs once after all AddItem calls, so the list is laid out over the final row
        // set.
        m_NLB_ListMonster.Repostiion();
    }

    private void SetNLB_ListMonsterItem( LoopBaseItem _item, object _data)
    {
        int SolKind = 0;
        int SolNum = 0;
        // If the row is neither type, SolKind and SolNum stay 0 and the row is still drawn, using
        // kind 0.
        if (_data is MAIL_TYPE_BINARY_DATA.BATTLE_SOL)
        {
            MAIL_TYPE_BINARY_DATA.BATTLE_SOL param = (MAIL_TYPE_BINARY_DATA.BATTLE_SOL)_data;
            SolKind = param.sol_kind;
            SolNum = param.wound_num;
        }
        else if (_data is MONSTER_SOLDIER_DETAIL)
        {
            MONSTER_SOLDIER_DETAIL param = (MONSTER_SOLDIER_DETAIL)_data;
            SolKind = param.SolKInd;
            // Detail-table rows show Solnum_Max, whereas battle-report rows above show wound_num.
            SolNum = param.Solnum_Max;
        }
        _item.Get<UITexture>("DT_SolIcon").mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(SolKind);
        _item.Get<UILabel>("La_SolName").text = Base_Soldier_Manager.Get_Instance().Get_SolName(SolKind);
        _item.Get<UILabel>("La_SolNum").text = Plugin_Common.Number_Format(SolNum);
    }

    private void Set_NewListBox_MonSol_WinReport(long _mon_unique)
    {
        m_NLB_ListMonster.Clear();

        // Looks up the world monster by its unique id. When it is missing, or the detail table is
        // empty, the method returns with the list cleared and Repostiion not called.
        WORLD_MONSTER _WM = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(_mon_unique);

        if (null == _WM)
        {
            return;
        }

        MONSTER_SOLDIER_DETAIL[] DetailSol_arr = NrTSingleton<NrTableMonsterSoldierDetail_Manager>.Instance.GetDataList();

        if (DetailSol_arr.Length <= 0)
        {
            return;
        }

        // Scans the whole detail table and keeps only non-null rows whose GroupIDX equals the
        // monster's group_mon.
        for (int i = 0; i < DetailSol_arr.Length; ++i)
        {
            MONSTER_SOLDIER_DETAIL _param = DetailSol_arr[i];

            if (_param == null)
            {
                continue;
            }

            if (_param.GroupIDX != _WM.group_mon)
            {
                continue;
            }

            m_NLB_ListMonster.AddItem(_param);
        }

        m_NLB_ListMonster.Repostiion();
    }

    private void Set_NewListBox_MonSol_LoseReport(MAIL_TYPE_BINARY_DATA.BATTLE_SOL[] mon_sol_list)
    {
        // Both lists get the same filtered rows (sol_kind above 0). The first list shows wound_num
        // through SetNLB_ListMonsterItem, while MonList2 shows total minus wounded through
        // SetNLB_MonList.
        m_NLB_ListMonster.Clear();

        for (int i = 0; i < mon_sol_list.Length; ++i)
        {
            MAIL_TYPE_BINARY_DATA.BATTLE_SOL param = mon_sol_list[i];

            if (0 >= param.sol_kind)
            {
                continue;
            }
            m_NLB_ListMonster.AddItem(param);
        }

        m_NLB_ListMonster.Repostiion();

        // 리포트 
        m_NLB_MonList2.Clear();

        for (int i = 0; i < mon_sol_list.Length; ++i)
        {
            MAIL_TYPE_BINARY_DATA.BATTLE_SOL param = mon_sol_list[i];

            if (0 >= param.sol_kind)
            {
                continue;
            }
            m_NLB_MonList2.AddItem(param);
        }

        m_NLB_MonList2.Repostiion();
    }

    private void SetNLB_MonList(LoopBaseItem _item, object _data)
    {
        MAIL_TYPE_BINARY_DATA.BATTLE_SOL param = (MAIL_TYPE_BINARY_DATA.BATTLE_SOL)_data;

        _item.Get<UITexture>("DT_SolIcon").mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(param.sol_kind);
        _item.Get<UILabel>("La_SolName").text = Base_Soldier_Manager.Get_Instance().Get_SolName(param.sol_kind);
        // The count shown is total minus wounded: for example, total_num 120 and wound_num 30
        // display as 90.
        int unhurtNum = (param.total_num) - (param.wound_num);
        _item.Get<UILabel>("La_SolNum").text = Plugin_Common.Number_Format(unhurtNum);
    }

    #region-Reward Item List-
    /// <summary>
    /// Reward Item List
    /// </summary>
    void Set_NewListBox_ListItem_Reward(MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM[] a_arrItemData)
    {
        // On a null array the list is cleared and repositioned, so it shows no rows.
        m_NLB_ListItem.Clear();

        if( null == a_arrItemData )
        {
            m_NLB_ListItem.Repostiion();
            return;
        }

        for (int i = 0; i < a_arrItemData.Length; ++i)
        {
            if (null == a_arrItemData[i]) continue;
            // Null entries and entries with item_unique of 0 or below are skipped. Rows from this
            // path are always marked unreceived.
            if (a_arrItemData[i].item_unique <= 0) continue;
            MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM Item_Info = a_arrItemData[i];

            NewListBox_Reward_Info param = new NewListBox_Reward_Info();
            param.data = Item_Info;
            param.isReceived = false;
            m_NLB_ListItem.AddItem(param);
        }

        m_NLB_ListItem.Repostiion();
    }

    private void SetNLB_ListItem(LoopBaseItem _item, object _data)
    {
        long nItemUnique = 0;
        long nItemCount = 0;
        string szTitleText = string.Empty;
        NewListBox_Reward_Info param = (NewListBox_Reward_Info)_data;
        // The NEW type is checked first. Its is_extra flag selects title text 1952, otherwise
        // 1951; the older type always uses 1951. If data is neither type, the unique id and count
        // stay 0.
        if (param.data is MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM_NEW)
        {
            MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM_NEW pinfo = (MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM_NEW)param.data;
            nItemUnique = pinfo.item_unique;
            nItemCount = pinfo.item_num;

            if( pinfo.is_extra )
            {
                szTitleText = NrTSingleton<TableText>.Instance.GetTextByInterface("1952");
            }
            else
            {
                szTitleText = NrTSingleton<TableText>.Instance.GetTextByInterface("1951");
            }
        }
        else if (param.data is MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM)
        {
            MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM pinfo = (MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM)param.data;
            nItemUnique = pinfo.item_unique;
            nItemCount = pinfo.item_num;
            szTitleText = NrTSingleton<TableText>.Instance.GetTextByInterface("1951");
        }

        UITexture texIcon = _item.Get<UITexture>("DT_ItemIcon");

        int function = Item_Total_Manager.Get_Instance().Get_Function(nItemUnique);

        // Items whose function code is 27 take their icon from Get_ItemRecruit_Texture; all others
        // use Get_Item_Texture2D.
        if (function == 27)
        {
            texIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(nItemUnique);
        }
        else
        {
            texIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(nItemUnique);
        }

        _item.Get<UILabel>("La_ItemName").text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(nItemUnique);

        string temp = string.Empty;
        // The count is formatted with Number_Format, placed into template 699's COUNT slot and
        // prefixed with "x".
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(nItemCount));
        _item.Get<UILabel>("La_ItemNum").text = "x" + temp;

        _item.Get<UILabel>("LB_TYPE").text = szTitleText;
    }

    /// <summary>
    /// Same filtering as Set_NewListBox_ListItem_Reward, but each row's isReceived comes from the
    /// caller's received flag instead of always being false.
    /// </summary>
    void Set_NewListBox_Reward_WinReport(MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM_NEW[] a_arrItemData, bool IsReceivedItem)
    {
        m_NLB_ListItem.Clear();

        if( null == a_arrItemData )
        {
            m_NLB_ListItem.Repostiion();
            return;
        }

        for (int i = 0; i < a_arrItemData.Length; ++i)
        {
            if (null == a_arrItemData[i]) continue;
            if (a_arrItemData[i].item_unique <= 0) continue;
            MAIL_TYPE_BINARY_DATA.MAILBOX_REWARD_ITEM_NEW Item_Info = a_arrItemData[i];

            NewListBox_Reward_Info param = new NewListBox_Reward_Info();
            param.data = Item_Info;
            param.isReceived = IsReceivedItem;
            m_NLB_ListItem.AddItem(param);
        }

        m_NLB_ListItem.Repostiion();
    }
    #endregion
}
