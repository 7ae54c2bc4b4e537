/*
 * Lists recorded battles the player can replay and sends a replay request for the selected row.
 * The dialog has two tabs: the Lord tab shows plunder battles, and the Guild tab shows resource or
 * siege battles chosen by a dropdown. Each of the three categories keeps its own RecastListData
 * with the fetched entries, a search name, the current page and a load-complete flag. When a page
 * needs entries that have not been fetched yet, the dialog sends a list request to the server. The
 * replies arrive through AddList and LoadComplete, and Refresh then redraws the visible tab five
 * rows at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityForms;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_Recast_List : EzForm
{
    Toolbar m_ToolBar_recast;
    Button m_Button_recastplay;
    Button m_Button_Left;
    Button m_Button_Right;

    DropDownList m_DropDownList_DropDownList;
    TextField m_TextField_TextField;
    Button m_Button_Button48;

    DropDownList m_DropDownList_DropDownList2;
    TextField m_TextField_TextField2;
    Button m_Button_Button49;

    /// <summary>
    /// Indexed by eToolbarMenu (Lord = 1, Guild = 2) rather than by battle type, so slot 0 of this
    /// three-slot array is never filled.
    /// </summary>
    ListBox[] m_ListBox_recastlist;

    public enum eToolbarMenu
    {
        None,
        Lord,
        Guild,

        MAX
    }

    public enum eDropDownMenu_Ally
    {
        NONE,
        ATTACK,
        DEFENSE,
        MAX
    }

    public enum eDropDownMenu_GuildBattle
    {
        RESOURCE,
        SIEGE,
        MAX
    }

    public enum eBattleType_Array
    {
        /// <summary>
        /// The values double as indexes into m_recast_list, so their order must match the slots
        /// filled in SetComponent.
        /// </summary>
        PLUNDER,        // 공성전
        RESOURCE,       // 자원전
        SIEGE,          // 요새전

        MAX
    }

    private eToolbarMenu m_toolbarmenu;
    /// <summary>
    /// Sent as search_ally only for plunder requests; the Lord dropdown maps index 0 to ATTACK and
    /// index 1 to DEFENSE, so NONE is never picked from it.
    /// </summary>
    private eDropDownMenu_Ally m_select_ally;
    private eDropDownMenu_GuildBattle m_select_guildbattle;

    /// <summary>
    /// Set to Time.time after each list request; while it is above zero, GotoPageNext refuses to
    /// move forward.
    /// </summary>
    private float m_last_call_time;

    public float Last_Call_Time
    {
        get { return m_last_call_time; }
        set { m_last_call_time = value; }
    }

    public DLG_Recast_List()
    {
        // Only the arrays are allocated here; SetComponent creates the three RecastListData slots,
        // and they must exist before any draw or page call.
        m_recast_list = new RecastListData[(int)eBattleType_Array.MAX];
        m_ListBox_recastlist = new ListBox[(int)eBattleType_Array.MAX];
        m_select_ally = eDropDownMenu_Ally.ATTACK;
    }

    /// <summary>
    /// Holds the entries fetched for one battle room type, in the order they arrived, and pages
    /// through them with five entries per page. The first page is 1.
    /// </summary>
    public class RecastListData
    {
        /// <summary>
        /// This default is always overwritten by the constructor's room type.
        /// </summary>
        eBATTLE_ROOMTYPE battle_roomtype = eBATTLE_ROOMTYPE.FRAND_BATTLE;
        List<BATTLE_RECAST> recast_list = new List<BATTLE_RECAST>();
        string search_name = string.Empty;
        bool LoadComplete = false;
        short current_page = 1;

        public RecastListData(eBATTLE_ROOMTYPE _battle_roomtype)
        {
            battle_roomtype = _battle_roomtype;
        }

        public eBATTLE_ROOMTYPE BATTLE_ROOMTYPE
        {
            get { return battle_roomtype; }
        }

        public string SEARCH_NAME
        {
            get { return search_name; }
            set { search_name = value; }
        }

        public bool LOAD_COMPLETE
        {
            get { return LoadComplete; }
            // Every assignment re-clamps the page, whether the flag is set or cleared. With an
            // empty list the maximum page is 0, so ClearList leaves current_page at 0 until
            // SetPage(1) runs.
            set
            {
                LoadComplete = value;

                short MAX_PAGE = GetMaxPage();
                if (current_page > MAX_PAGE)
                {
                    current_page = MAX_PAGE;
                }
            }
        }

        //-------------------------------------------------------------
        public short COUNT_PER_PAGE
        {
            // Also sent to the server as PageSize, so the paging here and on the server share the
            // same step.
            get { return 5; }
        }

        /// <summary>
        /// Clears the entries and the search name together; the page itself is left to the clamp in
        /// LOAD_COMPLETE.
        /// </summary>
        public void init()
        {
            ClearList();
            search_name = string.Empty;
        }

        /// <summary>
        /// Appends without any check, so an entry that arrives twice is listed twice.
        /// </summary>
        public void Add(BATTLE_RECAST info)
        {
            recast_list.Add(info);
        }

        public void ClearList()
        {
            recast_list.Clear();
            LOAD_COMPLETE = false;
        }

        /// <summary>
        /// Returns null for any index outside the fetched range, including the negative start index
        /// of page 0; the draw loops rely on this to skip empty rows.
        /// </summary>
        public BATTLE_RECAST GetList(int _index)
        {
            if (recast_list.Count > 0 && _index >= 0 && _index < recast_list.Count)
            {
                return recast_list[_index];
            }
            return null;
        }

        /// <summary>
        /// Its BroadcastID is sent as LastBroadCastID so that the server can continue after the
        /// last entry already held.
        /// </summary>
        public BATTLE_RECAST GetLast()
        {
            if (recast_list.Count > 0)
            {
                return recast_list[recast_list.Count - 1];
            }
            return null;
        }
        //-------------------------------------------------------------

        //-------------------------------------------------------------
        public short GetCurrentPage()
        {
            return current_page;
        }

        /// <summary>
        /// Neither step checks bounds; callers consult IsLastPage or IsFirstPage first.
        /// </summary>
        public void GotoPageNext()
        {
            current_page++;
        }

        public void GotoPagePrev()
        {
            current_page--;
        }

        public void SetPage(short _page)
        {
            current_page = _page;
        }
        //-------------------------------------------------------------

        public short Get_StartIndex_View_Data()
        {
            // For example, page 3 starts at (3 - 1) * 5 = 10, and page 0 gives -5.
            return (short)((current_page - 1) * (COUNT_PER_PAGE));
        }

        public bool IsFirstPage()
        {
            if (current_page <= 1)
                return true;

            return false;
        }

        /// <summary>
        /// Always reports false until the server has signalled completion, so the Next button can
        /// keep advancing into pages that are not yet fetched.
        /// </summary>
        public bool IsLastPage()
        {
            if (LOAD_COMPLETE == false)
                return false;

            if (current_page >= GetMaxPage())
                return true;

            return false;
        }

        private short GetMaxPage()
        {
            // This is a ceiling division: 12 entries give 12 / 5 + 1 = 3 pages, 10 entries give 3
            // - 1 = 2, and 0 entries give 0.
            short max_page = (short)((recast_list.Count / COUNT_PER_PAGE) + (1));
            if ((recast_list.Count % COUNT_PER_PAGE) == 0)
            {
                max_page--;
            }

            return max_page;
        }

        /// <summary>
        /// A fetch is needed only while loading is incomplete and the page starts at or beyond the
        /// entries held. With five entries, page 2 starts at index 5, which is not below the count
        /// of 5, so this returns true.
        /// </summary>
        public bool Need_Request_NextData()
        {
            if (LOAD_COMPLETE == true)
                return false;

            int start_index = Get_StartIndex_View_Data();

            if (start_index >= recast_list.Count)
            {
                TsLog.Log("[RECAST]Need NextData TRUE roomtype:" + BATTLE_ROOMTYPE + " start_index:" + start_index + " list_count:" + recast_list.Count);
                return true;
            }
            else
            {
                TsLog.Log("[RECAST]Need NextData FALSE start_index:" + start_index + " list_count:" + recast_list.Count);
                return false;
            }
        }
    }

    private RecastListData[] m_recast_list;

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "dlg_recast_list_mobile", G_ID.DLG_RECAST_LIST, true);
        SetScreenCenter();
    }

    public override void SetComponent()
    {
        // Each slot is bound to its server room type here, and GetData maps replies back to these
        // same slots.
        m_recast_list[(int)eBattleType_Array.PLUNDER] = new RecastListData(eBATTLE_ROOMTYPE.BR_PLUNDER);
        m_recast_list[(int)eBattleType_Array.RESOURCE] = new RecastListData(eBATTLE_ROOMTYPE.BR_THEMEDUNGEON);
        m_recast_list[(int)eBattleType_Array.SIEGE] = new RecastListData(eBATTLE_ROOMTYPE.BR_FORTRESS);

        m_ToolBar_recast = GetControl("ToolBar_recast") as Toolbar;

        ((UIRadioBtn)m_ToolBar_recast.Control_Tab[(int)eToolbarMenu.Lord - 1]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("518");
        ((UIRadioBtn)m_ToolBar_recast.Control_Tab[(int)eToolbarMenu.Guild - 1]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("17");

        m_ToolBar_recast.TextPos = Toolbar.TEXTPOS.Right;
        // Control_Tab is zero-based while eToolbarMenu starts at None = 0, so only the two tabs
        // from 0 to MAX - 2 are wired. OnClickToolBar adds 1 back to the tab index.
        for (int i = 0; i < (int)eToolbarMenu.MAX - 1; ++i)
        {
            m_ToolBar_recast.Control_Tab[i].ButtonClick += new EZValueChangedDelegate(OnClickToolBar);
		}
        m_ToolBar_recast.FirstSetting();

        m_Button_recastplay = GetControl("Button_recastplay") as Button;
        m_Button_recastplay.Click += new EZValueChangedDelegate(OnClickRecast);

        m_Button_Left = GetControl("Button_Left1") as Button;
        m_Button_Left.Click += new EZValueChangedDelegate(OnClickPrev);
        m_Button_Right = GetControl("Button_Right1") as Button;
        m_Button_Right.Click += new EZValueChangedDelegate(OnClickNext);

        //-----------------
		m_TextField_TextField = GetControl("TextField_TextField") as TextField;
        m_TextField_TextField.AddCommitDelegate(OnCommitSearchText_Lord);

        m_Button_Button48 = GetControl("Button_Button48") as Button;
        m_Button_Button48.Click += new EZValueChangedDelegate(OnClickClearText_Lord);

        m_ListBox_recastlist[(int)eToolbarMenu.Lord] = GetControl("ListBox_recastlist") as ListBox;
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].ColumnNum = 4;
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].LineHeight = 50f;
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].UseColumnRect = true;
        // Columns 1 and 3 share the same x position and are each 25 high at y 0 and y 25, so the
        // attacker and defender lines stack in one 50-high row. Columns 0 and 2 span the full
        // height.
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumnRect(0, 0, 0, 101, 50, SpriteText.Anchor_Pos.Middle_Center);
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumnRect(1, 109, 0, 224, 25, SpriteText.Anchor_Pos.Middle_Left);
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumSpot(1, false);
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumnRect(2, 347, 0, 102, 50, SpriteText.Anchor_Pos.Middle_Center);
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumnRect(3, 109, 25, 224, 25, SpriteText.Anchor_Pos.Middle_Left);
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].SetColumSpot(3, false);

        //-----------------
        m_DropDownList_DropDownList = GetControl("DropDownList_DropDownList") as DropDownList;
        // Adds two entries, ATTACK and then DEFENSE, matching the SelectIndex + 1 mapping in
        // OnChangeDropdownList_Lord.
        m_DropDownList_DropDownList.AddValueChangedDelegate(OnChangeDropdownList_Lord);
        m_DropDownList_DropDownList.SetViewArea(2);
        m_DropDownList_DropDownList.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("1204"));
        m_DropDownList_DropDownList.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("3205"));
        m_DropDownList_DropDownList.RepositionItems();
        m_DropDownList_DropDownList.SetFirstItem();

		m_DropDownList_DropDownList2 = GetControl("DropDownList_DropDownList2") as DropDownList;
        m_DropDownList_DropDownList2.AddValueChangedDelegate(OnChangeDropDownList_Guild);
        m_DropDownList_DropDownList2.SetViewArea(2);
        m_DropDownList_DropDownList2.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("498"));
        m_DropDownList_DropDownList2.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("3206"));
        m_DropDownList_DropDownList2.RepositionItems();
        m_DropDownList_DropDownList2.SetFirstItem();

		//-----------------
		m_TextField_TextField2 = GetControl("TextField_TextField2") as TextField;
        m_TextField_TextField2.AddCommitDelegate(OnCommitSearchText_Guild);

        m_Button_Button49 = GetControl("Button_Button49") as Button;
        m_Button_Button49.Click += new EZValueChangedDelegate(OnClickClearText_Guild);

        m_ListBox_recastlist[(int)eToolbarMenu.Guild] = GetControl("ListBox_recastlist2") as ListBox;
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].ColumnNum = 4;
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].LineHeight = 50f;
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].UseColumnRect = true;
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumnRect(0, 0, 0, 101, 50, SpriteText.Anchor_Pos.Middle_Center);
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumnRect(1, 109, 0, 224, 25, SpriteText.Anchor_Pos.Middle_Left);
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumSpot(1, false);
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumnRect(2, 347, 0, 102, 50, SpriteText.Anchor_Pos.Middle_Center);
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumnRect(3, 109, 25, 224, 25, SpriteText.Anchor_Pos.Middle_Left);
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].SetColumSpot(3, false);

        // m_toolbarmenu is still None at this point, so both draws read the category chosen by the
        // Guild dropdown. SetToolbarMenu then performs the real first load.
        SetDefaultSearchName();
        DrawPage_Lord();
        DrawPage_Guild();

        SetToolbarMenu(eToolbarMenu.Lord);
    }

    /// <summary>
    /// Copies whatever the field's Text holds after its default text is set into the plunder search
    /// name. The resource and siege names start empty, and RequestNextData_To_Server sends nothing
    /// while a name is empty.
    /// </summary>
    private void SetDefaultSearchName()
    {
        m_TextField_TextField.SetDefaultText(NrTSingleton<NrCharacterManager>.Instance.Get_Name());

        SetSearchName(eBATTLE_ROOMTYPE.BR_PLUNDER, m_TextField_TextField.Text);
    }

    private void SetSearchName(eBATTLE_ROOMTYPE _battle_roomtype, string _searchtext)
    {
        RecastListData listData = GetData(_battle_roomtype);
        if (listData != null)
        {
            listData.SEARCH_NAME = _searchtext;
        }
    }
    /// <summary>
    /// Jumps to a page and either asks the server for its entries or redraws from the ones already
    /// held.
    /// </summary>
    private void SetPage(short page)
    {
        RecastListData listData = GetCurrentData();
        if (listData != null)
        {
            listData.SetPage(page);

            if (listData.Need_Request_NextData() == true)
            {
                RequestNextData_To_Server();
            }
            else
            {
                Refresh();
            }
        }
    }

    /// <summary>
    /// After GotoPageNext advances, a page beyond the fetched entries triggers a request and any
    /// other page is only redrawn. The whole call is skipped while a request time is recorded.
    /// </summary>
    private void GotoPageNext()
    {
        if (Last_Call_Time > 0f)
        {
            return;
        }

        RecastListData listData = GetCurrentData();
        if (listData != null)
        {
            if (listData.IsLastPage() == false)
            {
                listData.GotoPageNext();

                if (listData.Need_Request_NextData() == true)
                {
                    RequestNextData_To_Server();
                }
                else
                {
                    Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Moves back one page and only redraws; no fetch is attempted.
    /// </summary>
    private void GotoPagePrev()
    {
        RecastListData listData = GetCurrentData();
        if (listData != null)
        {
            if (listData.IsFirstPage() == false)
            {
                listData.GotoPagePrev();
                Refresh();
            }
        }
    }

    /// <summary>
    /// The layer shown uses the enum value itself (Lord = 1, Guild = 2). Entering a tab clears that
    /// category's cached entries and starts again from page 1. For Guild, the dropdown is first
    /// reset to the remembered battle kind.
    /// </summary>
    private void SetToolbarMenu(eToolbarMenu _menu)
    {
        m_toolbarmenu = _menu;

        int idx = (int)_menu;

        ShowLayer(idx);
        switch (m_toolbarmenu)
        {
            case eToolbarMenu.Lord:
                {
                    InitPage_Lord();
                }
                break;

            case eToolbarMenu.Guild:
                {
                    m_DropDownList_DropDownList2.SelectIndex = (int)m_select_guildbattle;
                    SetDropDown_Guild(m_select_guildbattle);
                }
                break;
        }
    }

    private void SetDropDown_Guild(eDropDownMenu_GuildBattle _menu)
    {
        m_select_guildbattle = _menu;
        switch (m_select_guildbattle)
        {
            case eDropDownMenu_GuildBattle.RESOURCE:
                InitPage_Resource();
                break;

            case eDropDownMenu_GuildBattle.SIEGE:
                InitPage_Siege();
                break;
        }
    }

    /// <summary>
    /// ClearList must run before SetPage(1) so that Need_Request_NextData sees an empty, incomplete
    /// list and requests page 1. The text field is also refilled from the stored search name.
    /// </summary>
    private void InitPage_Lord()
    {
        m_recast_list[(int)eBattleType_Array.PLUNDER].ClearList();

        m_TextField_TextField.Text = m_recast_list[(int)eBattleType_Array.PLUNDER].SEARCH_NAME;
        SetPage(1);
    }

    private void InitPage_Resource()
    {
        m_recast_list[(int)eBattleType_Array.RESOURCE].ClearList();

        m_TextField_TextField2.Text = m_recast_list[(int)eBattleType_Array.RESOURCE].SEARCH_NAME;
        SetPage(1);
    }

    private void InitPage_Siege()
    {
        m_recast_list[(int)eBattleType_Array.SIEGE].ClearList();

        m_TextField_TextField2.Text = m_recast_list[(int)eBattleType_Array.SIEGE].SEARCH_NAME;
        SetPage(1);
    }

    /// <summary>
    /// Builds a list request for the active category's room type, search name, current page and
    /// page size of 5.
    /// </summary>
    private void RequestNextData_To_Server()
    {
        RecastListData listData = GetCurrentData();
        if (listData == null)
            return;

        // A category without a search name never requests anything, so its list stays empty.
        if (listData.SEARCH_NAME == string.Empty)
            return;

        GS_RECAST_LIST_GET_REQ send_packet = new GS_RECAST_LIST_GET_REQ();
        send_packet.battle_roomtype = (byte)listData.BATTLE_ROOMTYPE;
        // The ally filter applies only to plunder battles; resource and siege requests send 0.
        if (BattleType_Array == eBattleType_Array.PLUNDER)
            send_packet.search_ally = (byte)m_select_ally;
        else
            send_packet.search_ally = 0;
        TKString.StringChar(listData.SEARCH_NAME, ref send_packet.search_name);
        send_packet.Page = listData.GetCurrentPage();
        send_packet.PageSize = listData.COUNT_PER_PAGE;

        send_packet.FirstBroadCastID = 0; // 기준이 되는 배틀 유니크 값
        // On the first page of a fresh list, nothing is held, so LastBroadCastID is left as
        // constructed.
        BATTLE_RECAST last = listData.GetLast();
        if (last != null)
        {
            send_packet.LastBroadCastID = last.BroadcastID; // 목록의 끝 유니크값.
        }
        send_packet.NextRequest = (int)1; // 앞으로 더 보내져오는가?

        TsLog.Log("[RECAST] GS_RECAST_LIST_GET_REQ roomtype=" + (eBATTLE_ROOMTYPE)send_packet.battle_roomtype +
                        " ally=" + (eDropDownMenu_Ally)send_packet.search_ally + " name=" + listData.SEARCH_NAME +
                        " page=" + send_packet.Page + " pagesize=" + send_packet.PageSize + " firstID=" + send_packet.FirstBroadCastID +
                        " lastID=" + send_packet.LastBroadCastID + " nextrequest=" + send_packet.NextRequest);

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RECAST_LIST_GET_REQ, send_packet);

        // Recording the send time blocks GotoPageNext until Last_Call_Time is put back to zero or
        // below.
        Last_Call_Time = Time.time;
    }

    /// <summary>
    /// A new search name resets the active category and reloads its page 1; committing the same
    /// text again does nothing.
    /// </summary>
    private void SearchText(string _searchtext)
    {
        RecastListData listData = GetCurrentData();
        if (listData != null && listData.SEARCH_NAME != _searchtext)
        {
            TsLog.Log("[RECAST]Search " + listData.BATTLE_ROOMTYPE + " text:" + _searchtext);
            listData.SEARCH_NAME = _searchtext;

            switch (BattleType_Array)
            {
                case eBattleType_Array.PLUNDER:
                    InitPage_Lord();
                    break;

                case eBattleType_Array.RESOURCE:
                    InitPage_Resource();
                    break;

                case eBattleType_Array.SIEGE:
                    InitPage_Siege();
                    break;
            }
        }
    }

    //----------------------------------------
    void OnClickToolBar(IUIObject obj)
    {
        UIPanelTab panel_tab = (UIPanelTab)obj;
        // Panel index 0 maps to Lord and 1 to Guild; clicking the tab that is already active does
        // nothing, so its cached entries are kept.
        eToolbarMenu index = (eToolbarMenu)(panel_tab.panel.index + 1);
        if (m_toolbarmenu == index)
            return;
        SetToolbarMenu(index);
    }

    void OnClickPrev(IUIObject obj)
    {
        GotoPagePrev();
    }

    void OnClickNext(IUIObject obj)
    {
        GotoPageNext();
    }

    /// <summary>
    /// Reads the selected row's Data as a BATTLE_RECAST and asks the server to replay that battle.
    /// </summary>
    void OnClickRecast(IUIObject obj)
    {
        if (null == m_ListBox_recastlist[(int)m_toolbarmenu].SelectedItem)
        {
            TsLog.LogWarning("[recast]No Select Item");
            return;
        }

        BATTLE_RECAST info = m_ListBox_recastlist[(int)m_toolbarmenu].SelectedItem.Data as BATTLE_RECAST;
        if (null == info)
        {
            TsLog.LogWarning("[recast]No Select Item DATA");
            return;
        }

        DLG_PlunderBroadcast_Mobile plunderboradcastDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.PLUNDER_BROADCAST_DLG) as DLG_PlunderBroadcast_Mobile;
        // The request is skipped only when the broadcast dialog exists and already holds this
        // battle's broadcast ID.
        if (null == plunderboradcastDlg || plunderboradcastDlg.BATTLEUNIQUE != info.BroadcastID)
        {
            GS_BATTLE_CAST_REPLAY_REQ BattleCast = new GS_BATTLE_CAST_REPLAY_REQ();
            BattleCast.battle_unique = info.BroadcastID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BATTLE_CAST_REPLAY_REQ, BattleCast);
        }
    }

    void OnChangeDropdownList_Lord(IUIObject obj)
    {
        DropDownList lordDropDown = (DropDownList)obj;
        // Dropdown index 0 becomes ATTACK (1) and index 1 becomes DEFENSE (2); each change
        // discards the plunder entries and refetches page 1.
        int index = lordDropDown.SelectIndex + 1;
        m_select_ally = (eDropDownMenu_Ally)index;

        InitPage_Lord();
    }

    void OnChangeDropDownList_Guild(IUIObject obj)
    {
		DropDownList ddl = (DropDownList)obj;
        // The guild dropdown index maps directly to eDropDownMenu_GuildBattle: 0 is RESOURCE and 1
        // is SIEGE.
        int index = ddl.SelectIndex;
        SetDropDown_Guild((eDropDownMenu_GuildBattle)index);
    }

	void OnCommitSearchText_Lord(IKeyFocusable obj)
	{
        string searchtext = m_TextField_TextField.Text;
        // Only trailing whitespace is removed, so "abc " and "abc" count as the same search, while
        // " abc" is a different one.
        searchtext = searchtext.TrimEnd();
        SearchText(searchtext);
	}

	void OnCommitSearchText_Guild(IKeyFocusable obj)
	{
        string searchtext = m_TextField_TextField2.Text;
        searchtext = searchtext.TrimEnd();
        SearchText(searchtext);
    }

    void OnClickClearText_Lord(IUIObject obj)
	{
        // Only the field and the visible rows are cleared; the stored search name and fetched
        // entries remain, so a later Refresh draws the old rows again.
        m_TextField_TextField.ClearText();
        if (m_ListBox_recastlist[(int)eToolbarMenu.Lord] != null)
        {
            m_ListBox_recastlist[(int)eToolbarMenu.Lord].Clear();
        }
	}

	void OnClickClearText_Guild(IUIObject obj)
	{
        m_TextField_TextField2.ClearText();
        if (m_ListBox_recastlist[(int)eToolbarMenu.Guild] != null)
        {
            m_ListBox_recastlist[(int)eToolbarMenu.Guild].Clear();
        }
    }


    private eBattleType_Array BattleType_Array
    {
        // The Lord tab always means plunder. Otherwise the Guild dropdown decides: index 0 gives
        // RESOURCE and any other index gives SIEGE. The None tab also falls through to the
        // dropdown.
        get
        {
            if (m_toolbarmenu == eToolbarMenu.Lord)
            {
                return eBattleType_Array.PLUNDER;
            }
            else if (m_DropDownList_DropDownList2.SelectIndex == 0)
            {
                return eBattleType_Array.RESOURCE;
            }
            else
            {
                return eBattleType_Array.SIEGE;
            }
        }
    }

    private eBATTLE_ROOMTYPE CURRENT_BATTLE_ROOMTYPE
    {
        // Applies the same tab and dropdown test as BattleType_Array, but yields the server room
        // type instead of the array slot.
        get
        {
            if (m_toolbarmenu == eToolbarMenu.Lord)
            {
                return eBATTLE_ROOMTYPE.BR_PLUNDER;
            }
            else if (m_DropDownList_DropDownList2.SelectIndex == 0)
            {
                return eBATTLE_ROOMTYPE.BR_THEMEDUNGEON;
            }
            else
            {
                return eBATTLE_ROOMTYPE.BR_FORTRESS;
            }
        }
    }

    private RecastListData GetCurrentData()
    {
        // Picks the data slot for the category currently on screen, as resolved by
        // BattleType_Array.
        if (Enum.IsDefined(typeof(eBattleType_Array), BattleType_Array) == true)
        {
            return m_recast_list[(int)BattleType_Array];
        }
        return null;
    }

    private RecastListData GetData(eBATTLE_ROOMTYPE _battle_roomtype)
    {
        // Maps a server room type back to its data slot; any other room type yields null, so
        // AddList and LoadComplete ignore it.
        switch (_battle_roomtype)
        {
            case eBATTLE_ROOMTYPE.BR_PLUNDER:
                return m_recast_list[(int)eBattleType_Array.PLUNDER];

            case eBATTLE_ROOMTYPE.BR_THEMEDUNGEON:
                return m_recast_list[(int)eBattleType_Array.RESOURCE];

            case eBATTLE_ROOMTYPE.BR_FORTRESS:
                return m_recast_list[(int)eBattleType_Array.SIEGE];
        }
        return null;
    }

    //-------------------packet 재생 요청---------------
    public void AddList(eBATTLE_ROOMTYPE _battle_roomtype, BATTLE_RECAST info)
    {
        // Entries from server replies are appended in arrival order; this is the order in which
        // pages display them.
        RecastListData listData = GetData(_battle_roomtype);
        if (listData != null)
        {
            listData.Add(info);
        }
    }

    public void LoadComplete(eBATTLE_ROOMTYPE _battle_roomtype)
    {
        RecastListData listData = GetData(_battle_roomtype);
        if (listData != null)
        {
            // Setting the flag also clamps the current page to the last page that holds entries.
            listData.LOAD_COMPLETE = true;
        }
    }

    //--------------------------------------------
    public override void Refresh()
    {
        // Redraws only the visible tab; None draws nothing.
        switch (m_toolbarmenu)
        {
            case eToolbarMenu.Lord:
                DrawPage_Lord();
                break;

            case eToolbarMenu.Guild:
                DrawPage_Guild();
                break;
        }
    }

    //----------------------
    private void DrawPage_Lord()
    {
        RecastListData listData = GetCurrentData();
        if (listData == null)
            return;

        // The rows are rebuilt from scratch on every draw, so only the current page's entries are
        // shown.
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].Clear();


        short start_index = listData.Get_StartIndex_View_Data();
        for (short i = 0; i < listData.COUNT_PER_PAGE; ++i)
        {
            // The loop always runs five times; indexes past the fetched entries return null and
            // are skipped, so a short last page shows fewer rows.
            BATTLE_RECAST info = listData.GetList((int)(start_index + i));
            if (info == null)
            {
                continue;
            }

            ListItem item = new ListItem();

            string date = Plugin_Common.GetDueDatetoString3(info.BattleDate);
            item.SetColumnStr(0, date, NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));

            item.SetColumnStr(1, get_attack_name_with_battleresult(info), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));
            item.SetColumnStr(3, get_defense_name_with_battleresult(info), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));

            string zono_name = DUNGEON_Manager.Get_Instance().Get_Name(info.BattleZoneUnique);
            item.SetColumnStr(2, zono_name, NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));
            // Stores the entry on the row for the replay button to read back.
            item.Key = info; // 다시 보기에서 정보 가져가기

            m_ListBox_recastlist[(int)eToolbarMenu.Lord].Add(item);
        }
        m_ListBox_recastlist[(int)eToolbarMenu.Lord].RepositionItems();
    }

    //----------------------
    private void DrawPage_Guild()
    {
        RecastListData listData = GetCurrentData();
        if (listData == null)
            return;

        m_ListBox_recastlist[(int)eToolbarMenu.Guild].Clear();

        short start_index = listData.Get_StartIndex_View_Data();
        for (short i = 0; i < listData.COUNT_PER_PAGE; ++i)
        {
            BATTLE_RECAST info = listData.GetList((int)(start_index + i));
            if (info == null)
            {
                continue;
            }

            ListItem item = new ListItem();
            string date = Plugin_Common.GetDueDatetoString3(info.BattleDate);
            item.SetColumnStr(0, date, NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));

            item.SetColumnStr(1, get_attack_name_with_battleresult(info), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));
            item.SetColumnStr(3, get_defense_name_with_battleresult(info), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));

            // Column 2 is filled only for resource battles, so siege rows leave the zone column
            // empty.
            if (BattleType_Array == eBattleType_Array.RESOURCE)
            {
                item.SetColumnStr(2, ResourceInfoManager.Get_Instance().Get_name(info.BattleZoneUnique), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));
            }

            item.Key = info;

            m_ListBox_recastlist[(int)eToolbarMenu.Guild].Add(item);
        }
        m_ListBox_recastlist[(int)eToolbarMenu.Guild].RepositionItems();
    }


    private string get_attack_name_with_battleresult(BATTLE_RECAST recast)
    {
        string result = string.Empty;

        bool win = false;

        // Both tabs apply the same rule: Win_Ally 0 marks the attacker as winner. The attacker
        // name fills the template and the win or loss text is appended.
        if (m_toolbarmenu == eToolbarMenu.Lord)
        {
            if (recast.Win_Ally == 0)
            {
                win = true;
            }
        }
        else
        {
            if (recast.Win_Ally == 0)
                win = true;
        }

        if (win == true)
        {
            string temp = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3238"),
                "attackguildname", recast.GuildName_Attack_String);

            result = string.Format("{0}{1}", temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3233"));
        }
        else
        {
            string temp = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3238"),
                "attackguildname", recast.GuildName_Attack_String);

            result = string.Format("{0}{1}", temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3234"));
        }



        return result;
    }


    private string get_defense_name_with_battleresult(BATTLE_RECAST recast)
    {
        bool win = false;

        if (m_toolbarmenu == eToolbarMenu.Lord)
        {
            // Win_Ally 1 marks the defender as winner. A value other than 0 or 1 shows the loss
            // text on both sides.
            if (recast.Win_Ally == 1)
            {
                win = true;
            }
        }
        else
        {
            if (recast.Win_Ally == 1)
                win = true;
        }


        string result = string.Empty;
        if (win == true)
        {
            string temp = string.Empty;

            // The Lord tab fills the defender-user template, while the Guild tab fills the
            // occupying-guild template; both use GuildName_Defense_String.
            if (m_toolbarmenu == eToolbarMenu.Lord)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3240"),
                    "defenseusername", recast.GuildName_Defense_String);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3239"),
                    "occupationguildname", recast.GuildName_Defense_String);
            }

            result = string.Format("{0}{1}", temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3233"));
        }
        else
        {
            string temp = string.Empty;

            if (m_toolbarmenu == eToolbarMenu.Lord)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3240"),
                    "defenseusername", recast.GuildName_Defense_String);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3239"),
                    "occupationguildname", recast.GuildName_Defense_String);
            }

            result = string.Format("{0}{1}", temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3234"));
        }
        return result;
    }
}
