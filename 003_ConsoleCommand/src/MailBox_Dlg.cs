/*
 * Runs the in-game mailbox window: a category bar, a paged list of mail or war-history entries, a
 * compose panel and two detail panels, all shown as numbered layers of one form. Choosing a
 * category resets to page 1 and asks MailBoxManager or WarHistoryManager for data. The list is
 * drawn when the public Update_MailBoxList or Update_WarHistoryList runs, and each visible cell is
 * then filled through OnChangeScrollView. Mail paging is keyed by mail IDs: each drawn page stores
 * its last mail ID in m_dic_PrePage, so later requests can resume from a neighbouring page.
 * m_eCategoryType and m_CurPage are shared by many handlers and decide whether the mail path or
 * the war-history path runs. Open_Layer keeps the list layer and the overlay panels from showing
 * together, and rebuilds or clears the list as panels close or open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameMessage;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin;

/// <summary>
/// Implements IUpdateable so that Update can poll the compose text every frame. Layers are
/// addressed by number: 1 shows when no category is chosen, 2 holds the list, 4 the compose panel,
/// 5 the user-mail view and 6 the item-mail view. Layer 3 is shown only by the views that also set
/// a reply address.
/// </summary>
public class MailBox_Dlg : Form, IUpdateable
{
    // 메일 최대갯수 5개
    public const int MAIL_MAX_SIZE = 5;

    private UILabel La_title;
    private UILabel La_Category1;
    private UILabel La_Category2;
    private UILabel La_Category3;
    private UILabel La_Category4;
    private UILabel La_Category5;
    private UILabel La_Category6;
    private UILabel La_Category7;
    private UILabel La_Mail_write;
    private UILabel La_All_Receive;
    private UILabel La_All_Delete;
    private UILabel La_All_Read;
    private UILabel La_Addressee;
    private UILabel La_Finish;
    private UILabel La_Join;
    private UILabel La_Delete1;
    private UILabel La_Finish1;

    private UITexture m_DT_MainBG;

    // 메일 HEADER
    private UITextButton m_BT_Close;
    /// <summary>
    /// OnInitComponent fills only indices 1 to 7, so index 0 stays null. Each button's data holds
    /// its category value as a boxed int, which Get_CategoryFunc reads back.
    /// </summary>
    private UITextButton[] m_TG_Category = new UITextButton[8];
    /// <summary>
    /// Filled by loop index 1 to 7 but read by category value in SetMailCount. The two line up only
    /// while Notice has the value 1 and the following categories are consecutive.
    /// </summary>
    private UILabel[] m_LB_Category = new UILabel[8];
    private UITextButton m_BT_All_Receive;
    private UITextButton m_BT_All_Delete;
    private UITextButton m_BT_All_Read;
    private UITextButton m_BT_Mail_Write;

    // 메일 페이지 관련
    private UITextButton m_BT_PrevPage;
    private UITextButton m_BT_NextPage;
    private UILabel m_LB_PageInfo;
    /// <summary>
    /// One-based page on screen. Set_Category resets it to 1, and the page buttons move it by one
    /// before they send their request.
    /// </summary>
    private int m_CurPage = 1;
    /// <summary>
    /// Recomputed only when page 1 is drawn, from the total count; later pages keep the value
    /// worked out on page 1.
    /// </summary>
    private int m_LastPage = 1;



    // 게시판 컨텐츠
    private BindScrollView m_NLB_Mail;
    private static string mailCellDataListBindKey = "MailCellDataList";
    private BindableList<object> cellData_List = new BindableList<object>(mailCellDataListBindKey);
    
    /// <summary>
    /// Maps a page number to the last mail ID drawn on that page. Set_PrevPage writes it each time
    /// a page is drawn, and AppendingGet_RefreshPage reads it to re-request a page from its
    /// predecessor's last ID.
    /// </summary>
    private Dictionary<int, long> m_dic_PrePage = new Dictionary<int, long>();

    // 사용자간 메일 보내기 창
    private UITextButton m_BT_Send_Mail_Close;
    private UITextButton m_BT_Send_Mail;
    private UIInput m_TF_Addressee;
    private UIInput m_TA_MailMsg;
    private UILabel m_La_TextLength;
    /// <summary>
    /// Compose length last shown in the counter label. Update compares against it so the label is
    /// rebuilt only when the length changes; it starts at 0 to match the label drawn in
    /// OnInitComponent.
    /// </summary>
    private int m_nBeforeLength = 0;

    /// <summary>
    /// Sender name of the mail or scout entry last opened in layer 5. OnClick_EnemySendMail copies
    /// it into the addressee field and then empties it, so one reply uses it once.
    /// </summary>
    private string m_ReserveAddress = string.Empty;

    // 게시판 상세보기 관련
    private cUIInfo_Layer5 m_UIInfo_Layer5;
    private cUIInfo_Layer6 m_UIInfo_Layer6;

    // 사용자간 메일 응답 창
    private UITextButton m_BT_EnemySendMail;

    // 게시판 비었다는 텍스트

    private UILabel m_La_ListEmpty;

    // 메일 한도 관련
    private UILabel m_La_UserMailExplain;

    public enum E_LAYER_TYPE
    {
        E_LAYER_NONE = 0,
        E_LAYER_RECEIVE
    }


    /// <summary>
    /// Changed only through Set_LayerType. The page buttons act only while it is E_LAYER_RECEIVE.
    /// </summary>
    private E_LAYER_TYPE m_eLayerType = E_LAYER_TYPE.E_LAYER_NONE;

    /// <summary>
    /// Category on screen. It decides whether the war-history manager or the mail manager is
    /// called, and how OnChangeScrollView fills each cell.
    /// </summary>
    private Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE m_eCategoryType;

    /// <summary>
    /// Mail IDs of the first and last rows of the page on screen, set by Update_MailBoxList and
    /// sent with each page request. Set_Category sends 0 and 0 for page 1.
    /// </summary>
    private long m_i64FirstMailID = 0;
    private long m_i64LastMailID = 0;
    /// <summary>
    /// Total that the page math uses. It is set from the server total in Update_MailBoxList or from
    /// WarHistoryManager, and AppendingGet_RefreshPage lowers it by one when a mail leaves the
    /// page.
    /// </summary>
    private int m_i32TotalMailCnt = 0;

    //=====================================================================================
    // 메시지 처리부
    //=====================================================================================    
    public override void OnInitComponent()
    {
        // Binds each widget by its name in dataBindContext and wires the click handlers. The other
        // members use the fields set here, so this must run before them.
        string path = "Texture/Territory/";

        Texture2D texGeneralBg = Teldetec.Memory.ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;

        m_DT_MainBG = dataBindContext.Get<UITexture>("DT_MainBG");
        m_DT_MainBG.mainTexture = texGeneralBg;

        m_BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClick_Close;

        m_BT_All_Receive = dataBindContext.Get<UITextButton>("BT_All_Receive");
        m_BT_All_Receive.Click = OnClick_All_Receive;

        m_BT_All_Delete = dataBindContext.Get<UITextButton>("BT_All_Delete");
        m_BT_All_Delete.Click = OnClick_All_Delete;

        m_BT_All_Read = dataBindContext.Get<UITextButton>("BT_All_Read");
        m_BT_All_Read.Click = OnClick_All_Read;

        m_BT_Mail_Write = dataBindContext.Get<UITextButton>("BT_Mail_write");
        m_BT_Mail_Write.Click = OnClick_Write_Mail;

        m_BT_PrevPage = dataBindContext.Get<UITextButton>("BT_prev");
        m_BT_PrevPage.Click = OnClick_PrevPage;

        m_BT_NextPage = dataBindContext.Get<UITextButton>("BT_next");
        m_BT_NextPage.Click = OnClick_NextPage;

        m_LB_PageInfo = dataBindContext.Get<UILabel>("La_page");

        // 게시판 비었다는 텍스트
        m_La_ListEmpty = dataBindContext.Get<UILabel>("La_ListEmpty");

        // 루프 스크롤
        m_NLB_Mail = dataBindContext.Get<BindScrollView>("NLB_Mail");
        
        // 삭제확인과 스크롤뷰 클릭과의 충돌문제때문에 true가 되면 SelectItem을 하지 않게 해줌
        m_NLB_Mail.isEnableClick = false;
        // Init takes the form's container depth and the GUI layer; OnShow copies the depth again
        // each time the form is shown.
        m_NLB_Mail.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // OnChange fires for each cell that needs content, and the handler picks mail or war
        // fields from m_eCategoryType.
        m_NLB_Mail.OnChange += OnChangeScrollView;

        //메일 쓰기
        m_BT_Send_Mail_Close = dataBindContext.Get<UITextButton>("BT_Write_Close");
        m_BT_Send_Mail_Close.Click += OnClick_SendMailClose;

        m_BT_Send_Mail = dataBindContext.Get<UITextButton>("BT_Finish");
        m_BT_Send_Mail.Click += OnClick_SendUserMail;

        m_TF_Addressee = dataBindContext.Get<UIInput>("TF_Addressee");
        // Both inputs start empty, and the compose buttons clear them again each time the panel
        // opens.
        m_TF_Addressee.value = string.Empty;

        m_TA_MailMsg = dataBindContext.Get<UIInput>("TA_Text");
        m_TA_MailMsg.value = string.Empty;

        
        // 사용자간 메일 남은 건 수 메시지

        m_La_UserMailExplain = dataBindContext.Get<UILabel>("La_explain");

        m_La_TextLength = dataBindContext.Get<UILabel>("Label_TextLength");
        // 보낼 수 있는 텍스트 길이
        SetUserMail_LengthText(m_nBeforeLength);

        // La_ 가 가르키는 라벨 자체는 사용하지않음.
        // Label 들은 프레임상의 이유로 UITextButton TG_ 단 하나로 NGUI caption과 container 두 개를 다 포함하고 있음

        string strBtCategory = "BT_Category";
        string strLbCategory = "La_Category";
        // Category values are handed out in order starting at Notice, one per button. Button i
        // gets Notice + (i - 1), so BT_Category1 is Notice and BT_Category7 is Notice + 6.
        // Get_CategoryFunc dispatches on these stored values.
        int categoryNum = (int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Notice;

        // Starts at 1 so that the widget names match BT_Category1..7 and La_Category1..7. Array
        // slot 0 is never set.
        for ( int i = 1; i < 8; ++i )
        {
            string btName = string.Format("{0}{1}", strBtCategory, i);
            m_TG_Category[i] = dataBindContext.Get<UITextButton>(btName);
            m_TG_Category[i].data = (int)categoryNum;
            // Every category button shares this one handler, which dispatches on the data stored
            // just above.
            m_TG_Category[i].Click = Get_CategoryFunc;

            string laName = string.Format("{0}{1}", strLbCategory, i);
            m_LB_Category[i] = dataBindContext.Get<UILabel>(laName);
            categoryNum++;
        }

        // 보낸유저 내용보기 관련
        m_UIInfo_Layer5 = new cUIInfo_Layer5(this);
        // The layer 5 and layer 6 helpers fetch their own widgets from this form's dataBindContext
        // in their constructors, so they must be built after the bind context exists.
        m_UIInfo_Layer5.BT_ViewClose.Click = OnClick_ViewMailClose;
        m_UIInfo_Layer5.BT_GuildJoin.Click = OnClick_GuildJoin;

        // 정형화된 형식의 내용보기 관련
        m_UIInfo_Layer6 = new cUIInfo_Layer6(this);
        m_UIInfo_Layer6.BT_Close.Click = OnClick_Layer6_Close;

        // 사용자간 메일 응답 창
        m_BT_EnemySendMail = dataBindContext.Get<UITextButton>("BT_EnemySendMail");
        m_BT_EnemySendMail.Click = OnClick_EnemySendMail;
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // The list layer is shown and layer 3 hidden first; Set_Category then switches the layers
        // again according to the chosen category.
        SetShowLayer(2, true);
        SetShowLayer(3, false);

        // The category labels are refreshed from the manager's per-category counts each time the
        // window is shown.
        Set_MailCount();

        m_NLB_Mail.depth = container.depth;

        // Opens on the category that Get_MailCategory_BestCount reports. If that is NONE,
        // Set_Category only shows layer 1 and requests no list.
        Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE mailCategoryCount = (Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE)NrTSingleton<MailBoxManager>.Instance.Get_MailCategory_BestCount();

        Set_Category(mailCategoryCount);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void OnEnter()
    {

    }

    public override void OnClose()
    {
        base.OnClose();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void OnRefresh()
    {        
    }

    public void OnChangeScrollView(LoopBaseItem _cell, object _data)
    {
        // Cells are filled according to the current category, not according to which field of
        // MailCellInfo is set. The list therefore has to be rebuilt whenever m_eCategoryType
        // changes.
        MailCellInfo cellInfo = (MailCellInfo)_data;

        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            SetWarField(_cell, cellInfo);
        }
        else
        {
            MailCellInfo info = (MailCellInfo)_data;

            SetMailField(_cell, info);
        }
    }

    void Get_CategoryFunc(UITextButton _object)
    {
        // Unboxes the int stored in OnInitComponent. A value outside the seven listed categories
        // matches no case, and nothing happens.
        int category = (int)_object.data;

        switch ((Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE)category)
        {
            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Notice:
                OnClick_Category_Notice(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Collection:
                OnClick_Category_Collection(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Battle:
                OnClick_Category_Battle(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Guild:
                OnClick_Category_Guild(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.User:
                OnClick_Category_User(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Store:
                OnClick_Category_Store(_object); break;

            case Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War:
                // The War button runs OnClick_Category_System, which selects the War category.
                OnClick_Category_System(_object); break;

        }
    }

    //=====================================================================================
    // Func
    //=====================================================================================
    private void Set_LayerType(E_LAYER_TYPE a_eLayerType)
    {
        // The mode is stored before it is applied because the page buttons read m_eLayerType
        // later.
        m_eLayerType = a_eLayerType;

        Set_LayerType();
    }

    /// <summary>
    /// Shows exactly one of layers 1 and 2 and hides layers 3 to 6: NONE shows layer 1 and RECEIVE
    /// shows layer 2. Any other value changes nothing.
    /// </summary>
    private void Set_LayerType()
    {
        switch (m_eLayerType)
        {
            case E_LAYER_TYPE.E_LAYER_NONE:
                {
                    SetShowLayer(1, true);
                    SetShowLayer(2, false);
                    SetShowLayer(3, false);
                    SetShowLayer(4, false);
                    SetShowLayer(5, false);
                    SetShowLayer(6, false);
                }
                break;

            case E_LAYER_TYPE.E_LAYER_RECEIVE:
                {
                    SetShowLayer(1, false);
                    SetShowLayer(2, true);
                    SetShowLayer(3, false);
                    SetShowLayer(4, false);
                    SetShowLayer(5, false);
                    SetShowLayer(6, false);
                }
                break;
        }
    }


    //=====================================================================================
    // UI Func
    //=====================================================================================	

    // 각 카테고리별 개수를 리스트로 받아와서. OPEN시 호출
    public void Set_MailCount()
    {
        // Each call pairs a category with the interface text key of its label. War uses its own
        // key.
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Notice, 443);
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Collection, 444);  // 채집
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Battle, 445); // 전투
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Guild, 446);
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.User, 447);
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Store, 448);
        SetMailCount((int)Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War, 658);
    }


    private void SetMailCount ( int a_nMailCategoryType, int a_nTextKey )
    {
        // The label is the category's text, with the count added in parentheses only when there is
        // mail. Three mails give "<text> (3)"; zero gives the text alone.
        int mailNum = NrTSingleton<MailBoxManager>.Instance.Get_MailNum(a_nMailCategoryType);

        string mailMaYong = NrTSingleton<TableText>.Instance.GetTextByInterface(a_nTextKey.ToString());
        if ( 0 < mailNum )
        {
            mailMaYong = String.Format("{0} ({1})", mailMaYong, mailNum);
        }

        // The label array is indexed by category value, so the value must fall between 1 and 7.
        m_LB_Category[a_nMailCategoryType].text= mailMaYong;
    }


    //=====================================================================================
    // UI Callback
    //=====================================================================================
    void OnClick_Close(UITextButton obj)
    {
        Close();        
    }

    void OnClick_SendMailClose(UITextButton obj)
    {
        // Returns from the compose panel to the list by toggling the layers directly instead of
        // through Open_Layer. It then restores the header buttons and rebuilds the list from the
        // manager's cached page.
        SetShowLayer(2, true);
        SetShowLayer(4, false);

        Show_MailBtn(true);
        Refresh_Page();

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
    }

    void OnClick_All_Receive(UITextButton obj)
    {
        TsLog.Log("OnClick_All_Receive");

        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            // 전투 기록실에서는 상품을 받을 수 없음.
            // 읽음 처리로 대체         
            NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_READ_ALL_REQ();

            return;
        }

        // The type of the mail returned by GetUnReceiveMailInfo picks the path. With no such mail
        // nothing is sent.
        PROTOCOL.GAME.MAILBOX_INFO mailboxinfo = NrTSingleton<MailBoxManager>.Instance.GetUnReceiveMailInfo();
        if ( mailboxinfo == null )
        {
            return;
        }

        switch (mailboxinfo.i32MailType)
        {
            // For types 602 and 603 a confirmation box appears first, but only when the manager
            // finds a retractable cash item among unreceived mail. Either way ReceieveAllCashItem
            // sends the same receive-all request.
            case 602:
            case 603:
                {
                    if ( NrTSingleton<MailBoxManager>.Instance.Exist_RetractCashItem_In_UnReceiveMail() == true )
                    {
                        string strTitle = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");
                        string strBody = NrTSingleton<TableText>.Instance.GetTextByMessageBox("80");
                        MsgBoxUI.Create(new System.Action<MsgBoxUI, object>(ReceieveAllCashItem), null, strTitle, strBody, eMsgType.MB_OK_CANCEL);
                    }
                    else
                    {
                        ReceieveAllCashItem(null, null);
                    }                    
                }
                break;

            default:
                {
                    // Every other type sends receive-all without asking.
                    NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ_ALL();
                }
                break;
        }
    }

    /// <summary>
    /// 캐시아이템이 포함된 메일을 모두 받기.
    /// </summary>
    private void ReceieveAllCashItem ( MsgBoxUI msgbox, object obj )
    {
        // Ignores both arguments, so it works as the OK callback of the message box and also as a
        // direct call with nulls.
        NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ_ALL();
    }

    void OnClick_All_Delete(UITextButton obj)
    {
        TsLog.Log("OnClick_All_Delete");

        // War history is cleared through WarHistoryManager. Other categories send a delete-all
        // limited to the current category. This method does not rebuild the list.
        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_DELETE_ALL_REQ();

            return;
        }

        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_DELETE_ALL_REQ(m_eCategoryType);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
    }

    void OnClick_All_Read(UITextButton obj)
    {
        TsLog.Log("OnClick_All_Read");

        // Same split as delete-all: read-all for war history, otherwise read-all for the current
        // category only.
        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_READ_ALL_REQ();

            return;
        }

        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_READ_ALL_REQ(m_eCategoryType);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
    }

    void OnClick_Write_Mail(UITextButton obj)
    {
        TsLog.LogError("OnClick_Write_Mail");

        // Closes the detail panels before opening compose. Each close reopens layer 2 and rebuilds
        // the list; opening layer 4 then hides layer 2 and clears it, so only the compose panel
        // stays visible.
        Open_Layer(6, false);
        Open_Layer(5, false);
        Open_Layer(4, true);        

        m_TF_Addressee.value = string.Empty;
        m_TA_MailMsg.value = string.Empty;

        // The limit label stays hidden until Update_MailLimitInfo_UI fills it after the limit
        // request sent below.
        m_La_UserMailExplain.gameObject.SetActive(false);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });

        // 사용자간 메일 보내기 상태창 갱신        
        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_LIMIT_GET_REQ();
    }

    void OnClick_SendUserMail ( UITextButton obj )
    {
        TsLog.Log ( "OnClick_Send_WriteMail" );

        // The compose panel closes only when the manager returns true. Otherwise the typed
        // addressee and text stay for another try.
        bool successSend = NrTSingleton<MailBoxManager>.Instance.SEND_GS_NEW_MAILBOX_SEND_REQ(m_TF_Addressee.value, m_TA_MailMsg.value);

        if ( successSend )
        {
            Open_Layer ( 4, false );
        }
    }

    void OnClick_ViewMailClose(UITextButton obj)
    {
        TsLog.Log("OnClick_ViewMailClose");

        // Layer 2 is opened first, so Open_Layer(5, false) ends by showing the buttons and
        // rebuilding the list. Both calls hide layer 3.
        Open_Layer(2, true);
        Open_Layer(5, false);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
    }

    // 우편 수령하기로 나왔던 메시지 창의 닫기 처리
    public void OnClick_Layer6_Close(UITextButton obj)
    {
        TsLog.Log("OnClick_Layer6_Close");

        Open_Layer(2, true);
        Open_Layer(6, false);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
    }

    public void OnClick_GuildJoin(UITextButton obj)
    {
        // 길드 가입 처리
        TsLog.LogError("OnClick_GuildJoin");

        // The button's data must be a boxed long, as Show_RecvGuildInviteMail stores it; unboxing
        // any other type throws InvalidCastException.
        long GuildID = (long)obj.data;

        // A player already in a guild gets a notice and the window stays open. Otherwise the apply
        // request is sent and the whole mailbox closes.
        if ( NrTSingleton<NewGuildManager>.Instance.IsExistGuild() )
        {
            string textNotifyMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2465");

            DLG_Notify_Message_mobile.SetNotifyMsg(textNotifyMessage);

            return;
        }

        NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_MEMBER_APPLY_REQ(GuildID, 1);

        Close();
    }

    void OnClick_Category_Notice(UITextButton obj)
    {
        TsLog.Log("Notice");

        // Each category handler only forwards its category to Set_Category, which resets the page
        // and requests the data.
        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Notice);
    }

    void OnClick_Category_Collection(UITextButton obj)
    {
        TsLog.Log("Collection");

        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Collection);
    }

    void OnClick_Category_Battle(UITextButton obj)
    {
        TsLog.Log("Battle");

        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Battle);
    }

    void OnClick_Category_Guild(UITextButton obj)
    {
        TsLog.Log("Guild");

        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Guild);
    }

    void OnClick_Category_User(UITextButton obj)
    {
        TsLog.Log("User");

        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.User);
    }

    void OnClick_Category_Store(UITextButton obj)
    {
        TsLog.Log("Event");

        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.Store);
    }

    void OnClick_Category_System(UITextButton obj)
    {
        TsLog.Log("System");

        // Selects War, which switches list filling and the header actions over to war history.
        Set_Category(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War);
    }

    void OnClick_PrevPage(UITextButton obj)
    {
        // 이전 페이지 / 메일함 상태일 경우에만
        if ( m_eLayerType != E_LAYER_TYPE.E_LAYER_RECEIVE )
        {
            return;
        }

        // Page 1 has no predecessor, so the click is ignored there.
        if ( m_CurPage <= 1 )
        {
            return;
        }

        // 전투 기록실
        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            // 현재 페이지 감소 처리
            m_CurPage -= 1;

            // 페이지 갱신
            Update_WarHistoryList();
        }
        else
        {
            // The pre-decrement lowers m_CurPage before the call, so the request carries the new
            // page number, direction false, and the current page's first and last mail IDs. The
            // list itself changes only when Update_MailBoxList runs afterwards.
            NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_LIST_GET_REQ(--m_CurPage, false, m_eCategoryType, m_i64FirstMailID, m_i64LastMailID);
        }
    }

    void OnClick_NextPage(UITextButton obj)
    {
        // 다음 페이지 / 메일함 상태일경우에만
        if ( m_eLayerType != E_LAYER_TYPE.E_LAYER_RECEIVE )
        {
            return;
        }

        // Stops at m_LastPage, which was worked out when page 1 was drawn.
        if ( m_CurPage >= m_LastPage )
        {
            return;
        }

        // 전투 기록실
        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            // 현재 페이지 증가 처리
            m_CurPage += 1;

            // 페이지 갱신
            Update_WarHistoryList();
        }
        else
        {
            // Same as the previous-page request, but the page is raised first and the direction is
            // true.
            NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_LIST_GET_REQ(++m_CurPage, true, m_eCategoryType, m_i64FirstMailID, m_i64LastMailID);
        }
    }

    // 메일 상세보기 / 메일 수령
    void OnClick_MailInfo_Detail(UITextButton obj)
    {
        // The view button's data is the row's MAILBOX_INFO, set in SetMailField. Only its ID is
        // sent, and no panel is opened here.
        MAILBOX_INFO mailboxinfo = (MAILBOX_INFO)obj.data;

        // 체크처리
        if ( mailboxinfo == null )
        {
            return;
        }

        // 서버에 요청
        NrTSingleton<MailBoxManager>.Instance.SEND_GS_NEW_MAILBOX_GET_REQ(mailboxinfo.i64MailID);
    }

    private void OnClick_Recieve ( UITextButton obj )
    {
        MAILBOX_INFO mailboxinfo = (MAILBOX_INFO)obj.data;

        // 체크 처리
        if ( mailboxinfo == null )
        {
            return;
        }

        // Type 602 asks for confirmation, with the mail as the box's data; 603 calls the same
        // callback at once; other types send the receive request directly. All three paths end in
        // the same manager request.
        switch (mailboxinfo.i32MailType)
        {
            case 602:
                {
                    string strTitle = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");        // 주의
                    string strBody = NrTSingleton<TableText>.Instance.GetTextByMessageBox("80");        // 유료재화 획득할 수 없음. 수령하시겠습니까?
                    MsgBoxUI.Create(new System.Action<MsgBoxUI, object>(ReceieveCashItem), obj.data, strTitle, strBody, eMsgType.MB_OK_CANCEL);
                    break;
                }
            case 603:
                {
                    ReceieveCashItem ( null, obj.data );
                    break;
                }
            default:
                {
                    NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ(mailboxinfo, true);
                    break;
                }
        }

        // 우편 수령하기 타입 받아서 처리하는 분기로 처리하기/
        int mailCategoryType = NrTSingleton<MailBoxManager>.Instance.Get_MailCategory(mailboxinfo.i32MailType);

        // Layer 6 is closed right after the request or prompt for mails the manager maps to
        // category 1, 5 or 6 and for the mail types listed below, without waiting for a reply.
        // Other mails keep the detail panel open.
        if ( mailCategoryType == 1 || mailCategoryType == 6 || mailCategoryType == 5 )
        {
            Open_Layer(6, false);
        }

        //405 : 경매 입찰 성공
        //406 : 경매 입찰 실패
        //408 : 경매 낙찰 성공
        //313 : 추가모집의뢰 메일(소모값)
        //314 : 추가모집의뢰 메일(초기값)
        //419: 요정전 보상의 경우 클리어 창을 하지 않기로 합니다.
        if ( mailboxinfo.i32MailType == 405 || mailboxinfo.i32MailType == 406 || mailboxinfo.i32MailType == 408 || mailboxinfo.i32MailType == 313 || mailboxinfo.i32MailType == 314 || mailboxinfo.i32MailType == 419 )
        {
            Open_Layer(6, false);
        }
    }

    private void ReceieveCashItem ( MsgBoxUI msgbox, object obj )
    {
        // Uses as, so a null or non-mail object from the message box ends quietly instead of
        // throwing.
        MAILBOX_INFO mailboxinfo = obj as MAILBOX_INFO;
        if ( mailboxinfo == null )
        {
            return;
        }

        NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ(mailboxinfo, true);
    }

    // 메일 삭제    
    void OnClick_Delete(UITextButton obj)
    {
        MAILBOX_INFO mailboxinfo = (MAILBOX_INFO)obj.data;

        // 체크 처리
        if ( mailboxinfo == null )
        {
            return;
        }

        // When Check_Remove_MailData returns false, the user confirms first and layer 6 stays
        // open. When it returns true, the delete is sent at once and layer 6 closes, which also
        // rebuilds the list from the cached page.
        if ( NrTSingleton<MailBoxManager>.Instance.Check_Remove_MailData(mailboxinfo) == false )
        {
            MsgBoxUI.Create(new System.Action<MsgBoxUI, object>(Send_Delete_MailBox), mailboxinfo, "All Delete Mail", "Really Delete?", eMsgType.MB_OK_CANCEL);

            return;
        }

        Send_Delete_MailBox(null, mailboxinfo);

        Open_Layer(6, false);
    }

    void OnClick_WarHistory_Detail ( UITextButton obj )
    {
        // The cell's data is the WAR_HISTORY_LIST that SetWarField stores, and the whole entry is
        // passed on for the detail request.
        Protocol.Plugin.Define.WAR_HISTORY_LIST warhistorylist = ( Protocol.Plugin.Define.WAR_HISTORY_LIST ) obj.data;

        // 체크 처리
        if ( warhistorylist == null )
        {
            return;
        }

        NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_INFO_REQ(warhistorylist);
    }

    void OnClick_WarHistory_Delete ( UITextButton obj )
    {
        Protocol.Plugin.Define.WAR_HISTORY_LIST warhistorylist = (Protocol.Plugin.Define.WAR_HISTORY_LIST)obj.data;

        // 체크 처리
        if ( warhistorylist == null )
        {
            return;
        }

        // Deleting needs only the entry's WarHistoryID and asks for no confirmation.
        NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_DELETE_REQ(warhistorylist.WarHistoryID);
    }


    void OnClick_EnemySendMail ( UITextButton obj )
    {
        // Opens compose over the user-mail view with the addressee filled in from
        // m_ReserveAddress. The field is then emptied, so a later compose starts blank unless
        // another mail sets it again.
        Open_Layer(5, false);
        Open_Layer(4, true);

        m_TF_Addressee.value = m_ReserveAddress;
        m_ReserveAddress = string.Empty;

        m_TA_MailMsg.value = string.Empty;

        // 메일 보내기 상태창 안보이게해줌
        m_La_UserMailExplain.gameObject.SetActive(false);

        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });

        // 사용자간 메일 보내기 상태창 갱신        
        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_LIMIT_GET_REQ();
    }

    public void Update()
    {
        // Runs every frame. The label is rebuilt only when the length changes; typing a fifth
        // character moves it from 4 to 5 once.
        if (m_nBeforeLength != m_TA_MailMsg.value.Length)
        {
            m_nBeforeLength = m_TA_MailMsg.value.Length;

            SetUserMail_LengthText(m_nBeforeLength);
        }
    }

    // 보낼 수 있는 메시지 길이 텍스트 셋팅
    private void SetUserMail_LengthText ( int a_nLength )
    {
        string strText = string.Empty;

        string strTextKey2 = NrTSingleton<TableText>.Instance.GetTextByInterface("2366");        // 현재 Now(Now) / 최대 Max(Max)

        // The value 128 appears only in the counter text; this class does not shorten the input to
        // it.
        int MaxSize = 128;

        // Fills the "Now" and "Max" slots of the template into strText. For 12 characters the
        // label is built from 12 and 128.
        NrTSingleton<CTextParser>.Instance.ReplaceParam ( ref strText, strTextKey2, "Now", a_nLength, "Max", MaxSize );

        m_La_TextLength.text = strText;
    }


    //=====================================================================================
    // 그 외 Func
    //=====================================================================================
    private void Open_Layer ( int a_nLayerNum, bool a_bIsOpen )
    {
        // Panels 4, 5 and 6 take the list's place: opening one first closes layer 2, and closing
        // one first reopens it. The nested call passes layer 2, which matches no case, so the
        // recursion goes only one level deep.
        switch ( a_nLayerNum )
        {
            case 4: case 5: case 6:
                {
                    if ( a_bIsOpen == true )
                    {
                        Open_Layer ( 2, false );
                    }
                    else
                    {
                        Open_Layer(2, true);
                    }
                }
                break;
        }

        // Opening hides the empty-list text, clears the list and hides the header buttons. Closing
        // shows the buttons and rebuilds the list from the manager's cached page. The nested call
        // for layer 2 runs first, so the outer call's state is what remains; opening 4 rebuilds
        // the list inside and then clears it outside.
        if ( a_bIsOpen == true )            // layer Open
        {
            m_La_ListEmpty.gameObject.SetActive(false);

            SetShowLayer(a_nLayerNum, a_bIsOpen);
            Clear_Page ();
            Show_MailBtn ( false );
        }
        else
        {
            SetShowLayer(a_nLayerNum, a_bIsOpen);
            Show_MailBtn ( true );
            Refresh_Page ();
        }

        // Layer 3 is hidden on every call. Callers that need it, such as Show_RecvUserMail, must
        // show it after Open_Layer returns.
        SetShowLayer(3, false);
    }

    void Show_MailBtn(bool a_bIsShow)
    {
        Show_MailBtn(a_bIsShow, a_bIsShow, a_bIsShow);
    }

    /// <summary>
    /// The third flag drives the read-all button; the write button's visibility is not changed
    /// here.
    /// </summary>
    void Show_MailBtn(bool a_bIsAllReceive, bool a_bIsAllDelete, bool a_bIsMailWrite)
    {
        m_BT_All_Receive.gameObject.SetActive(a_bIsAllReceive);
        m_BT_All_Delete.gameObject.SetActive(a_bIsAllDelete);
        m_BT_All_Read.gameObject.SetActive(a_bIsMailWrite);
    }

    /// <summary>
    /// Re-requests the current page after a mail leaves it, choosing a start key so the page is
    /// refilled from the stored last ID of an earlier page. Page 1 always restarts from IDs 0 and
    /// 0.
    /// </summary>
    public void AppendingGet_RefreshPage()
    {
        // 이전페이지 처리
        if ( m_CurPage == 1 )
        {
            m_i64FirstMailID = 0;
            m_i64LastMailID = 0;
        }
        else if ( NrTSingleton<MailBoxManager>.Instance.Get_MailBoxList_Count() == 1 )
        {
            // The current page held only the mail being removed, so the view steps back one page.
            // It reloads from the last ID of the page before that one. For example, on page 3 it
            // uses the key stored for page 1 and then shows page 2. On page 2 it reloads page 1
            // from the start.
            int nPrevPage = m_CurPage - 2;

            // nPrevPage is clamped to 1 only as a dictionary key. The ternary below sends 0
            // whenever m_CurPage - 2 is not positive.
            if ( 0 >= nPrevPage )
            {
                nPrevPage = 1;
            }

            m_i64FirstMailID = 0;
            m_i64LastMailID = ( m_CurPage - 2 <= 0 ) ? 0 : m_dic_PrePage[nPrevPage];

            m_CurPage -= 1;
        }
        else
        {
            m_i64FirstMailID = 0;
            // Any other page reloads itself from the last ID recorded for the page before it; page
            // 4 uses m_dic_PrePage[3]. That entry must already exist, which holds once page 3 has
            // been drawn.
            m_i64LastMailID = m_dic_PrePage[m_CurPage - 1];
        }
        // The total drops by one for the removed mail, but m_LastPage is recomputed only if the
        // reply is drawn as page 1.
        m_i32TotalMailCnt -= 1;

        // Always sent with direction true, like a next-page request from the chosen key.
        NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_LIST_GET_REQ(m_CurPage, true, m_eCategoryType, m_i64FirstMailID, m_i64LastMailID);

    }
    public void Clear_Page()
    {
        m_NLB_Mail.Clear();
    }

    public void Refresh_Page()
    {
        // 전투 기록실
        if ( m_eCategoryType == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            // War history is re-sliced from WarHistoryManager's cached list instead of the mail
            // list.
            Update_WarHistoryList();

            return;
        }

        // Rebuilds the cells from the manager's current page without touching the page IDs, the
        // page label or m_LastPage. Update_MailBoxList is the version that also updates those.
        List<MAILBOX_INFO> mailboxinfo = NrTSingleton<MailBoxManager>.Instance.Get_MailBoxList();

        // An empty list turns on the empty-text label; any rows turn it off.
        m_La_ListEmpty.gameObject.SetActive(mailboxinfo.Count > 0 ? false : true);
        // 리스트 Clear
        m_NLB_Mail.Clear();

        for ( int i = 0; i < mailboxinfo.Count; ++i )
        {
            MAILBOX_INFO tmpMailInfo = mailboxinfo[i];

            MailCellInfo cellInfo = new MailCellInfo();
            cellInfo.mailInfo = tmpMailInfo;

            m_NLB_Mail.AddItem(cellInfo);
        }

        // LoopScrollView Item 재배치
        m_NLB_Mail.Repostiion();
    }

    void SetMailField ( LoopBaseItem _cell, MailCellInfo _info )
    {
        MAILBOX_INFO mailboxinfo = _info.mailInfo;

        // Title, icon and date come from the manager and the shared date helper. The icon key
        // combines the mail type and the subtype.
        string strMailTitle = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(mailboxinfo);
        string iconkey = NrTSingleton<MailBoxManager>.Instance.Get_MailIconKey((Protocol.Plugin.Define.eMAIL_TYPE)mailboxinfo.i32MailType, mailboxinfo.i32MailSubType);
        string date = Plugin_Common.GetDueDatetoString_All(mailboxinfo.i64DateVary_Send);
        bool IsExist = NrTSingleton<MailBoxManager>.Instance.IsExistItemInfo(mailboxinfo);

        // The flags arrive as bytes, and only the value 1 counts as true.
        bool isRead = mailboxinfo.byIsRead == 1 ? true : false;
        bool isReceived = mailboxinfo.byIsReceivedItem == 1 ? true : false;

        _cell.dataContext.Get<UILabel>("La_Mail_Title").text = strMailTitle;
        _cell.dataContext.Get<UISprite>("DT_Mail_Icon").spriteName = iconkey;
        _cell.dataContext.Get<UILabel>("La_MailTime").text = date;

        // 받기, 보기버튼
        UITextButton bt_MailInfo_Detail = _cell.dataContext.Get<UITextButton>("BT_ViewMail");
        bt_MailInfo_Detail.data = mailboxinfo;
        // Click is assigned rather than added, so a cell rebound to another row keeps only this
        // row's handler and data.
        bt_MailInfo_Detail.Click = OnClick_MailInfo_Detail;

        // The new-mark sprite shows only for unread mail.
        _cell.dataContext.Get<UISprite>("DrawTexture_New").gameObject.SetActive(!isRead);

        // Three outcomes. Items not yet received show BT_Receive with text key 515 as a receive
        // button. Received items, or mail without items, show BT_Receive1 with text key 706 as a
        // delete button. Exactly one of the two buttons is active.
        if ( IsExist == true )
        {
            if ( isReceived == true )
            {
                string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("706");

                _cell.dataContext.Get<UITextButton>("BT_Receive").gameObject.SetActive(false);
                _cell.dataContext.Get<UITextButton>("BT_Receive1").gameObject.SetActive(true);
                UITextButton bt_MailInfo_Remove = _cell.dataContext.Get<UITextButton>("BT_Receive1");
                bt_MailInfo_Remove.text = strText;
                bt_MailInfo_Remove.data = mailboxinfo;
                bt_MailInfo_Remove.Click = OnClick_Delete;
            }
            else
            {
                string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("515");

                _cell.dataContext.Get<UITextButton>("BT_Receive").gameObject.SetActive(true);
                UITextButton bt_MailInfo_View = _cell.dataContext.Get<UITextButton>("BT_Receive");
                bt_MailInfo_View.text = strText;
                bt_MailInfo_View.data = mailboxinfo;
                bt_MailInfo_View.Click = OnClick_Recieve;
                _cell.dataContext.Get<UITextButton>("BT_Receive1").gameObject.SetActive(false);
            }
        }
        else
        {
            string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("706");

            _cell.dataContext.Get<UITextButton>("BT_Receive").gameObject.SetActive(false);
            _cell.dataContext.Get<UITextButton>("BT_Receive1").gameObject.SetActive(true);
            UITextButton bt_MailInfo_Remove = _cell.dataContext.Get<UITextButton>("BT_Receive1");
            bt_MailInfo_Remove.text = strText;
            bt_MailInfo_Remove.data = mailboxinfo;
            bt_MailInfo_Remove.Click = OnClick_Delete;
        }        
    }

    void Set_PrevPage(int i32CurPage, long LastMailID)
    {
        // Inserts or overwrites, so drawing a page again replaces the last ID stored for it.
        if (!m_dic_PrePage.ContainsKey(i32CurPage))
        {
            m_dic_PrePage.Add(i32CurPage, LastMailID);
        }
        else
        {
            m_dic_PrePage[i32CurPage] = LastMailID;
        }
    }

    //=====================================================================================        
    public void Set_Category ( Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE a_eState )
	{
        // NONE only switches to layer 1; the page, the category and the list stay as they were.
        if (a_eState == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.NONE)
        {
            Set_LayerType ( E_LAYER_TYPE.E_LAYER_NONE );
            return;
        }

        // 현재 페이지 초기화
        m_CurPage = 1;

        // 현재 카테고리 저장
        m_eCategoryType = a_eState;

        // Every real category resets to page 1, stores the category and shows the list layer
        // before asking for data. The list is filled when the reply is drawn.
        Set_LayerType ( E_LAYER_TYPE.E_LAYER_RECEIVE );
        
        Show_MailBtn(true);

        if ( a_eState == Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE.War )
        {
            // 전투 기록실 전체 받기 막음
            m_BT_All_Receive.enabled = false;

            // War asks for the full history list, and Update_WarHistoryList pages it locally.
            NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_LIST_REQ();
        }
        else
        {
            m_BT_All_Receive.enabled = true;

            // Mail asks for page 1, direction false, with both IDs 0.
            NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_LIST_GET_REQ(1, false, m_eCategoryType, 0, 0);
        }
    }

    void Set_ShowAllBtn(Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE a_eState)
    {
        // Shows all three header buttons whatever category is passed.
        Show_MailBtn(true);
    }

    public void Send_Delete_MailBox(MsgBoxUI a_cthis, object a_oObject)
    {
        // Also the OK callback of the delete confirmation, hence the MsgBoxUI parameter. A
        // non-mail object is ignored.
        MAILBOX_INFO mailboxinfo = a_oObject as MAILBOX_INFO;
        if ( mailboxinfo == null )
        {
            return;
        }

        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_DELETE_REQ(mailboxinfo);
    }

    public void Update_MailBoxList(int TotalMailCnt)
    {
        // Draws a mail page from the manager's list and the server's total, and records the page's
        // first and last IDs for later requests.
        m_NLB_Mail.Clear();
        // 리스트에 메일 정보 추가
        m_i32TotalMailCnt = TotalMailCnt;

        List<MAILBOX_INFO> mailboxinfo = NrTSingleton<MailBoxManager>.Instance.Get_MailBoxList();

        m_La_ListEmpty.gameObject.SetActive(mailboxinfo.Count > 0 ? false : true);

        for ( int i = 0; i < mailboxinfo.Count; ++i )
        {
            MAILBOX_INFO tmpMailInfo = mailboxinfo[i];

            MailCellInfo cellInfo = new MailCellInfo();
            cellInfo.mailInfo = tmpMailInfo;

            // Items go straight into the loop manager's data list; Repostiion lays them out
            // afterwards.
            m_NLB_Mail.loopManager.itemDatas.Add(cellInfo);

            // The first row sets m_i64FirstMailID and the final row sets m_i64LastMailID. On a
            // page of five, rows 0 and 4 supply the two keys.
            if ( i == 0 )
            {
                m_i64FirstMailID = tmpMailInfo.i64MailID;
            }
            else if ( mailboxinfo.Count - 1 == i )
            {
                m_i64LastMailID = tmpMailInfo.i64MailID;
            }
        }

        // LoopScrollView Item 재배치
        m_NLB_Mail.Repostiion();
               
        if ( m_CurPage == 1 )
        {
            // Ceiling division by the page size. 12 mails give (11 / 5) + 1 = 3 pages and 5 mails
            // give 1; 0 mails give (-1 / 5) + 1 = 1 because integer division truncates toward
            // zero.
            m_LastPage = (m_i32TotalMailCnt - 1) / MAIL_MAX_SIZE + 1;
        }

        // The label reads current over last, for example 2/3.
        string PageInfo = string.Format("{0}/{1}", m_CurPage, m_LastPage);

        m_LB_PageInfo.text = PageInfo;

        // Stores this page's last ID so AppendingGet_RefreshPage can reload the next page from it.
        Set_PrevPage(m_CurPage, m_i64LastMailID);
    }

    public void Show_RecvUserMail(string a_strSenderName, string a_strMailMsg)
    {
        // Open_Layer hides layer 3, so it is shown again right after. This view and the scout view
        // set a reply address.
        Open_Layer(5, true);
        SetShowLayer(3, true);

        string strSenderName = a_strSenderName;

        // A name whose first piece before '_' equals the marker string carries a text key in its
        // second piece, and that key is looked up. Any other name is shown unchanged; a name
        // without '_' splits into one piece and stays as it is.
        string[] strSenderName_split = strSenderName.Split('_');

        if ( strSenderName_split[0] != "!@INT@!" )
        {
            // 문자열
            a_strSenderName = a_strSenderName;
        }
        else
        {
            // text key값
            a_strSenderName = NrTSingleton<TableText>.Instance.GetTextByInterface(strSenderName_split[1]);
        }        

        // Saved so the reply button can fill in the addressee.
        m_ReserveAddress = a_strSenderName;
        m_UIInfo_Layer5.La_SendUser.text = a_strSenderName;
        m_UIInfo_Layer5.La_ViewText.text = a_strMailMsg;

        // Player mail never offers the guild join button.
        m_UIInfo_Layer5.BT_GuildJoin.gameObject.SetActive(false);
    }

    public void Show_RecvGuildInviteMail(string a_strSenderName, string a_strMailMsg, long a_nGuildID)
    {
        // Reuses layer 5 but does not show layer 3 or set a reply address.
        Open_Layer(5, true);

        m_UIInfo_Layer5.La_SendUser.text = a_strSenderName;
        m_UIInfo_Layer5.La_ViewText.text = a_strMailMsg;

        // The join button is offered only for a positive guild ID and only to a player without a
        // guild. The ID is stored as a long for OnClick_GuildJoin.
        if ( a_nGuildID > 0 )
        {
            if ( NrTSingleton<NewGuildManager>.Instance.IsExistGuild() )
            {
                m_UIInfo_Layer5.BT_GuildJoin.gameObject.SetActive(false);
            }
            else
            {
                m_UIInfo_Layer5.BT_GuildJoin.gameObject.SetActive(true);
                m_UIInfo_Layer5.BT_GuildJoin.data = a_nGuildID;
            }
        }
    }

    public void Show_ItemRecvMail(PROTOCOL.GAME.GS_NEW_MAILBOX_GET_ACK ACK, PROTOCOL.GAME.MAILBOX_INFO a_MailboxInfo)
    {
        // Fills the item-mail panel from the detail reply: the received state, the dates, up to
        // five item slots, then a title and body chosen by mail type.
        Open_Layer(6, true);

        // Received mail offers delete and unreceived mail offers receive. Both buttons carry the
        // mail as their data.
        bool isReceived = ACK.byIsReceivedItem == 1 ? true : false;

        m_UIInfo_Layer6.BT_Delete.gameObject.SetActive(isReceived);
        m_UIInfo_Layer6.BT_Delete.data = a_MailboxInfo;
        m_UIInfo_Layer6.BT_Delete.Click = OnClick_Delete;

        string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("515");

        m_UIInfo_Layer6.BT_Receive.gameObject.SetActive(!isReceived);
        m_UIInfo_Layer6.BT_Receive.data = a_MailboxInfo;
        m_UIInfo_Layer6.BT_Receive.Click = OnClick_Recieve;
        m_UIInfo_Layer6.BT_Receive.text = strText;
        m_UIInfo_Layer6.BT_Receive.Init_BgSprite("Win_B_Purchase03");

        m_UIInfo_Layer6.SetReceiveTime(ACK.i64ReceiveTime);
        m_UIInfo_Layer6.SetExpiryTime(ACK.i64ExpiryTime);

        long Info_Num = 0;

        // The loop runs over the five panel slots and reads ACK.ItemInfo at the same index, so the
        // reply must carry at least five entries.
        for ( int i = 0; i < m_UIInfo_Layer6.MailItemInfo.Length; ++i )
        {
            // A slot is shown only when the item ID, unique and count are all positive. Received
            // items are drawn in gray.
            if ( ACK.ItemInfo[i].i64ItemID > 0 && ACK.ItemInfo[i].i64ItemUnique > 0 && ACK.ItemInfo[i].i32ItemNum > 0 )
            {
                Info_Num = ACK.ItemInfo[i].i64ItemID;

                m_UIInfo_Layer6.ShowItemInfo(i, true);
                m_UIInfo_Layer6.SetItemInfo(i, ACK.ItemInfo[i]);
                // 비활성화된 SlotBG 출력하기
                m_UIInfo_Layer6.ShowGrayItem(i, isReceived);
            }
            else
            {
                m_UIInfo_Layer6.ShowItemInfo(i, false);
            }
        }

        // Info_Num holds the item ID of the last shown slot. If no slot qualified it stays 0, and
        // the panel offers only delete, whatever the received flag said.
        if ( Info_Num <= 0 )
        {
            // 아이템이 없으면 수령하기버튼 안보이게해줌
            m_UIInfo_Layer6.BT_Receive.gameObject.SetActive(false);
            m_UIInfo_Layer6.BT_Delete.gameObject.SetActive(true);
        }

        int mailType = a_MailboxInfo.i32MailType;

        // Types 602 and 603 build the title from a space-separated message and the body from the
        // item slots.
        if ( mailType == 602 || mailType == 603 )
        {
            string strInput = TKString.NEWString(ACK.szMSG);

            string[] textKeys = strInput.Split(' ');

            // The message reads "key count max". With max "1" the title is the key's text alone.
            // Otherwise it is formatted: "K 2 3" gives K's text with count 2 and maxcount 3. Any
            // other token count leaves the title unchanged.
            if ( textKeys.Length == 3 )
            {
                string strTitle = string.Empty;

                if ( textKeys[2].Equals("1") == true )
                {
                    // 단독 지급
                    strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface(textKeys[0]);
                }
                else
                {
                    // 복수 지급
                    string strTextKey = NrTSingleton<TableText>.Instance.GetTextByInterface("1537");        // productname count/maxcount

                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTitle
                        , strTextKey
                        , "productname", NrTSingleton<TableText>.Instance.GetTextByInterface(textKeys[0])
                        , "count", textKeys[1]
                        , "maxcount", textKeys[2]);
                }

                m_UIInfo_Layer6.La_Title.text = strTitle;
            }

            string[] strOutput = new string[5];
            for ( int i = 0; i < 5; ++i )
            {
                strOutput[i] = string.Empty;
            }

            // nOutputCnt packs the lines without gaps. Items in slots 0 and 3 fill strOutput[0]
            // and strOutput[1], leaving reward3 to reward5 empty.
            int nOutputCnt = 0;

            for ( int i = 0; i < 5; ++i )
            {
                // Unlike the slot loop above, this loop checks only the item ID, and it names the
                // item from its unique.
                if ( 0 < ACK.ItemInfo[i].i64ItemID )
                {
                    string strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1539");        // itemname num

                    NrTSingleton<CTextParser>.Instance.ReplaceParam ( ref strOutput[nOutputCnt++]
                        , strFormat
                        , "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(ACK.ItemInfo[i].i64ItemUnique)
                        , "num", ACK.ItemInfo[i].i32ItemNum );
                } 
            }
            
            string strContent = string.Empty;

            string strContentKey = NrTSingleton<TableText>.Instance.GetTextByInterface("1538");        // reward1, reward2, reward3, reward4, reward5
                    
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strContent
                        , strContentKey
                        ,"reward1", strOutput[0]
                        ,"reward2", strOutput[1]
                        ,"reward3", strOutput[2]
                        ,"reward4", strOutput[3]
                        ,"reward5", strOutput[4]);

            m_UIInfo_Layer6.La_Text.text = strContent;

            // Items with a positive level show the level label instead of the count label. Empty
            // slots hide both labels.
            for ( int i = 0; i < 5; ++i )
            {
                if(0 < ACK.ItemInfo[i].i64ItemID)
                {
                    if(0 < ACK.ItemInfo[i].i32ItemLv)
                    {
                        string outString = string.Empty;
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref outString
                            , NrTSingleton<TableText>.Instance.GetTextByInterface("155")        // GLV
                            , "GLV", ACK.ItemInfo[i].i32ItemLv );

                        m_UIInfo_Layer6.MailItemInfo[i].La_itemlevel.text = outString;
                        m_UIInfo_Layer6.MailItemInfo[i].La_itemlevel.gameObject.SetActive(true);
                        m_UIInfo_Layer6.MailItemInfo[i].La_ItemNum.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_UIInfo_Layer6.MailItemInfo[i].La_itemlevel.gameObject.SetActive(false);
                        m_UIInfo_Layer6.MailItemInfo[i].La_ItemNum.gameObject.SetActive(true);
                    }
                }
                else
                {
                    m_UIInfo_Layer6.MailItemInfo[i].La_itemlevel.gameObject.SetActive(false);
                    m_UIInfo_Layer6.MailItemInfo[i].La_ItemNum.gameObject.SetActive(false);
                }
            }

        }
        else if (
            mailType == 104 ||
            mailType == 202 ||
            mailType == 307 ||
            mailType == 404 ||
            mailType == 502 ||
            mailType == 601 ||
            mailType == 701
			)
        {
            // 우편함의 title => title에 등록되어있는 텍스트
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            // The body template comes from the mail-detail table entry for the subtype. Without an
            // entry the template is empty, and the placeholder filling below finds nothing to
            // replace.
            NrDataMailDetail data = NrTSingleton<NrTableMailDetail>.Instance.GetData( a_MailboxInfo.i32MailSubType );

            string strOutputMessage = string.Empty;

            if ( data != null )
                strOutputMessage = NrTSingleton<TableText>.Instance.GetText( data.msgLangType, data.msgLangIdx );

            string strMsgID  = TKString.NEWString (ACK.szMSG );             // String parser별 토큰 메시지는 ,(쉼표)로 구분됨

            string[] strSplitMsgID = strMsgID.Split(',');

            // For table function 8 with at least three tokens, a third token that parses to 0 or
            // less switches to the next text index: msgLangIdx "120" with token "0" uses "121". A
            // non-numeric token keeps the original text.
            if ( data != null && data.func == 8 && strSplitMsgID.Length > 2)
            {
                int subMsg = 0;

                if ( int.TryParse(strSplitMsgID[2], out subMsg) && subMsg <= 0 )
                {
                    if ( int.TryParse( data.msgLangIdx, out subMsg ) == true )
                    {
                        subMsg++;

                        strOutputMessage = NrTSingleton<TableText>.Instance.GetText( data.msgLangType, subMsg.ToString() );
                    }
                }
            }

            // An empty message skips all placeholder filling.
            if ( strMsgID != string.Empty )
            {
                // 파서처리
                string strToken = string.Empty;

                // Token i fills placeholders numbered i + 1, trying @param, @itemname, @username,
                // @genname and @enthronename in that order. Only the first kind found is replaced,
                // with all its occurrences at once. For "5,7" and a template with @param1@ and
                // @itemname2@, token 5 fills @param1@ and token 7 is read as an item ID.
                for ( int i = 0; i < strSplitMsgID.Length; ++i )
                {
                    strToken = string.Format("@param{0}@", (i + 1));

                    // paramN.
                    if ( strOutputMessage.Contains(strToken) == true )
                    {
                        strOutputMessage = strOutputMessage.Replace(strToken, strSplitMsgID[i]);
                    }
                    else
                    {
                        // itemnameN.
                        strToken = string.Format("@itemname{0}@", (i + 1));

                        if ( strOutputMessage.Contains(strToken) == true )
                        {
                            long lItemKind = 0;

                            string strItemName = string.Empty;

                            // A token that is not a number leaves an empty item name in place of
                            // the placeholder.
                            if ( long.TryParse(strSplitMsgID[i], out lItemKind) == true )
                            {
                                strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(lItemKind);
                            }

                            strOutputMessage = strOutputMessage.Replace(strToken, strItemName);
                        }
                        else
                        {
                            // usernameN.
                            strToken = string.Format("@username{0}@", (i + 1));

                            if ( strOutputMessage.Contains(strToken) == true )
                            {
                                // @usernameN@ takes the player's own character name, not the
                                // token.
                                strOutputMessage = strOutputMessage.Replace(strToken, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
                            }
                            else
                            {
                                // genusername
                                strToken = string.Format("@genname{0}@", (i + 1));

                                if(strOutputMessage.Contains(strToken) == true)
                                {
                                    long lGeneral = 0;

                                    string strGeneralName = string.Empty;

                                    if(long.TryParse(strSplitMsgID[i], out lGeneral) == true)
                                    {
                                        strGeneralName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(lGeneral);
                                    }

                                    strOutputMessage = strOutputMessage.Replace(strToken, strGeneralName);
                                }
                                else
                                {
                                    // enthronename
                                    strToken = string.Format("@enthronename{0}@", (i + 1));

                                    if ( strOutputMessage.Contains(strToken) == true )
                                    {
                                        string strEnthroneName = string.Empty;
                                        int nEnthroneID = 0;

                                        // Enthrone tokens are castle IDs looked up in the castle
                                        // table. An unknown ID or a non-numeric token yields an
                                        // empty name.
                                        if(int.TryParse(strSplitMsgID[i], out nEnthroneID) == true)
                                        {
                                            NrDataEnthroneCastleInfo enthroneInfo = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData( nEnthroneID );

                                            if(enthroneInfo != null)
                                                strEnthroneName = NrTSingleton<TableText>.Instance.GetText( enthroneInfo.langType, enthroneInfo.langIdx );
                                        }

                                        strOutputMessage = strOutputMessage.Replace(strToken, strEnthroneName);
                                    }
                                }
                            }
                        }
                    }
                }

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strOutputMessage, strOutputMessage);
            }

            if ( data != null && data.func == 7 )       // 인팩이 두개일경우가 있기 때문에 일단 따로 테이블 조회하여 처리하도록 함
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam (ref strOutputMessage
                    , strOutputMessage, "username", NrTSingleton<NrCharacterManager>.Instance.Get_Name());
            }

            m_UIInfo_Layer6.La_Text.text = strOutputMessage;
        }
        else if ( mailType == 102 )
        {
            // Types 102, 105, 108 and 111 show the manager's title with one fixed body text key
            // each.
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            // 원정 보상
            m_UIInfo_Layer6.La_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1351");
        }
        else if ( mailType == 105 )
        {
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            m_UIInfo_Layer6.La_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1640");
        }
        else if ( mailType == 108 )
        {
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            m_UIInfo_Layer6.La_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1514");
        }        
        else if ( mailType == 405 )
        {
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            string strOutputMessage = string.Empty;

            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1532");

            // For 405 the message is itself a text key naming the product, and line breaks in that
            // text become spaces.
            string strSplitMsgID = TKString.NEWString(ACK.szMSG);

            string strItemName = strSplitMsgID;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strOutputMessage, strText
                        , "player", TKString.NEWString(a_MailboxInfo.szCharName_Send)   // 판매자
                        , "productname", NrTSingleton<TableText>.Instance.GetTextByInterface(strItemName).Replace("\r\n", " "));              // 상품
            
            // 아이템이름에 왜 바인딩 포인트 인덱스가 들어있는지 알수가 없어서 특히 예외처리로 지움
            while ( strOutputMessage.Contains("[") && strOutputMessage.IndexOf("[") + 11 < strOutputMessage.Length )
            {
                // Each pass deletes 11 characters starting at the first '['. The loop stops once
                // no '[' is left or 11 or fewer characters remain from it to the end, so a short
                // bracket near the end survives.
                strOutputMessage = strOutputMessage.Remove(strOutputMessage.IndexOf("["), 11);
            }

            m_UIInfo_Layer6.La_Text.text = strOutputMessage;
        }
        else if ( mailType == 109 )
        {
            string strMsgID = TKString.NEWString(ACK.szMSG);

            // Type 109 expects exactly two space-separated keys, title then body. Any other count
            // leaves both labels as they were.
            string[] strSplitMsgID = strMsgID.Split(' ');

            if ( strSplitMsgID.Length == 2 )
            {
                m_UIInfo_Layer6.La_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface(strSplitMsgID[0]);
                m_UIInfo_Layer6.La_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface(strSplitMsgID[1]);
            }
        }
        else if ( mailType == 111 )
        {
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            m_UIInfo_Layer6.La_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2919");
        }
        else if ( mailType == 406 )
        {
            string strOutputMessage = string.Empty;

            string strMsgID = TKString.NEWString(ACK.szMSG);

            // Type 406 messages whose first piece before '_' equals the marker string carry
            // ranking data. Anything else is shown raw.
            string[] strSplitMatchText = strMsgID.Split('_');

            if ( strSplitMatchText[0] != "!@INT@!" )
            {
                strOutputMessage = TKString.NEWString (ACK.szMSG);
            }
            else
            {  
                // text key 값이 날라옴
                if ( strSplitMatchText[1] == "2197" )
                {
                    // Key 2197 expects pieces 2 to 5 as name=value pairs for first, second, third
                    // and the player's rank. Only the part after '=' is used, so "x=A" gives "A".
                    string[]  strSplitFirst = strSplitMatchText[2].Split('=');
                    string[] strSplitSecond = strSplitMatchText[3].Split('=');
                    string[] strSplitThird = strSplitMatchText[4].Split('=');
                    string[] strSplitMyRank = strSplitMatchText[5].Split('=');

                    string strTextKey = NrTSingleton<TableText>.Instance.GetTextByInterface(strSplitMatchText[1]);        // "주간 마왕성 전투력 순위 결과는 {1ST}, {2ND}, {3RD} 님이 차지하였습니다.\\r\\n

                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strOutputMessage, strTextKey
                        , "1ST", strSplitFirst[1], "2ND", strSplitSecond[1], "3RD", strSplitThird[1]
                        , "MYRANK", strSplitMyRank[1]);
                }
                else
                {
                    // Any other key expects pieces 2 to 11: name, item and amount for each of the
                    // top three, then the player's rank, twelve pieces in all. Item values are
                    // passed to GetTextByItem.
                    string[] strSplitFirstName = strSplitMatchText[2].Split('=');
                    string[] strSplitFirstItem = strSplitMatchText[3].Split('=');
                    string[] strSplitFirstNum = strSplitMatchText[4].Split('=');

                    string[] strSplitSecondName = strSplitMatchText[5].Split('=');
                    string[] strSplitSecondItem = strSplitMatchText[6].Split('=');

                    string[] strSplitSecondNum = strSplitMatchText[7].Split('=');
                    string[] strSplitThirdName = strSplitMatchText[8].Split('=');
                    string[] strSplitThirdItem = strSplitMatchText[9].Split('=');

                    string[] strSplitThirdNum = strSplitMatchText[10].Split('=');
                    string[] strSplitMyRank = strSplitMatchText[11].Split('=');                    

                    // 주간 마왕성 전투력 순위 결과는 {1ST}, 아이템 {ITEMNAME1} {NUM1}, {2ND}, 아이템 {ITEMNAME2} {NUM2},  {3RD}, 아이템 {ITEMNAME3} {NUM3}, {MYRANK}입니다.
                    string strTextKey = NrTSingleton<TableText>.Instance.GetTextByInterface(strSplitMatchText[1]);

                    NrTSingleton<CTextParser>.Instance.ReplaceParam ( ref strOutputMessage, strTextKey
                        , "1ST", strSplitFirstName[1]                                                // 1등 닉네임
                        , "ITEMNAME1", NrTSingleton<TableText>.Instance.GetTextByItem(strSplitFirstItem[1])      // 1등 보상 아이템
                        , "NUM1", strSplitFirstNum[1]                                             // 1등 획득 수량
                        , "2ND", strSplitSecondName[1]                                                // 2등 닉네임
                        , "ITEMNAME2", NrTSingleton<TableText>.Instance.GetTextByItem(strSplitSecondItem[1])      // 2등 보상 아이템
                        , "NUM2", strSplitSecondNum[1]                                             // 2등 획득 수량
                        , "3RD", strSplitThirdName[1]                                                // 3등 닉네임
                        , "ITEMNAME3", NrTSingleton<TableText>.Instance.GetTextByItem(strSplitThirdItem[1])      // 3등 보상 아이템
                        , "NUM3", strSplitThirdNum[1]                                             // 3등 획득 수량
                        , "MYRANK", strSplitMyRank[1]);                                           // 순위
                }
            }

            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);
            m_UIInfo_Layer6.La_Text.text = strOutputMessage;
        }        
        else
        {
            // Unlisted types show the manager's title and the raw message.
            m_UIInfo_Layer6.La_Title.text = NrTSingleton<MailBoxManager>.Instance.Get_MailTitle(a_MailboxInfo);

            m_UIInfo_Layer6.La_Text.text = TKString.NEWString(ACK.szMSG);
        }
                
    }

    public void Show_SCOUT_TRY_HISTORY(Protocol.Plugin.Define.SCOUT_TRY_HISTORY_INFO _info)
    {
        // Layer 3 is shown after Open_Layer. The scouter's name becomes the reply address for
        // every history type, including types with no text branch below.
        Open_Layer(5, true);
        SetShowLayer(3, true);

        m_UIInfo_Layer5.BT_GuildJoin.gameObject.SetActive(false);

        m_ReserveAddress = TKString.NEWString(_info.ScouterCharName);

        // Types 3, 6, and 9 or 11 each pick a title and a template. Other types leave the layer 5
        // text labels as they were.
        if (_info.HistoryType == 3)
        {
            string ScoutTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1310");

            m_UIInfo_Layer5.La_SendUser.text = ScoutTitle;

            string outUserGuild = string.Empty;

            // The guild text is the guild name with a non-empty sub-name in brackets in front:
            // sub-name AB and name Lions give "[AB] Lions". With no guild (ID 0 or less) text key
            // 1478 is used.
            if (_info.ScouterGuildID > 0)
            {
                outUserGuild = TKString.NEWString(_info.ScouterGuildName);

                string subGuildName = TKString.NEWString(_info.ScouterGuildSubName);

                if(subGuildName != string.Empty)
                {
                    outUserGuild = string.Format("[{0}] {1}", subGuildName, outUserGuild);
                }
            }
            else
            {
                outUserGuild = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
            }

            string strViewText = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strViewText
                , NrTSingleton<TableText>.Instance.GetTextByInterface("1845"), "Username"
                , TKString.NEWString(_info.ScouterCharName), "Userguild", outUserGuild);

            m_UIInfo_Layer5.La_ViewText.text = strViewText;

        }
        else if (_info.HistoryType == 6)
        {
            string ScoutTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("2082");

            m_UIInfo_Layer5.La_SendUser.text = ScoutTitle;

            string outUserGuild = string.Empty;

            // Type 6 uses the guild name without the sub-name prefix and adds the X and Y position
            // to the text.
            if(_info.ScouterGuildID > 0)
            {
                outUserGuild = TKString.NEWString(_info.ScouterGuildName);
            }
            else
            {
                outUserGuild = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
            }

            string strViewText = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strViewText
                , NrTSingleton<TableText>.Instance.GetTextByInterface("1846"), "X"
                , _info.Pos_X, "Y", _info.Pos_Y, "Username"
                , TKString.NEWString(_info.ScouterCharName), "Userguild", outUserGuild);

            m_UIInfo_Layer5.La_ViewText.text = strViewText;
        }
        else if ( _info.HistoryType == 9 
                || _info.HistoryType == 11)
        {
            string strSendUser = string.Empty;

            // Types 9 and 11 name the castle from BuildingKind in both the title and the body.
            NrTSingleton<CTextParser>.Instance.ReplaceParam ( ref strSendUser
                , NrTSingleton<TableText>.Instance.GetTextByInterface("2661"), "Castlename"
                , NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetCastleName(_info.BuildingKind) );

            m_UIInfo_Layer5.La_SendUser.text = strSendUser;

            string strUserGuild = string.Empty;

            if ( _info.ScouterGuildID > 0 )
            {
                strUserGuild = TKString.NEWString(_info.ScouterGuildName);

                string subGuildName = TKString.NEWString(_info.ScouterGuildSubName);

                if ( subGuildName != string.Empty )
                {
                    strUserGuild = string.Format("[{0}] {1}", subGuildName, strUserGuild);
                }
            }
            else
            {
                strUserGuild = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
            }

            string strViewText = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam ( ref strViewText
                , NrTSingleton<TableText>.Instance.GetTextByInterface("2662"), "Castlename"
                , NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetCastleName(_info.BuildingKind), "Username"
                , TKString.NEWString(_info.ScouterCharName), "Userguild", strUserGuild );

            m_UIInfo_Layer5.La_ViewText.text = strViewText;
        }
    }

    public void SetMailText(string text)
    {
        // Does nothing when layer 6 or its text label has not been built yet.
        if(m_UIInfo_Layer6 != null)
        {
            if(m_UIInfo_Layer6.La_Text != null)
            {
                m_UIInfo_Layer6.La_Text.text = text;
            }
        }
    }

    //=====================================================================================
    // 사용자간 메일 보내기 관련
    //=====================================================================================
    // 건수 정보 갱신 처리    
    public void Update_MailLimitInfo_UI(int a_nSendMailCount)
    {
        // The maximum comes from the common constant table. The label fills the "nownum" and
        // "maxnum" slots, so 3 sent of 10 gives the template with 3 and 10. It is made visible
        // again after the compose buttons hid it.
        int nMaximumCount = COMMON_CONSTANT_Manager.GetInstance().GetValue ( GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_USER_MAIL_COUNT );

        TsLog.LogError("count {0}/{1}", a_nSendMailCount, nMaximumCount);

        string strMsg = string.Empty;

        string strTextKey1 = NrTSingleton<TableText>.Instance.GetTextByInterface("461");       // {nownum}/{maxnum}

        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMsg, strTextKey1, "nownum", a_nSendMailCount.ToString(), "maxnum", nMaximumCount.ToString());
            
        m_La_UserMailExplain.gameObject.SetActive(true);
        m_La_UserMailExplain.text = strMsg;
    }

    public void Update_WarHistoryList()
    {
        // 리스트 Clear
        m_NLB_Mail.Clear();

        // Paging uses WarHistoryManager's title count as the total, while the entries come from
        // its cached title list.
        m_i32TotalMailCnt = NrTSingleton<WarHistoryManager>.Instance.get_title_total_count();

        m_La_ListEmpty.gameObject.SetActive(m_i32TotalMailCnt > 0 ? false : true);

        // 전투 기록 페이지를 5로 하드코딩
        int startInclusiveIndex = (m_CurPage - 1) * 5;
        // This is the last index kept, because the loop breaks only above it. Page 2 gives start 5
        // and end 9, so entries 5 to 9 are shown.
        int endExclusiveIdnex = (m_CurPage * 5) - 1;

        List<Protocol.Plugin.Define.WAR_HISTORY_LIST> warlist = NrTSingleton<WarHistoryManager>.Instance.get_title_list();

        for ( int i = 0; i < warlist.Count; ++i )
        {
            // 최대갯수가 넘은경우
            if(i < startInclusiveIndex) { continue; }
            if ( i > endExclusiveIdnex ) { break; }
            
            Protocol.Plugin.Define.WAR_HISTORY_LIST tmpWarList = warlist[i];

            MailCellInfo cellInfo = new MailCellInfo();
            cellInfo.warinfo = tmpWarList;

            m_NLB_Mail.loopManager.itemDatas.Add(cellInfo);
        }

        // Same page formula as for mail: 6 entries give (5 / 5) + 1 = 2 pages.
        if ( m_CurPage == 1 )
        {
            m_LastPage = (m_i32TotalMailCnt - 1) / MAIL_MAX_SIZE + 1;
        }

        string PageInfo = string.Format("{0}/{1}", m_CurPage, m_LastPage);

        m_LB_PageInfo.text = PageInfo;

        // Stores m_i64LastMailID, which this method does not change, under the current page.
        Set_PrevPage(m_CurPage, m_i64LastMailID);

        // LoopScrollView Item 재배치
        m_NLB_Mail.Repostiion();
    }

    void SetWarField(LoopBaseItem _cell, MailCellInfo _info)
    {
        Protocol.Plugin.Define.WAR_HISTORY_LIST warlist = _info.warinfo;

        // War cells reuse the mail cell layout. BT_Receive is hidden, the view button loses its
        // text but still opens the detail, and BT_Receive1 deletes the entry.
        bool IsRead = warlist.IsRead == 1 ? true : false;

        string strTitle = GetWarHistoryTitle(warlist);
        _cell.dataContext.Get<UILabel>("La_Mail_Title").text = strTitle;

        string date = Plugin_Common.GetDueDatetoString_All(warlist.ServerTime);
        _cell.dataContext.Get<UILabel>("La_MailTime").text = date;

        _cell.dataContext.Get<UISprite>("DT_Mail_Icon").spriteName = GetWarHistoryIconKey(warlist);

        _cell.dataContext.Get<UISprite>("DrawTexture_New").gameObject.SetActive(!IsRead);

        string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("706");

        _cell.dataContext.Get<UITextButton>("BT_Receive").gameObject.SetActive(false);

        UITextButton bt_MailInfo_Detail = _cell.dataContext.Get<UITextButton>("BT_ViewMail");
        // 보기 버튼 처리 불필요하여 Text는 뺌.
        bt_MailInfo_Detail.text = string.Empty;
        bt_MailInfo_Detail.data = warlist;
        bt_MailInfo_Detail.Click = OnClick_WarHistory_Detail;

        UITextButton bt_MailInfo_Remove = _cell.dataContext.Get<UITextButton>("BT_Receive1");
        bt_MailInfo_Remove.text = strText;
        bt_MailInfo_Remove.data = warlist;
        bt_MailInfo_Remove.Click = OnClick_WarHistory_Delete;
    }

    string GetWarHistoryTitle(Protocol.Plugin.Define.WAR_HISTORY_LIST _info)
    {
        // Maps the history type to a text key. Types 0 and 4 depend on both IsAttack and IsWin,
        // type 7 only on IsWin, and an unknown type gives an empty title.
        int historyType =  _info.HistoryType;

        switch ( historyType )
        {
                // PVP
            case 0:        // E_WAR_HISTORY_TYPE.PVP:
                {
                    if ( _info.IsAttack == 1 )
                    {
                        if ( _info.IsWin == 1 )
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("643");        // 공격하여 승리하였습니다.
                        }
                        else
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("644");        // 공격하였으나 패배하였습니다.
                        }
                    }
                    else
                    {
                        if ( _info.IsWin == 1 )
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1258");        // 방어하여 승리하였습니다.
                        }
                        else
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1259");        // 방어하였으나 패배하였습니다.
                        }
                    }
                }

                // 영지 침공
            case 1:        // E_WAR_HISTORY_TYPE.HOME_WORLD_INVATE:
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("739");
                }

                // 배회 중인 몬스터 토벌
            case 2:        // E_WAR_HISTORY_TYPE.MONSTER_KILLED_BY_ENEMY:
            case 5:        // E_WAR_HISTORY_TYPE.FIELD_MISSION_MONSTER_KILLED_BY_ENEMY:
            case 8:        // E_WAR_HISTORY_TYPE.MONSTER_GROUP
            case 10:        // E_WAR_HISTORY_TYPE.DEFENCE_MONSTER_GROUP
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("732");        // 다른 지휘관님께서 토벌하였습니다.
                }

            case 3:        // E_WAR_HISTORY_TYPE.KIDNAP_HEAD_QUARTERS:       // 본영이 납치 당함
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("1307");        // 본영을 지키지 못하였습니다.
                }
            case 6:                                                          // 영웅 납치 당함
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("2083");        // 영웅을 본영에 납치당하였습니다.
                }
            // 옥좌 본성공격 당했을 시
            case 9:
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("2701");
                }
            // 옥좌 일반도시공격 당했을 시
            case 11:
                {
                    return NrTSingleton<TableText>.Instance.GetTextByInterface("2702");
                }

            case 4:        // E_WAR_HISTORY_TYPE.HEEL:
                {
                    if ( _info.IsAttack == 1 )
                    {
                        if ( _info.IsWin == 1 )
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1682");
                        }
                        else
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1683");
                        }
                    }
                    else
                    {
                        if ( _info.IsWin == 1 )
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1684");
                        }
                        else
                        {
                            return NrTSingleton<TableText>.Instance.GetTextByInterface("1685");
                        }
                    }
                }

            // 점령 보상(수비)
            case 7:
                {
                    if ( _info.IsWin == 1 )
                    {
                        return NrTSingleton<TableText>.Instance.GetTextByInterface("2532");
                    }
                    else
                    {
                        return NrTSingleton<TableText>.Instance.GetTextByInterface("2533");
                    }
                }
        }

        return string.Empty;

    }

    string GetWarHistoryIconKey(Protocol.Plugin.Define.WAR_HISTORY_LIST _info)
    {
        // The icon follows the history type. Types 0, 4 and 7 use the win or lose icon, the listed
        // event types share one icon, and any other type gives an empty sprite name.
        int historyType = _info.HistoryType;

        switch ( historyType )
        {
            // PVP
            case 0:        // E_WAR_HISTORY_TYPE.PVP:
                {
                    if ( _info.IsWin == 1 )
                    {
                        return "I_WinIcon";
                    }
                    else
                    {
                        return "I_LoseIcon";
                    }
                }

            // 영지 침공
            case 1:        // E_WAR_HISTORY_TYPE.HOME_WORLD_INVATE:
                {
                    return "I_DeadSol";
                }

            // 배회 중인 몬스터 토벌
            case 2:        // E_WAR_HISTORY_TYPE.MONSTER_KILLED_BY_ENEMY:
            case 3:        // E_WAR_HISTORY_TYPE.KIDNAP_HEAD_QUARTERS:
            case 5:        // E_WAR_HISTORY_TYPE.FIELD_MISSION_MONSTER_KILLED_BY_ENEMY
            case 6:        // E_WAR_HISTORY_TYPE.HERO_KIDNAP_BY_ENEMY:
            case 8:        // E_WAR_HISTORY_TYPE.MONSTER_GROUP
            case 9:
            case 10:       // E_WAR_HISTORY_TYPE.DEFENCE_MONSTER_GROUP
            case 11:
                {
                    return "I_BirdIcon";
                }

            case 4:        // E_WAR_HISTORY_TYPE.HEEL:
            case 7:
                {
                    if ( _info.IsWin == 1 )
                    {
                        return "I_WinIcon";
                    }
                    else
                    {
                        return "I_LoseIcon";
                    }
                }
        }

        return string.Empty;
    }
    //=====================================================================================
    // 내부 클래스
    //=====================================================================================

    // 메일전체 N개 버전의 UI Info
    private class cUIInfo_Layer5
    {
        public UILabel La_SendUser;
        public UILabel La_ViewText;
        public UITextButton BT_ViewClose;
        public UITextButton BT_GuildJoin;
        /// <summary>
        /// Fetches the user-mail view's labels and buttons by name from the owning dialog's bind
        /// context.
        /// </summary>
        public cUIInfo_Layer5(MailBox_Dlg a_dlg)
        {
            La_SendUser = a_dlg.dataBindContext.Get<UILabel>("La_SendUser");
            La_ViewText = a_dlg.dataBindContext.Get<UILabel>("La_ViewText");
            BT_ViewClose = a_dlg.dataBindContext.Get<UITextButton>("BT_View_Close2");
            BT_GuildJoin = a_dlg.dataBindContext.Get<UITextButton>("BT_Join");
        }
    }

    // 우편수령하기 5개 버전의 UI Info
    private class cUIInfo_Layer6
    {
        /// <summary>
        /// Widgets of one reward slot, which are shown or hidden together.
        /// </summary>
        public class cMailItemInfo
        {
            public UISprite DT_ItemOpBG;
            public UITexture DT_ItemIcon;
            public UISprite DT_ItemOpIcon;
            public UILabel La_ItemOp;
            public UILabel La_ItemNum;
            public UILabel La_RemainTime;
            public UILabel La_itemlevel;

            public void ShowVisibleItem(bool a_bIsActive)
            {
                DT_ItemOpBG.gameObject.SetActive(a_bIsActive);
                DT_ItemIcon.gameObject.SetActive(a_bIsActive);
                DT_ItemOpIcon.gameObject.SetActive(a_bIsActive);
                La_ItemOp.gameObject.SetActive(a_bIsActive);
                La_ItemNum.gameObject.SetActive(a_bIsActive);
                La_RemainTime.gameObject.SetActive(a_bIsActive);
                La_itemlevel.gameObject.SetActive(a_bIsActive);
            }
            /// <summary>
            /// Gray marks an item already received, and white restores it. A slot without an icon
            /// texture is skipped.
            /// </summary>
            public void ShowGrayItem(bool active)
            {
                if(DT_ItemIcon != null)
                {
                    if ( active )
                    {
                        DT_ItemIcon.color = Color.gray;
                    }
                    else
                    {
                        DT_ItemIcon.color = Color.white;
                    }
                }
            }
        }

        /// <summary>
        /// Five reward slots; Show_ItemRecvMail reads ACK.ItemInfo in step with them.
        /// </summary>
        private const int MAIL_ITEM_MAX = 5;

        public UILabel La_Title;
        public UILabel La_ReceiveDate;
        public UILabel La_ExpiryDate;
        public UILabel La_Text;

        public UITextButton BT_Close;
        public UITextButton BT_Receive;
        public UITextButton BT_Delete;

        public cMailItemInfo[] MailItemInfo = new cMailItemInfo[MAIL_ITEM_MAX];

        public cUIInfo_Layer6(MailBox_Dlg a_dlg)
        {
            La_Text = a_dlg.dataBindContext.Get<UILabel>("La_Text1");            

            // The default title and body set here are overwritten by Show_ItemRecvMail for each
            // mail.
            string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1351");       // 원정 보상

            La_Text.text = strText;

            La_Title = a_dlg.dataBindContext.Get<UILabel>("La_Mainname");

            string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1352");        // 우편 도착

            La_Title.text = strTitle;

            BT_Close = a_dlg.dataBindContext.Get<UITextButton>("BT_Write_Close1");
            BT_Receive = a_dlg.dataBindContext.Get<UITextButton>("BT_Finish1");
            BT_Delete = a_dlg.dataBindContext.Get<UITextButton>("BT_Delete1");

            La_ReceiveDate = a_dlg.dataBindContext.Get<UILabel>("La_Receivedate");
            La_ExpiryDate = a_dlg.dataBindContext.Get<UILabel>("La_Expirationdate");

            for ( int i = 0; i < MAIL_ITEM_MAX; ++i )
            {
                MailItemInfo[i] = new cMailItemInfo();

                string strDTRewardName = string.Format("DT_Reward{0}", (i + 1));
                string strDTItemIconName = string.Format("DT_ItemSlot{0}", (i + 1));
                string strLaItemOpName = string.Format("La_ItemOp{0}", (i + 1));
                string strLaItemNumName = string.Format("La_Itemnum{0}", (i + 1));                
                string strDrawItemOpBgName = string.Format("DT_ItemOpBG{0}", (i + 1));
                // Remaining-time labels are numbered from 0, while the other slot widgets are
                // numbered from 1, so slot 0 binds La_RemainTime_0 next to DT_Reward1.
                string LaRemainTimeName = string.Format("La_RemainTime_{0}", (i));
                string LaLevelName = string.Format("La_itemlevel{0}", (i+1));

                MailItemInfo[i].DT_ItemOpBG = a_dlg.dataBindContext.Get<UISprite>(strDrawItemOpBgName);
                MailItemInfo[i].DT_ItemIcon = a_dlg.dataBindContext.Get<UITexture>(strDTRewardName);
                MailItemInfo[i].DT_ItemOpIcon = a_dlg.dataBindContext.Get<UISprite>(strDTItemIconName);
                MailItemInfo[i].La_ItemNum = a_dlg.dataBindContext.Get<UILabel>(strLaItemNumName);
                MailItemInfo[i].La_ItemOp = a_dlg.dataBindContext.Get<UILabel>(strLaItemOpName);                
                MailItemInfo[i].La_RemainTime = a_dlg.dataBindContext.Get<UILabel>(LaRemainTimeName);
                MailItemInfo[i].La_itemlevel = a_dlg.dataBindContext.Get<UILabel>(LaLevelName);

                // Name backgrounds start hidden; SetItemInfo shows one only when the item has a
                // name.
                MailItemInfo[i].DT_ItemOpBG.gameObject.SetActive(false);
            }
        }

        public void ShowItemInfo(int a_nItemIdx, bool a_bIsActive)
        {
            // Out-of-range indexes are ignored here and in the other slot setters.
            if ( a_nItemIdx < 0 || a_nItemIdx >= MAIL_ITEM_MAX )
            {
                return;
            }

            MailItemInfo[a_nItemIdx].ShowVisibleItem(a_bIsActive);
        }


        public void ShowGrayItem ( int itemIdx, bool active )
        {
            if ( itemIdx < 0 || itemIdx >= MAIL_ITEM_MAX )
            {
                return;
            }

            MailItemInfo[itemIdx].ShowGrayItem(active);
        }

        public void SetItemInfo(int a_nItemIdx, Protocol.Plugin.Define.SIMPLE_ITEM a_ItemInfo)
        {
            if ( a_nItemIdx < 0 || a_nItemIdx >= MAIL_ITEM_MAX )
            {
                return;
            }

            // 아이템 이미지
            if(Item_Total_Manager.Get_Instance().Get_Function(a_ItemInfo.i64ItemUnique) == 27)
            {
                // 모집권 테이블
                MailItemInfo[a_nItemIdx].DT_ItemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_ItemInfo.i64ItemUnique);

            }
            else if ( Plugin_Item.Get_Item_Area(a_ItemInfo.i64ItemUnique) == Plugin_Item.E_ITEM_AREA.E_ITEM_AREA_CHARACTER )
            {// 유닛일경우 초상화를 보여줌
                // 아이템 유니크로 호출후 그 데이터 캐릭터 유니트 기준으로 데이터 가져와서 Portrait 호출하게함
                long unitUniqe = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_ItemInfo.i64ItemUnique);
                MailItemInfo[a_nItemIdx].DT_ItemIcon.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)unitUniqe, eCHAR_IMG_TYPE.eCHAR_PORTRAIT);
            }
            else
            {
                MailItemInfo[a_nItemIdx].DT_ItemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_ItemInfo.i64ItemUnique);
            }
            

            // 아이템 이름
            string itemName_String = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(a_ItemInfo.i64ItemUnique);
            bool IsName = string.IsNullOrEmpty(itemName_String) ? false : true;

            MailItemInfo[a_nItemIdx].DT_ItemOpBG.gameObject.SetActive(IsName);
            MailItemInfo[a_nItemIdx].La_ItemOp.text = itemName_String;            

            // 아이템 개수
            MailItemInfo[a_nItemIdx].La_ItemNum.text = a_ItemInfo.i32ItemNum.ToString();

            // 남은 시간
            if ( a_ItemInfo.i64RemainTime > 0 )
            {
                // Remaining time is an absolute time minus the current time: 1000 with a current
                // time of 400 gives 600 for the short text. A value of 0 or less shows a single
                // space.
                long ComputeDate = a_ItemInfo.i64RemainTime - Plugin_Common.GetCurTime();

                string strRemainDate = Plugin_Common.TimeToText_Short_NotSecond(ComputeDate);
                MailItemInfo[a_nItemIdx].La_RemainTime.text = strRemainDate;
            }
            else
            {
                MailItemInfo[a_nItemIdx].La_RemainTime.text = " ";
            }            
        }

        public void SetReceiveTime(long l_nReceiveTime)
        {
            La_ReceiveDate.text = Plugin_Common.GetDueDatetoString_All(l_nReceiveTime);
        }

        /// <summary>
        /// The expiry date goes into the "date" slot of the storage-period template.
        /// </summary>
        public void SetExpiryTime(long l_nExpiryTime)
        {
            string strDate = Plugin_Common.GetDueDatetoString_All(l_nExpiryTime);

            string outText = string.Empty;

            string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1356");        // 보관기간 {date}까지

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref outText, strText, "date", strDate);
            
            La_ExpiryDate.text = outText;
        }
    }

    /// <summary>
    /// One list row. mailInfo is set for mail pages and warinfo for war-history pages; the cell
    /// filler reads the one that matches m_eCategoryType.
    /// </summary>
    public class MailCellInfo
    {
        public MAILBOX_INFO mailInfo;
        public Protocol.Plugin.Define.WAR_HISTORY_LIST warinfo;

        public int Index { get; set; }
    }
}
