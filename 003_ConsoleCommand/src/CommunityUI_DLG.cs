/*
 * Drives the community dialog: a two-tab toolbar where only the friend tab builds content, and
 * inside it a three-row sub-menu that switches between the friend list, received invitations and
 * recommendations. Controls are bound by name in SetComponent, then InitData resets state and
 * opens the friend tab through Set_CommunityMenu, which calls Set_FriendMenu and
 * Set_FriendPageInfo. The friend list is built from the local character's friend info, while the
 * receive and recommend pages only send server requests; the public Set_ReceiveList and
 * Set_RecommendList take the answers. Button handlers send packets for search, deletion,
 * invitation replies and helper-general changes, and the shared m_dicMyFriendList decides which
 * friends the helper requests go to.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;



public class CommunityUI_DLG : EzForm
{

    /// <summary>
    /// Number of toolbar tabs wired in SetComponent; it matches the two members of eTOOLBAR_TYPE
    /// and assumes Control_Tab has at least that many entries.
    /// </summary>
    private const int MAX_COMMUNITY_TAB_COUNT = 2;
    /// <summary>
    /// Only fills the countmax parameter of the friend count label in Set_FriendMenu.
    /// </summary>
    private const int FRIEND_MAX_NUM = 20;
    /// <summary>
    /// Caps both how many friends can be checked at once in delete mode and the stored delete
    /// counter checked in Click_DeleteFriend.
    /// </summary>
    private const int FRIEND_DELETE_MAX_NUM = 3;

    /// <summary>
    /// Values are toolbar tab indexes; Click_ToolBarMenu passes the panel index straight to
    /// Set_CommunityMenu, which switches on these.
    /// </summary>
    private enum eTOOLBAR_TYPE
    {
        FRIEND,
        GUILD,
    }

    /// <summary>
    /// Values equal the row order of m_nlbFriendTab as built from m_strraTab, so GetSelectIndex can
    /// be compared with them directly; RECOMMEND is also used as a layer number in SetShowLayer.
    /// </summary>
    private enum eFRIEND_TAB : int
    {
        LIST,
        RECEIVE,
        RECOMMEND,
    }

    /// <summary>
    /// SELECT means the next delete press enters checking mode; DELETE means the next press sends
    /// the checked friends for deletion.
    /// </summary>
    private enum eDELETE_MODE : int
    {
        SELECT,
        DELETE,
    }




    // Tap Menu
    private Toolbar m_tbList;


    // Friend Tap
    private NewListBox m_nlbFriendTab;
    private NewListBox m_nlbFriendList;
    private NewListBox m_nlbReceiveList;

    private Label m_lbFriendCount;

    private Button m_btnSearch;
    private Button m_btnDelete;

    private Button m_btnSelectGeneral;
    private DrawTexture m_dtGeneralPortrait;

    private TextField m_tfInputID;


    // System
    private string[] m_strraTab;
    private eDELETE_MODE m_eDelMode;
    /// <summary>
    /// -1 means no toolbar tab is shown yet, so the first Set_CommunityMenu call is not skipped by
    /// its same-index guard.
    /// </summary>
    private int m_nSelectTabIndex = -1;
    /// <summary>
    /// -1 until Set_FriendMenu selects row 0; Set_FriendPageInfo compares against it to skip
    /// re-selecting the open page.
    /// </summary>
    private int m_nSelectFriendTab = -1;
    /// <summary>
    /// Replaced by the character's friend dictionary in Set_FriendList; the helper-general handlers
    /// send one request per entry, so it must be filled before they run.
    /// </summary>
    private Dictionary<long, USER_FRIEND_INFO> m_dicMyFriendList = new Dictionary<long, USER_FRIEND_INFO>();



    /// <summary>
    /// Set from the text field only when focus is lost to the search button; Click_SearchFriend
    /// treats an empty value as no input and clears it after each press.
    /// </summary>
    private string m_strSearchName = string.Empty;

    /// <summary>
    /// Loads the mobile layout that provides the named controls looked up in SetComponent.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUITYPE_MOBILE, ref form, "Community/DLG_Community_mobile", G_ID.COMMUNITY_DLG, true);
    }



    /// <summary>
    /// Each control name must exist in the loaded layout with the matching type, since the as casts
    /// give null otherwise.
    /// </summary>
    public override void SetComponent()
    {
        // Community Tap
        m_tbList = GetControl("ToolBar_ToolBar") as Toolbar;

        UIPanelTab tmpTab;
        for (int i = 0; i < MAX_COMMUNITY_TAB_COUNT; ++i)
        {
            tmpTab = m_tbList.Control_Tab[i];
            // Adds Click_ToolBarMenu to the existing ButtonClick delegate rather than replacing
            // it.
            tmpTab.ButtonClick = (EZValueChangedDelegate)System.Delegate.Combine(tmpTab.ButtonClick, new EZValueChangedDelegate(Click_ToolBarMenu));
        }

        ((UIRadioBtn)m_tbList.Control_Tab[(int)eTOOLBAR_TYPE.FRIEND]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("326");     // 친구
        ((UIRadioBtn)m_tbList.Control_Tab[(int)eTOOLBAR_TYPE.GUILD]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("17");       // 길드

        m_tbList.SetFirstTab((int)eTOOLBAR_TYPE.FRIEND);


        m_nlbFriendTab = GetControl("NewListBox_NewListBox1") as NewListBox;
        m_nlbFriendTab.AddValueChangedDelegate(Click_FriendTabMenu);
        m_nlbFriendList = GetControl("NewListBox_NewListBox2") as NewListBox;
        m_nlbFriendList.AddValueChangedDelegate(Click_FriendList);
        // The receive list gets no list-level handler; its Yes and No buttons carry their own
        // delegates set per row in Set_ReceiveList.
        m_nlbReceiveList = GetControl("NewListBox_NewListBox3") as NewListBox;

        m_lbFriendCount = GetControl("Label_Label10") as Label;


        m_btnSearch = GetControl("Button_Button11") as Button;
        m_btnSearch.AddValueChangedDelegate(Click_SearchFriend);
        m_btnDelete = GetControl("Button_Button12") as Button;
        m_btnDelete.AddValueChangedDelegate(Click_DeleteFriend);

        m_btnSelectGeneral = GetControl("Button_Button16") as Button;
        m_btnSelectGeneral.AddValueChangedDelegate(Click_SetHelpGeneral);
        m_dtGeneralPortrait = GetControl("DrawTexture_DrawTexture15") as DrawTexture;
        // The plus icon marks that no helper general is set; Set_FriendMenu and Select_HelpGeneral
        // replace it with a portrait.
        m_dtGeneralPortrait.SetTexture("icon_noti_plus");



        m_tfInputID = GetControl("TextField_TextField7") as TextField;
        // Focus empties the field, and losing focus either keeps the text for a search or restores
        // the placeholder text, as Reset_TextField decides.
        m_tfInputID.AddFocusDelegate(Init_TextField);
        m_tfInputID.SetFocusLostDelegate(Reset_TextField);


    }

    public override void InitData()
    {
        // Init uses the controls bound in SetComponent, so those must already be bound.
        base.InitData();
        Init();
    }

    public override void OnLoad()
    {
        base.OnLoad();

    }




    private void Init()
    {
        // 친구 관련
        Init_Friend();


        // Reset to -1 so Set_CommunityMenu(0) is not swallowed by its same-tab guard when the
        // dialog is initialized again.
        m_nSelectTabIndex = -1;
        Set_CommunityMenu(0);
    }


    /// <summary>
    /// Ignores negative indexes and a repeat of the current tab. The guild tab only posts a system
    /// message, yet its index is still stored, so pressing it twice in a row shows the message
    /// once.
    /// </summary>
    private void Set_CommunityMenu(int _nIndex)
    {
        if (_nIndex < 0)
            return;

        if (_nIndex == m_nSelectTabIndex)
            return;


        switch (_nIndex)
        {
            case (int)eTOOLBAR_TYPE.FRIEND:
                Set_FriendMenu();
                Set_FriendPageInfo(0);
                break;

            case (int)eTOOLBAR_TYPE.GUILD:
                string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2443");
                Main_UI_SystemMessage.ADDMessage(strMessage);
                break;
        }


        m_nSelectTabIndex = _nIndex;
    }



    private void Click_ToolBarMenu(IUIObject obj)
    {
        UIPanelTab tbTab = (UIPanelTab)obj;
        // The panel index is the tab position, matching eTOOLBAR_TYPE.
        int nIndex = tbTab.panel.index;


        Set_CommunityMenu(nIndex);
    }



    /// <summary>
    /// Runs on focus: clears the text, the stored original content and the field, so typing starts
    /// from blank.
    /// </summary>
    private void Init_TextField(IUIObject obj)
    {
        m_tfInputID.Text = string.Empty;
        m_tfInputID.OriginalContent = string.Empty;

        m_tfInputID.Clear();
    }

    /// <summary>
    /// Runs on focus loss. If the press that took focus was the search button (Button_Button11,
    /// bound as m_btnSearch), the typed text stays and is copied to m_strSearchName for
    /// Click_SearchFriend; on any other press the field returns to the placeholder text and
    /// m_strSearchName is left unchanged.
    /// </summary>
    public void Reset_TextField(IUIObject obj)
    {
        if (UIManager.instance.CurPressObject != null && UIManager.instance.CurPressObject.name == "Button_Button11")
        {
            m_strSearchName = m_tfInputID.text;
            return;
        }

        m_tfInputID.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("334");
    }



    private void Init_Friend()
    {
        // A null m_strraTab makes Set_FriendMenu reload the tab labels; the recommend layer stays
        // hidden until that page is picked.
        m_strraTab = null;
        m_eDelMode = eDELETE_MODE.SELECT;

        m_dicMyFriendList.Clear();



        m_strSearchName = string.Empty;
        SetShowLayer((int)eFRIEND_TAB.RECOMMEND, false);
    }

    private void Set_FriendMenu()
    {
        if (m_strraTab == null)
        {
            m_strraTab = new string[3]
            {
                NrTSingleton<TableText>.Instance.GetTextByInterface("3615"),    // 친구 목록
	            NrTSingleton<TableText>.Instance.GetTextByInterface("335"),     // 받은 초대
	            NrTSingleton<TableText>.Instance.GetTextByInterface("3693"),    // 추천 친구
            };
        }


        // Clears old rows so reopening the menu does not duplicate the three entries.
        if (m_nlbFriendTab.Count > 0)
            m_nlbFriendTab.Clear();

        for (byte i = 0; i < m_strraTab.Length; i++)
        {
            // Column 0 gets true and column 1 the label; row order follows m_strraTab and
            // therefore eFRIEND_TAB.
            NewListItem item = new NewListItem(m_nlbFriendTab.ColumnNum);
            item.SetListItemData(0, true);
            item.SetListItemData(1, m_strraTab[i]);

            m_nlbFriendTab.Add(item);
        }

        m_nlbFriendTab.RepositionItems();

        // Row 0 and m_nSelectFriendTab are set together so the page state matches the highlighted
        // row.
        m_nlbFriendTab.SetSelectedItem(0);
        m_nSelectFriendTab = 0;



        // Shows the current helper general's small portrait; with none set, the existing texture
        // stays.
        NrGeneral hGeneral = Common_General.Get_HelpGeneral();
        if (hGeneral != null)
        {
            m_dtGeneralPortrait.SetTexture(Common_General.Get_Portrait_Small(hGeneral.GetGeneralID()));
        }


        string strCount = string.Empty;
        string strFriend = NrTSingleton<TableText>.Instance.GetTextByInterface("3679");
        int nFriendCount = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kFriendInfo.GetFriendCount();
        // Fills the count and countmax parameters, e.g. 5 friends gives count 5 and countmax 20.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strCount, strFriend, "count", nFriendCount, "countmax", FRIEND_MAX_NUM);
        m_lbFriendCount.SetText(strCount);




        Set_FriendPageInfo(m_nlbFriendTab.GetSelectIndex());
    }

    /// <summary>
    /// Does nothing when the page is already open. Otherwise both lists and both optional layers
    /// are hidden first and only the chosen page is shown: the list page is built locally and shows
    /// layer 1 with the delete and search buttons, while the receive and recommend pages only send
    /// requests.
    /// </summary>
    private void Set_FriendPageInfo(int _nTabIndex)
    {
        if (m_nSelectFriendTab == _nTabIndex)
            return;


        m_nlbFriendList.Visible = false;
        m_nlbReceiveList.Visible = false;

        SetShowLayer(1, false);                                // btn_delete,  btn_search
        SetShowLayer((int)eFRIEND_TAB.RECOMMEND, false);

        switch (_nTabIndex)
        {
            case (int)eFRIEND_TAB.LIST:
                Set_FriendList();

                SetShowLayer(1, true);
                break;

            case (int)eFRIEND_TAB.RECEIVE:
                Request_ReceiveList();
                break;

            case (int)eFRIEND_TAB.RECOMMEND:

                Request_RecommendList();
                SetShowLayer((int)eFRIEND_TAB.RECOMMEND, true);
                break;
        }



        m_nSelectFriendTab = _nTabIndex;
    }



    /// <summary>
    /// Skipped while the receive page is selected; otherwise rebuilds every row from the
    /// character's friend info.
    /// </summary>
    public void Set_FriendList()
    {
        if (m_nlbFriendTab.GetSelectIndex() == (int)eFRIEND_TAB.RECEIVE)
            return;



        // 기존 List 제거
        if (m_nlbFriendList.Count > 0)
            m_nlbFriendList.Clear();

        m_nlbFriendList.Visible = true;





        // m_dicMyFriendList now holds what GetFriendDictionary returns, which the helper-general
        // handlers later walk.
        m_dicMyFriendList = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kFriendInfo.GetFriendDictionary();

        // With no friends the plus icon is shown again.
        if (m_dicMyFriendList.Count == 0)
            m_dtGeneralPortrait.SetTexture("icon_noti_plus");


        // Touch scrolling is on only above four rows, e.g. five friends scroll and four do not.
        if (m_dicMyFriendList.Count > 4)
            m_nlbFriendList.touchScroll = true;
        else
            m_nlbFriendList.touchScroll = false;


        foreach (USER_FRIEND_INFO info in m_dicMyFriendList.Values)
        {
            // Each column index below must follow the list's layout order; nIndex runs from 0 to
            // 11, and Click_FriendList reads column 11 as the check mark.
            NewListItem item = new NewListItem(m_nlbFriendList.ColumnNum, true);
            int nIndex = 0;


            item.SetListItemData(nIndex, true);						// 기본 틀
            ++nIndex;

            item.SetListItemData(nIndex, info.i16Level.ToString());						// Level
            ++nIndex;

            string name = TKString.NEWString(info.szName);
            item.SetListItemData(nIndex, name);         // Name(ID)
            ++nIndex;

            item.SetListItemData(nIndex, CurrentLocationName(info.i8Location, info.i32MapUnique, info.i64LogOutTime));				// Location
            ++nIndex;



            item.SetListItemData(nIndex, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(info.FriendHelpSolInfo.i32SolKind));   // 초상화 - 친구 (장군)
            ++nIndex;


            // Fetched per friend; it sets the own portrait in column 5 and decides whether column
            // 10 gets the select-general delegate.
            NrGeneral hGeneral = Common_General.Get_HelpGeneral();
            if (hGeneral != null)
            {
                item.SetListItemData(nIndex, Common_General.Get_Portrait_Small(hGeneral.GetGeneralID()));           // 초상화 - 나 (장군)
            }
            else
            {
                item.SetListItemData(nIndex, null as Texture2D);		// 초상화 - 나 (장군)
            }
            ++nIndex;


            // A value of 1 or more enables the reward button here and the helping indicator in
            // column 8.
            if (info.ui8HelpSolUse >= 1)
                item.SetListItemData(nIndex, new EZValueChangedDelegate(Click_RewardGet));      // 보상 받기 (on / off)
            else
                item.SetListItemData(nIndex, false);		// 보상 받기 (on / off)
            ++nIndex;


            item.SetListItemData(nIndex, new EZValueChangedDelegate(Click_EnterFriendTerritory));						// 영지로 이동
            ++nIndex;



            if (info.ui8HelpSolUse >= 1)				// 도우미 장군이 있다
                item.SetListItemData(nIndex, true);		// 도움 받기 중 (on / off)
            else                                        // 없으면
                item.SetListItemData(nIndex, false);		// 도움 받기 중 (on / off)
            ++nIndex;


            item.SetListItemData(nIndex, false);						// 추천 친구 틀
            ++nIndex;


            // The select-general button is active only while no helper general is set.
            if (hGeneral != null)
                item.SetListItemData(nIndex, false);
            else
                item.SetListItemData(nIndex, new EZValueChangedDelegate(Click_SetHelpGeneral));     // 장군 선택 delegate
            ++nIndex;



            item.SetListItemData(nIndex, false);						// 딤드
            ++nIndex;


            // The friend's CID is stored as row data; Click_DeleteFriend casts it back to long for
            // the delete request.
            item.Data = info.i64CID;
            m_nlbFriendList.Add(item);
        }

        m_nlbFriendList.RepositionItems();
    }




    /// <summary>
    /// Skipped while the friend list page is selected. Old rows are cleared and the list shown
    /// before the length check, so an empty array leaves a visible empty list.
    /// </summary>
    public void Set_ReceiveList(PROTOCOL.GAME.MAILBOX_INFO[] _MailList)
    {
        if (m_nlbFriendTab.GetSelectIndex() == (int)eFRIEND_TAB.LIST)
            return;



        // 기존 List 제거
        if (m_nlbReceiveList.Count > 0)
            m_nlbReceiveList.Clear();

        m_nlbReceiveList.Visible = true;



        if (_MailList.Length <= 0)
            return;

        // Scrolling is enabled above eight mails, counted before filtering, so mails skipped below
        // still count.
        if (_MailList.Length > 8)
            m_nlbReceiveList.touchScroll = true;
        else
            m_nlbReceiveList.touchScroll = false;



        foreach (PROTOCOL.GAME.MAILBOX_INFO info in _MailList)
        {
            // Every other mail type in the requested range is left out of the list.
            if (info.i32MailType != 1011) //친구요청
                continue;


            NewListItem item = new NewListItem(m_nlbReceiveList.ColumnNum);
            int nIndex = 0;


            item.SetListItemData(nIndex, true);			// 틀
            ++nIndex;

            item.SetListItemData(nIndex, 0);				// Level
            ++nIndex;

            string strName = TKString.NEWString(info.szCharName_Send);
            item.SetListItemData(nIndex, strName);			// Name(ID)
            ++nIndex;

            // The MAILBOX_INFO goes with the button so Click_ApplyYes and Click_ApplyNo can read
            // it from obj.Data.
            item.SetListItemData(nIndex, info, new EZValueChangedDelegate(Click_ApplyYes));			// 수락 o
            ++nIndex;

            item.SetListItemData(nIndex, info, new EZValueChangedDelegate(Click_ApplyNo));			// 수락 x
            ++nIndex;


            m_nlbReceiveList.Add(item);
        }
        m_nlbReceiveList.RepositionItems();
    }









    /// <summary>
    /// Needs m_strSearchName set by Reset_TextField; when it is empty a message box is shown and
    /// nothing is sent. The request name comes from the field text, and m_strSearchName is cleared
    /// after each press.
    /// </summary>
    private void Click_SearchFriend(IUIObject obj)
    {
        if (string.IsNullOrEmpty(m_strSearchName))
        {
            string Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3688");



            MsgBoxUI msgbox = MsgBoxUI.Create(NrTSingleton<TableText>.Instance.GetTextByInterface("3680"), Text);
            if (msgbox != null)
            {
                msgbox.SetButtonOKText(NrTSingleton<TableText>.Instance.GetTextByInterface("10"));
            }
            m_strSearchName = string.Empty;
            return;
        }


        //	=================	친구 요청	=================
        GS_FRIEND_SEARCH_REQ FriendSearchReq = new GS_FRIEND_SEARCH_REQ();
        FriendSearchReq.i16WorldID = 0;

        string strName = m_tfInputID.text;
        TKString.StringChar(strName, ref FriendSearchReq.name);

        PROTOCOL.SendPacket.GetInstance().SendObject(10004, FriendSearchReq);

        m_strSearchName = string.Empty;
    }


    private void Click_DeleteFriend(IUIObject obj)
    {
        string strText = string.Empty;

        // Once the stored delete counter reaches FRIEND_DELETE_MAX_NUM, e.g. 3 of 3, only a notice
        // is shown and the mode does not change.
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_FRIEND_DEL_COUNT) >= FRIEND_DELETE_MAX_NUM)
        {
            string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2446");
            Main_UI_SystemMessage.ADDMessage(strMessage);
            return;
        }


        // The same button toggles: the first press enters multi-select, the second sends one
        // delete request per checked friend and leaves multi-select.
        if (m_eDelMode == eDELETE_MODE.SELECT)			// "삭제모드 off" == "선택모드 on"
        {
            // 메세지 보여주고 (최대 N명 선택 가능)
            string Text = NrTSingleton<TableText>.Instance.GetTextByNotify("2444");
            Main_UI_SystemMessage.ADDMessage(Text);


            // 친구 리스트 on
            m_eDelMode = eDELETE_MODE.DELETE;
            m_nlbFriendList.MultiSelectMode = true;


            // 버튼 텍스트 변경
            strText = "10";
        }


        else                                         // "삭제모드 on"
        {
            // 삭제 함수 실행
            foreach (IUIListObject item in m_nlbFriendList.SelectedItems.Values)
            {
                if (item == null)
                    continue;


                // 체크한 친구 하나씩 서버에 알림
                GS_DEL_FRIEND_REQ FrienDelReq = new GS_DEL_FRIEND_REQ();
                // Data was set to the friend CID in Set_FriendList.
                FrienDelReq.i64FriendCID = (long)item.Data;

                PROTOCOL.SendPacket.GetInstance().SendObject(10009, FrienDelReq);
            }


            // 삭제모드 off
            m_eDelMode = eDELETE_MODE.SELECT;
            m_nlbFriendList.MultiSelectMode = false;


            // 버튼 텍스트 변경
            strText = "333";
        }


        // 버튼 text 변경
        string btnTxt = NrTSingleton<TableText>.Instance.GetTextByInterface(strText);
        m_btnDelete.SetText(btnTxt);
    }



    private void Click_FriendTabMenu(IUIObject obj)
    {
        // The clicked row index equals an eFRIEND_TAB value.
        Set_FriendPageInfo(m_nlbFriendTab.GetSelectIndex());
    }

    private void Click_FriendList(IUIObject obj)
    {
        // Clicks on friends do nothing outside delete mode.
        if (m_eDelMode == eDELETE_MODE.DELETE)			// 삭제 모드 on 상태
        {
            // Selecting one friend too many, e.g. a fourth with a cap of 3, removes that newest
            // selection again and shows a notice.
            if (m_nlbFriendList.SelectedItems.Count > FRIEND_DELETE_MAX_NUM)		// 제한수 초과
            {
                m_nlbFriendList.SelectedItems.Remove(m_nlbFriendList.SelectedItem.Index);
                string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2445");
                Main_UI_SystemMessage.ADDMessage(strMessage);
                return;
            }


            //	=================	체크 이벤트	=================
            DrawTexture dtCheck = m_nlbFriendList.Get_Element<DrawTexture>(11);			// v 표시 element
            if (dtCheck != null)
            {
                if (!dtCheck.gameObject.activeSelf)
                {
                    dtCheck.gameObject.SetActive(true);
                }

                else
                {
                    dtCheck.gameObject.SetActive(false);
                }
            }
        }
    }

    private void Click_RewardGet(IUIObject obj)
    {
        //	=================	보상받기	=================
        Debug.Log(" Reward Get ");
    }



    private void Click_EnterFriendTerritory(IUIObject obj)
    {
        //	=================	친구 영지 이동	=================
        Debug.Log(" Enter Friend's Territory ");
    }


    /// <summary>
    /// With no friends only a message box appears. If a helper general is set, an unset request
    /// carrying its ID and AddHelpExp goes out for each friend and the portrait returns to the plus
    /// icon; then the general picker opens with Select_HelpGeneral as its callback.
    /// </summary>
    private void Click_SetHelpGeneral(IUIObject obj)
    {
        //	=================	도우미 장군 변경	=================
        if (m_dicMyFriendList.Count <= 0)		// 친구 추가가 한 명도 없는 경우
        {
            string msgText = NrTSingleton<TableText>.Instance.GetTextByInterface("3692");		// +버튼을 눌러 친구를 추가해 보세요!
            MsgBoxUI msgbox = MsgBoxUI.Create(string.Empty, msgText);

            if (msgbox != null)
            {
                msgbox.SetButtonOKText(NrTSingleton<TableText>.Instance.GetTextByInterface("10"));
            }
            return;
        }

        if (Common_General.Get_HelpGeneral() != null)		// 도우미 장군이 등록되어 있으면
        {
            // 기존 친구들의 도우미 장군 해제
            foreach (USER_FRIEND_INFO info in m_dicMyFriendList.Values)
            {
                //	=================	도우미 장군 해제	=================
                GS_FRIEND_HELPSOL_UNSET_REQ FriendHelpSolUnsetReq = new GS_FRIEND_HELPSOL_UNSET_REQ();
                FriendHelpSolUnsetReq.i64FriendPersonID = info.i64CID;
                FriendHelpSolUnsetReq.i64SolID = Common_General.Get_HelpGeneral().GetGeneralID();
                FriendHelpSolUnsetReq.i64AddExp = Common_General.Get_HelpGeneral().AddHelpExp;

                PROTOCOL.SendPacket.GetInstance().SendObject(10017, FriendHelpSolUnsetReq);
            }


            m_dtGeneralPortrait.SetTexture("icon_noti_plus");
        }


        // 장군 선택 창 on
        Common_General.Select_List(NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey(), Select_HelpGeneral);
    }







    /// <summary>
    /// Reads the mail attached in Set_ReceiveList; missing or other data ends the handler without
    /// sending.
    /// </summary>
    private void Click_ApplyNo(IUIObject obj)                 // 요청에 No 한 경우
    {
        // 메시지 받은 List 아이템을 소스를 넘겨받음
        MAILBOX_INFO info = obj.Data as MAILBOX_INFO;
        if (info == null)
            return;


        //	=================	초대 거절하기	=================
        GS_FRIEND_APPLY_YES_NO_REQ FriendApplyYesNo = new GS_FRIEND_APPLY_YES_NO_REQ();
        FriendApplyYesNo.ui8YesNo = 1;			        // 거절
        FriendApplyYesNo.Name = info.szCharName_Send;		// 대상자 이름

        PROTOCOL.SendPacket.GetInstance().SendObject(10007, FriendApplyYesNo);

        Send_FriendInvite_Take(1, info.i64MailID);



        // The row is removed as soon as the reply is sent.
        m_nlbReceiveList.RemoveItem(m_nlbReceiveList.SelectedItem, true);
    }


    /// <summary>
    /// Same flow as Click_ApplyNo, with ui8YesNo set to 0.
    /// </summary>
    private void Click_ApplyYes(IUIObject obj)               // 요청에 Yes 한 경우
    {
        // 메시지 받은 List 아이템을 소스를 넘겨받음
        MAILBOX_INFO info = obj.Data as MAILBOX_INFO;
        if (info == null)
            return;



        //	=================	초대 수락하기	=================
        GS_FRIEND_APPLY_YES_NO_REQ FriendApplyYesNo = new GS_FRIEND_APPLY_YES_NO_REQ();
        FriendApplyYesNo.ui8YesNo = 0;			        // 수락
        FriendApplyYesNo.Name = info.szCharName_Send;		// 수락 대상자 이름

        PROTOCOL.SendPacket.GetInstance().SendObject(10007, FriendApplyYesNo);

        Send_FriendInvite_Take(0, info.i64MailID);



        m_nlbReceiveList.RemoveItem(m_nlbReceiveList.SelectedItem, true);
    }



    /// <summary>
    /// Only sends the request; Set_ReceiveList keeps mail type 1011 from the returned range.
    /// </summary>
    private void Request_ReceiveList()						// 목록 요청
    {
        GS_MAILBOX_LIST_GET_REQ MailListGetReq = new GS_MAILBOX_LIST_GET_REQ();
        MailListGetReq.i32MailType_Begin = 1000;				// mail 1000 타입부터 1054까지 불러오기
        MailListGetReq.i32MailType_End = (1000 + 54);
        MailListGetReq.i32Page = 1;							// 페이지 1
        MailListGetReq.i32PageSize = 10;						// 10 (최대 항목 수)
        MailListGetReq.i64FirstMailID = 0;					// 우편 id 시작값
        MailListGetReq.i64LastMailID = 0;						// 우편 id 종료값

        PROTOCOL.SendPacket.GetInstance().SendObject(3002, MailListGetReq);
    }


    private void Send_FriendInvite_Take(byte _Accept, long _MailID)
    {
    }



    /// <summary>
    /// Only sends the request with ui8ReqType 1; no rows are built here.
    /// </summary>
    private void Request_RecommendList()
    {
        GS_GUIDE_INVITE_FRIEND_REQ FriendRecomReq = new GS_GUIDE_INVITE_FRIEND_REQ();
        FriendRecomReq.ui8ReqType = 1;
        PROTOCOL.SendPacket.GetInstance().SendObject(10011, FriendRecomReq);
    }

    public void Set_RecommendList(Protocol.Plugin.Define.INVITE_PERSONINFO _info)
    {
    }




    // ==============================================================================================	UI 관련 delegate
    private void Select_HelpGeneral(long _GeneralID)
    {
        // Callback from the general picker: sends a set request linking the chosen general to each
        // friend in m_dicMyFriendList, then shows its portrait.
        foreach (USER_FRIEND_INFO info in m_dicMyFriendList.Values)
        {
            GS_FRIEND_HELPSOL_SET_REQ FriendHelpSolSetReq = new GS_FRIEND_HELPSOL_SET_REQ();
            FriendHelpSolSetReq.i64FriendPersonID = info.i64CID;
            FriendHelpSolSetReq.i64SolID = _GeneralID;



            PROTOCOL.SendPacket.GetInstance().SendObject(10015, FriendHelpSolSetReq);
        }

        m_dtGeneralPortrait.SetTexture(Common_General.Get_Portrait_Small(_GeneralID));
    }


    /// <summary>
    /// Location 0 means offline and returns the time since logout in the largest unit whose count
    /// is above zero: days, then hours, else minutes, even when the minute count is 0. Any other
    /// location returns the fixed online text.
    /// </summary>
    private string CurrentLocationName(byte _byLocation, int _MapUnique, long _LogoutTime)           // 마지막 접속 위치
    {
        string strFormat = string.Empty;

        switch (_byLocation)
        {
            case 0:		// off
                {
                    string strText = string.Empty;
                    // Elapsed seconds between the current time and the stored logout time.
                    int nDisTime = (int)(Plugin_Common.GetCurTime() - _LogoutTime);

                    long lCalcTime = Plugin_Common.GetDayFromSec((int)nDisTime);		// 일
                    if (lCalcTime > 0)
                    {
                        strText = NrTSingleton<TableText>.Instance.GetTextByInterface("770");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFormat, strText, "count", lCalcTime);
                    }

                    else
                    {
                        lCalcTime = Plugin_Common.GetHourFromSec((int)nDisTime);			// 시간
                        if (lCalcTime > 0)
                        {
                            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("3684");
                            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFormat, strText, "count", lCalcTime);
                        }

                        else
                        {
                            lCalcTime = Plugin_Common.GetMinuteFromSec((int)nDisTime);		// 분
                            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("3690");
                            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFormat, strText, "count", lCalcTime);
                        }
                    }
                    break;
                }

            default:		// on
                strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3691");		// 영지에서 접속 중
                break;
        }

        return strFormat;
    }
}
