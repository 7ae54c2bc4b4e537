using System;
using UnityEngine;

public class System_Account_Dlg : Form
{
    private UILabel La_title;

    private UITextButton m_BT_Close;

    private UILabel m_La_UserID;

    private UILabel m_La_government_Lv;

    private UITextButton m_BT_Link_Google;

    private UITextButton m_La_Link_Google;

    private UITextButton m_BT_Link_Facebook;

    private UITextButton m_La_Link_Facebook;

    private UITextButton m_BT_Link_Jalvetix;

    private UITextButton m_La_Link_Jalvetix;

    private UILabel m_La_AccountConnect;
    private UILabel m_La_loginDesc;

    // 계정 메뉴 상단에 넣을 텍스트.
    private UILabel m_La_Account_Explain;

    private UITextButton m_BT_LogOut;

    private UITextButton m_BT_CharReset;

    private UITextButton m_BT_Coupon;

    private UITextButton m_BT_DeleteAccount;
    private int linkAccountCount = 0;
    public YUI.eAUTHTYPE origin_authtype;

    public class JalvetixLink_Popup
    {
        public UISprite m_DT_JalvetixLogin_BG;
        public UILabel m_La_Jalvetix_Title;
        public UIInput m_Label_ID;
        public UIInput m_Label_Pwd;

        public UITextButton m_BT_Login;
        public UITextButton m_BT_SignUp;
        public UITextButton m_BT_Close_JalvetixPopup;

        private bool _isVisible = false;
        public bool isVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                if (m_DT_JalvetixLogin_BG != null)
                {
                    NGUITools.SetActive(m_DT_JalvetixLogin_BG.gameObject, _isVisible);
                }
            }
        }

        public void Init(DataBindContext _dataBindContext)
        {
            m_DT_JalvetixLogin_BG = _dataBindContext.Get<UISprite>("DT_JalvetixLogin_BG");
            m_La_Jalvetix_Title = _dataBindContext.Get<UILabel>("La_Jalvetix_Title");

            m_Label_ID = _dataBindContext.Get<UIInput>("Label_ID");
            m_Label_Pwd = _dataBindContext.Get<UIInput>("Label_Pwd");

            m_BT_Login = _dataBindContext.Get<UITextButton>("BT_Login");
            m_BT_Login.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("14");
            m_BT_SignUp = _dataBindContext.Get<UITextButton>("BT_SignUp");
            m_BT_SignUp.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3059"); // 회원가입

            m_BT_Close_JalvetixPopup = _dataBindContext.Get<UITextButton>("BT_Close_JalvetixPopup");

            YUI.eAUTHTYPE lastLoginAuthType = (YUI.eAUTHTYPE)PlayerPrefs.GetInt("YUI_LASTAUTHTYPE", 0);
            string userid = string.Empty;
            string passwd = string.Empty;
            if (lastLoginAuthType == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR || lastLoginAuthType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX)
            {
                userid = PlayerPrefs.GetString("UserID", string.Empty);
                passwd = YUI.GetSecurePrefString("UserPW", string.Empty);
            }
            m_Label_ID.value = userid;
            m_Label_Pwd.value = passwd;                        
        }
    }
    private JalvetixLink_Popup valofelogin_Popup = new JalvetixLink_Popup();

    public override void OnInitComponent()
    {
        SetLayer0();
        SetLayer1();
        SetLayer2();
        SetLayer3();
        SetLayer4();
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

    private void SetLayer0()
    {
        m_BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
        m_BT_Close.Click = delegate (UITextButton obj)
        {
            container.Close();
        };

        La_title = dataBindContext.Get<UILabel>("La_title");
        La_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("472");
    }
    private void SetLayer1()
    {
        m_La_UserID = dataBindContext.Get<UILabel>("La_UserID");
        m_La_government_Lv = dataBindContext.Get<UILabel>("La_government_Lv");
        m_La_Account_Explain = dataBindContext.Get<UILabel>("La_Account_Explain");
        m_La_Account_Explain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("482");
    }
    private void SetLayer2()
    {
        m_La_AccountConnect = dataBindContext.Get<UILabel>("La_AccountConnect");
        m_La_AccountConnect.text = NrTSingleton<TableText>.Instance.GetTextByInterface("478");
        m_La_loginDesc = dataBindContext.Get<UILabel>("La_loginDesc");
        m_La_loginDesc.text = NrTSingleton<TableText>.Instance.GetTextByInterface("478");

        m_La_Link_Google = dataBindContext.Get<UITextButton>("La_Link_Google");
        m_La_Link_Google.Click = OnClick_Google;
        m_BT_Link_Google = dataBindContext.Get<UITextButton>("BT_Link_Google");
        m_BT_Link_Google.Click = OnClick_Google;

        m_La_Link_Facebook = dataBindContext.Get<UITextButton>("La_Link_Facebook");
        m_La_Link_Facebook.Click = OnClick_Facebook;
        m_BT_Link_Facebook = dataBindContext.Get<UITextButton>("BT_Link_Facebook");
        m_BT_Link_Facebook.Click = OnClick_Facebook;

        m_La_Link_Jalvetix = dataBindContext.Get<UITextButton>("La_Link_Jalvetix");
        m_La_Link_Jalvetix.Click = OnClick_Jalvetix;
        m_BT_Link_Jalvetix = dataBindContext.Get<UITextButton>("BT_Link_Jalvetix");
        m_BT_Link_Jalvetix.Click = OnClick_Jalvetix;

        valofelogin_Popup.Init(dataBindContext);
        valofelogin_Popup.isVisible = false;

        valofelogin_Popup.m_BT_SignUp.Click = jalvetixSignUp_Click;
        valofelogin_Popup.m_BT_Login.Click = JalvetixLogin_Click;
        valofelogin_Popup.m_BT_Close_JalvetixPopup.Click = delegate (UITextButton obj)
        {
            valofelogin_Popup.isVisible = false;
        };
    }

    private void SetLayer3()
    {
        SetShowLayer(3, true);

        m_BT_LogOut = dataBindContext.Get<UITextButton>("BT_LogOut");
        m_BT_LogOut.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("417");
        m_BT_LogOut.Click = OnClick_Logout;

        m_BT_CharReset = dataBindContext.Get<UITextButton>("BT_CharReset");
        m_BT_CharReset.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("420");
        m_BT_CharReset.Click = OnClick_Reset;
    }

    private void SetLayer4()
    {
        m_BT_DeleteAccount = dataBindContext.Get<UITextButton>("BT_DeleteAccount");
        m_BT_DeleteAccount.Click = OnClick_DeleteAccount;
        string textString = NrTSingleton<TableText>.Instance.GetTextByInterface("1323");
        m_BT_DeleteAccount.text = textString; 

        m_BT_DeleteAccount.gameObject.SetActive(false);
    }

    public void SetData()
    {
        string userIdFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1348");// 유저 [name]('[server]')
        string userIdText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref userIdText, new object[]{
            userIdFormat, "Username", NrTSingleton<NrCharacterManager>.Instance.Get_Name(),
            "Servername", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName
        });
        m_La_UserID.text = userIdText;

        int government_Lv = Common_Building_Manager.Get_Building_Level((int)eBuildingKind.GOVERNMENT);
        string governmentFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1349"); // 소속 관청 : [GovermentLv]
        string governmentText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref governmentText, new object[]{
            governmentFormat, "GovermentLv", government_Lv
        });
        m_La_government_Lv.text = governmentText;

        SetAccountLabel();
    }

    public void SetAccountLabel()
    {
        linkAccountCount = 0;

        string language_connect = NrTSingleton<TableText>.Instance.GetTextByInterface("1462");
        string language_connect_yet = NrTSingleton<TableText>.Instance.GetTextByInterface("6037");

        YUI.eAUTHTYPE authType = YUI.Instance.GetAuthType();
        string loginDesc = string.Empty;
        string accountType = string.Empty;

        switch (authType)
        {
            case YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE:
                accountType = NrTSingleton<TableText>.Instance.GetTextByInterface("1766");
                break;
            case YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK:
                accountType = NrTSingleton<TableText>.Instance.GetTextByInterface("1767");
                break;
            case YUI.eAUTHTYPE.eAUTHTYPE_NONE:
            case YUI.eAUTHTYPE.eAUTHTYPE_GUEST:
                loginDesc = NrTSingleton<TableText>.Instance.GetTextByInterface("1508");
                accountType = authType.ToString();
                break;
            case YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX:
                accountType = NrTSingleton<TableText>.Instance.GetTextByInterface("6038");
                break;
            default:
                accountType = authType.ToString();
                break;
        }

        if (authType != YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref loginDesc,
                new object[]{
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1462"), "account", accountType
                });
        }

        m_La_loginDesc.text = loginDesc;

        if (YUI.Instance.Google.IsLinked || (YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE))
        {
            string connect = string.Empty;
            string googleStr = YUI.Instance.Google.googlePlusEmail;
            if (string.IsNullOrEmpty(googleStr)) googleStr = YUI.Instance.Google.GetUserID();
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref connect, new object[] {
                language_connect, "account", googleStr
            });
            m_La_Link_Google.text = connect;
            linkAccountCount++;
        }
        else
        {
            string rtString = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref rtString, new object[] {
                language_connect_yet, "account", NrTSingleton<TableText>.Instance.GetTextByInterface("1766") // Google
            });
            m_La_Link_Google.text = rtString;
        }

        if (YUI.Instance.Facebook.IsLinked || (YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK))
        {
            string connect = string.Empty;
            string facebookStr = YUI.Instance.Facebook.RequestEmailAddress();
            if (string.IsNullOrEmpty(facebookStr)) facebookStr = YUI.Instance.Facebook.GetUserID();
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref connect, new object[] {
                language_connect, "account", facebookStr
            });
            m_La_Link_Facebook.text = connect;
            linkAccountCount++;
        }
        else
        {
            string rtString = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref rtString, new object[] {
                language_connect_yet, "account", NrTSingleton<TableText>.Instance.GetTextByInterface("1767") // Facebook
            });
            m_La_Link_Facebook.text = rtString;
        }
        if (YUI.Instance.Jalvetix.IsLinked || (YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX))
        {
            string jalvetixID = YUI.Instance.Jalvetix.GetUserID();
            string connect = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref connect, new object[] {
                language_connect, "account", jalvetixID
            });
            m_La_Link_Jalvetix.text = connect;
            linkAccountCount++;
        }
        else
        {
            string rtString = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref rtString, new object[] {
                language_connect_yet, "account", NrTSingleton<TableText>.Instance.GetTextByInterface("6038") //Jalvetix
            });
            m_La_Link_Jalvetix.text = rtString;
        }

        if(YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR)
        {
            linkAccountCount++;
        }

        if (linkAccountCount > 0)
        {
            m_La_Account_Explain.enabled = false;
        }
        else
        {
            m_La_Account_Explain.enabled = true; 
        }
    }

    private void OnClick_Logout(UITextButton obj)
    {
        MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.SYSTEM_LOGOUT_DLG, string.Empty);
        if (msgBox != null)
        {
            string msg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("147"); // 로그아웃 하시겠습니까?
            string desc = NrTSingleton<TableTextBeforePatch>.Instance.GetText("148"); // 다른 서버로 이동은 로그아웃 이후 가능합니다.
            string OKText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"); // 확인
            string CancelText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("26"); // 취소

            msgBox.SetButtonOKText(OKText);
            msgBox.SetButtonCancelText(CancelText);
            msgBox.SetMsg(new Action<MsgBoxUI, object>(this.OnClickLogOutMsgOk), null, null, null, msg, desc, string.Empty, eMsgType.MB_OK_CANCEL);
            msgBox.Open<MsgBoxUI>();
        }
    }

    private void OnClickLogOutMsgOk(MsgBoxUI msgBoxUI, object obj)
    {
        Debug.Log(" ============================= System_Account_Dlg -> OnClickLogoutMsgOk()");

        NrTSingleton<NrMainSystem>.Instance.Init_PlayerPrefInfo();
        NrTSingleton<NrMainSystem>.Instance.ReLogin(true, true);
        NrTSingleton<NrMainSystem>.Instance.m_ReConnect = false;

        YUI.Instance.Logout();
    }

    private void OnClick_Reset(UITextButton obj)
    {
        MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_CharReset_Menu_Dlg>(G_ID.SYSTEM_CHARRESET_MENU_DLG);
    }

    private void OnClick_Google(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        if ((linkAccountCount == 0 && YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
             || YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_NONE)
        {
            origin_authtype = YUI.Instance.GetAuthType();

            YUI.Instance.RegistAuthSuccessCallback(GoogleLoginSuccessCallback, 0);
            YUI.Instance.RegistAuthFailedCallback(LoginFailedCallback, 0);

            YUI.Instance.Google.AccountLink();
        }
    }

    private void OnClick_Facebook(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        if ((linkAccountCount == 0 && YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
             || YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_NONE)
        {
            origin_authtype = YUI.Instance.GetAuthType();

            YUI.Instance.RegistAuthSuccessCallback(FacebookLoginSuccessCallback, 0);
            YUI.Instance.RegistAuthFailedCallback(LoginFailedCallback, 0);

            YUI.Instance.Facebook.Login();
        }
    }

    private void OnClick_Twitter(UITextButton obj)
    {
    }

    private void OnClick_Jalvetix(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        if (linkAccountCount == 0)
        {
            if (YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST
               || YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_NONE
               || YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR)
            {
                origin_authtype = YUI.Instance.GetAuthType();

                valofelogin_Popup.m_La_Jalvetix_Title.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3056");
                valofelogin_Popup.m_BT_Login.data = YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX;
                valofelogin_Popup.isVisible = true;
            }
        }
    }

    //----------------------------------------------------------------------------
    /// <summary>
    /// 계정 삭제 버튼 이벤트
    /// </summary>
    /// <param name="obj"></param>
    private void OnClick_DeleteAccount(UITextButton obj)
    {
        TsLog.LogError("OnClick_DeleteAccount");

        System_CharReset_Dlg charReset_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_CharReset_Dlg>(G_ID.SYSTEM_CHARRESET_DLG, string.Empty);
        if (charReset_Dlg != null)
        {
            charReset_Dlg.SetInitType(System_CharReset_Dlg.eInitType.DeleteAccount);
            charReset_Dlg.Open<System_CharReset_Dlg>();
        }
    }

    private void jalvetixSignUp_Click(UITextButton _obj)
    {
        string servicecode = TKConfig.I.getServiceCode();

        if (servicecode.Equals("dev"))
        {
            NrWebViewManager.I.OpenURL("http://signup-stage.example/membership/signup?service_code=xhsg2_gl&lang=ko");
        }
        else if (servicecode.Equals("stage"))
        {
            NrWebViewManager.I.OpenURL("http://signup-stage.example/membership/signup?service_code=xhsg2_gl&lang=ko");
        }
        else
        {
            SystemLanguage lang = NrTSingleton<Language>.Instance.GetLanguage();

            switch (lang)
            {
                case SystemLanguage.Japanese:
                    NrWebViewManager.I.OpenURL("https://signup.example/membership/signup?service_code=xhsg2_gl&lang=jp");
                    break;
                case SystemLanguage.ChineseTraditional:
                    NrWebViewManager.I.OpenURL("https://signup.example/membership/signup?service_code=xhsg2_gl&lang=tw");
                    break;
                default:
                    NrWebViewManager.I.OpenURL("https://signup.example/membership/signup?service_code=xhsg2_gl&lang=tw");
                    break;
            }
        }
    }

    private void JalvetixLogin_Click(UITextButton _obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        SetJalvetixLoginButtonEnable(false);
        string deviceID = string.Empty;
        string userID = GetUserID();
        string password = GetPassWD();
        int authType = 0;
        int os = 0;

        if (!TsPlatform.IsEditor)
        {
            deviceID = TsPlatform.Operator.GetMobileDeviceId();
        }
        else if (TsPlatform.IsEditor)
        {
            deviceID = userID;
        }

        authType = (int)YUI.Instance.GetAuthType();

        if (TsPlatform.IsAndroid)
        {
            os = (int)en_CONTINENT_TYPE.EN_ANDROID;
        }
        if (TsPlatform.IsIPhone)
        {
            os = (int)en_CONTINENT_TYPE.EN_IOS;
        }

        YUI.Instance.SetLinkModeInformation(YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX, userID, password);
        YUI.Instance.RegistAuthSuccessCallback(JalvetixLoginSuccessCallback, 0);
        YUI.Instance.RegistAuthFailedCallback(LoginFailedCallback, 0);

        LoadingSpin_Dlg.Show_LoadingSpin(true);

        Auth_Manager.Instance.Init("AuthServer", "AuthServer", Application.dataPath, AMHandler.serverIP, AMHandler.serverPort);

        ValtaNix.AuthServer.Connector.Instance.Login_3P2
        (
             userID,
             password,
             (int)YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX,
             os,
             deviceID, 
             TKConfig.I.Version,
             AMHandler.worldID,
             TsPlatform.Operator.GetAppSignature()
        );
    }

    public void SetJalvetixLoginButtonEnable(bool _enable)
    {
        valofelogin_Popup.isVisible = _enable;
    }

    public void SetUserID(string userid)
    {
        if (valofelogin_Popup.m_Label_ID != null)
        {
            valofelogin_Popup.m_Label_ID.value = userid.Trim();
        }
    }

    public string GetUserID()
    {
        if (valofelogin_Popup.m_Label_ID == null)
            return null;

        return valofelogin_Popup.m_Label_ID.value.Trim();
    }

    public void SetPassWD(string passwd)
    {
        if (valofelogin_Popup.m_Label_Pwd != null)
        {
            valofelogin_Popup.m_Label_Pwd.value = passwd.Trim();
        }
    }

    public string GetPassWD()
    {
        if (valofelogin_Popup.m_Label_Pwd == null)
            return null;

        return valofelogin_Popup.m_Label_Pwd.value.Trim();
    }

    void GoogleLoginSuccessCallback(int param)
    {
        int os = (int)en_CONTINENT_TYPE.EN_ASIA;
#if UNITY_ANDROID
        os = (int)en_CONTINENT_TYPE.EN_ANDROID;
#elif UNITY_IPHONE
    os = (int)en_CONTINENT_TYPE.EN_IOS;
#endif
        ValtaNix.AuthServer.Connector.Instance.MemberLink(
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN,
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID,
            YUI.Instance.Google.GetUserID(),                               
            2,
            os);
    }

    void FacebookLoginSuccessCallback(int param)
    {
        int os = (int)en_CONTINENT_TYPE.EN_ASIA;
#if UNITY_ANDROID
        os = (int)en_CONTINENT_TYPE.EN_ANDROID;
#elif UNITY_IPHONE
    os = (int)en_CONTINENT_TYPE.EN_IOS;
#endif
        ValtaNix.AuthServer.Connector.Instance.MemberLink(
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN,
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID,
            YUI.Instance.Facebook.GetUserID(),
            3,
            os);
    }

    public void JalvetixLoginSuccessCallback(int param)
    {
        int os = 0;
        string acc = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;
        string id = YUI.Instance.GetLinkModeInformation().userid;

        YUI.Instance.ApplyLinkModeInformation();
        os = (int)en_CONTINENT_TYPE.EN_ASIA;
#if UNITY_ANDROID
        os = (int)en_CONTINENT_TYPE.EN_ANDROID;
#elif UNITY_IPHONE
    os = (int)en_CONTINENT_TYPE.EN_IOS;
#endif
        ValtaNix.AuthServer.Connector.Instance.MemberLink(
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN,
            acc,
            id,
            6,  //eAUTHTYPE_JALVETIX,
            os);
    }

    void LoginFailedCallback(int param)
    {
        LoadingSpin_Dlg.Show_LoadingSpin(false);

        YUI.eAUTHTYPE temp = YUI.Instance.GetAuthType();
        YUI.Instance.SetAuthType(origin_authtype);
        PlayerPrefs.SetInt("YUI_LASTAUTHTYPE", (int)origin_authtype);

        switch (temp)
        {
            case YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK:
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2535"), SYSTEM_MESSAGE_TYPE.BATTLE_INFO);
                YUI.Instance.Facebook.Logout();
                break;
            case YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE:
                //유저 아이디가 없을 경우 (null)로 출력되므로 유저 아이디가 없을 경우 로그아웃을 처리하지 않도록함(이슈번호 : 2113)
                if (string.IsNullOrEmpty(YUI.Instance.Google.GetUserID()) == false)
                {
                    Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2536"), SYSTEM_MESSAGE_TYPE.BATTLE_INFO);
                    YUI.Instance.Google.Logout();
                }
                break;
            case YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX:
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2536"), SYSTEM_MESSAGE_TYPE.BATTLE_INFO);
                YUI.Instance.Google.Logout();
                break;
        }
    }
}
