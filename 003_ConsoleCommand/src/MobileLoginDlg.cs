/*
 * Runs the mobile login screen. OnInitComponent builds three nested popups from the form's
 * data-bind context and wires their buttons: the provider menu, the guest confirmation and the
 * ID/password form. SetType stores an eState, and SetLayerType, called from OnEnter and from the
 * handlers, turns that state into visible layers and popups. Every login path checks the
 * auth-manager IP in config and writes the account ID and password into the character manager's
 * account info. It then calls AuthManager_Manager.Init and asks Connector for the world ID. The
 * patch launcher drives the progress setters, and a screen tap or the INITIALIZE state starts
 * resource loading toward the READY stage.
 */
using System;
using UnityEngine;
using NDevTool;
using NGUI.GameUI.NHelper;
using TsBundle;
using ValtaNix.AuthManager;

public class MobileLoginDlg : Form
{
	/// <summary>
	/// Values are boxed into each menu button's data in OnInitComponent and cast back in
	/// Clk_LoginBtn. No menu button is given the TWITTER or LINE values.
	/// </summary>
	public enum eLoginType
	{
		GUEST = 0,
		GOOGLE,
		FACE_BOOK,
		JALVETIX,
		TWITTER,
		LINE,
		EDITOR,
	}

	/// <summary>
	/// Assigning a state has no visible effect by itself. SetLayerType maps each value to a fixed
	/// mix of layers 1 to 4 and to popup and button visibility.
	/// </summary>
	public enum eState
	{
		NONE = 0,
		LOGIN,
		WAIT,
		PATCH,
		PATCH_END,
		AUTO_LOGIN,
		INITIALIZE,
		ERROR
	}

	/// <summary>
	/// Holds the provider buttons. The whole group is shown or hidden through the linked game
	/// object of the group background.
	/// </summary>
	public class LoginMenu_Popup
	{
		BindLinkComp	m_DT_Login_Group_BG; 

		public UITextButton	m_BT_Login_Google; 
		public UITextButton	m_BT_Login_Facebook; 
		public UITextButton	m_BT_Login_Jalvetix;
		public UITextButton m_BT_Login_Twitter;
		public UITextButton m_BT_Login_Line;
		public UITextButton m_BT_Login_Guest; 

		public LoginMenu_Popup()
		{

		}
		/// <summary>
		/// The flag is stored even before Init binds the background. Until then, setting it only
		/// records the value, and nothing on screen changes.
		/// </summary>
		public bool isVisible
		{ 
			get { return _isVisible; }
			set 
			{ 
				_isVisible = value;
				if (m_DT_Login_Group_BG != null)
				{
					m_DT_Login_Group_BG.linkGameObject.SetActive(isVisible);
				}
			}
		}
		bool _isVisible;
		/// <summary>
		/// Must run before any button field is read, because the fields stay null until the lookups
		/// here. The keys must match the names in the bound layout.
		/// </summary>
		public void Init(DataBindContext dataBindContext)
		{
			m_DT_Login_Group_BG	= dataBindContext.Get<BindLinkComp>("DT_Login_Group_BG"); 
			m_BT_Login_Google	= dataBindContext.Get<UITextButton>("BT_Login_Google"); 
			m_BT_Login_Facebook	= dataBindContext.Get<UITextButton>("BT_Login_Facebook"); 
			m_BT_Login_Jalvetix	= dataBindContext.Get<UITextButton>("BT_Login_Jalvetix"); 
			m_BT_Login_Twitter	= dataBindContext.Get<UITextButton>("BT_Login_Twitter"); 
			m_BT_Login_Line		= dataBindContext.Get<UITextButton>("BT_Login_Line"); 
			m_BT_Login_Guest	= dataBindContext.Get<UITextButton>("BT_Login_Guest");
			m_BT_Login_Guest.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("11");

			// The Line button is deactivated here. OnInitComponent still gives it the EDITOR type
			// and the shared click handler.
			m_BT_Login_Line.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Asks for confirmation before a guest login. OnInitComponent gives Cancel the data 0 and OK
	/// the data 1.
	/// </summary>
	public class GuestLoginInfo_Popup
	{
		UISprite		DT_GuestInfo_BG;
		UISprite		DT_Title_BG;
		UISprite		DT_Sub_BG;
		UILabel			Label_Desc;
		public UITextButton m_BT_Cancel;
		public UITextButton m_BT_OK;

		public GuestLoginInfo_Popup()
		{

		}
		/// <summary>
		/// Toggles only the background sprite's game object, through NGUITools.SetActive. Before
		/// Init it just records the flag.
		/// </summary>
		public bool isVisible
		{ 
			get { return _isVisible; }
			set 
			{ 
				_isVisible = value;
				if (DT_GuestInfo_BG != null)
				{
					NGUITools.SetActive(DT_GuestInfo_BG.gameObject, _isVisible);
				}
			}
		}
		bool _isVisible;

		/// <summary>
		/// The title, sub-background and description widgets are bound but never written here. Only
		/// the two buttons get table text.
		/// </summary>
		public void Init(DataBindContext _dataBindContext)
		{ 
			DT_GuestInfo_BG			= _dataBindContext.Get<UISprite>("DT_GuestInfo_BG");
			DT_Title_BG				= _dataBindContext.Get<UISprite>("DT_Title_BG");
			DT_Sub_BG				= _dataBindContext.Get<UISprite>("DT_Sub_BG");
			Label_Desc				= _dataBindContext.Get<UILabel>("Label_Desc");
			m_BT_Cancel				= _dataBindContext.Get<UITextButton>("BT_Cancel");
			m_BT_Cancel.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("26");
			m_BT_OK					= _dataBindContext.Get<UITextButton>("BT_OK");
			m_BT_OK.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("14");
		}
	}
	
	/// <summary>
	/// One ID/password form serves both the JALVETIX and EDITOR auth types. The type travels in
	/// m_BT_Login.data, which LoginJalvetixButton_Click sets before showing the form.
	/// </summary>
	public class JalvetixLogin_Popup
	{
		public UISprite		m_DT_JalvetixLogin_BG;
		public UILabel	 	m_La_Jalvetix_Title;
		public UIInput	 	m_Label_ID;
		public UIInput	 	m_Label_Pwd;
		public UITextButton	m_BT_Login;
		public UITextButton	m_BT_SignUp; 
		public UITextButton	m_BT_Close_JalvetixPopup; 

		public JalvetixLogin_Popup()
		{

		}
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
		bool _isVisible;

		public void Init(DataBindContext _dataBindContext)
		{ 
			m_DT_JalvetixLogin_BG	= _dataBindContext.Get<UISprite>("DT_JalvetixLogin_BG");

			m_La_Jalvetix_Title		= _dataBindContext.Get<UILabel>("La_Jalvetix_Title"); 
			m_Label_ID				= _dataBindContext.Get<UIInput>("Label_ID");
			m_Label_Pwd				= _dataBindContext.Get<UIInput>("Label_Pwd");
			m_BT_Login				= _dataBindContext.Get<UITextButton>("BT_Login");
			m_BT_Login.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("14");
			m_BT_SignUp				= _dataBindContext.Get<UITextButton>("BT_SignUp");
			m_BT_SignUp.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3059");
			m_BT_Close_JalvetixPopup	= _dataBindContext.Get<UITextButton>("BT_Close_JalvetixPopup");

			// Stored credentials are prefilled only when the last auth type was EDITOR or
			// JALVETIX. The ID comes from plain PlayerPrefs and the password from YUI's secure
			// pref store.
			YUI.eAUTHTYPE lastType = YUI.Instance.GetLastAuthType();

			string id = string.Empty;
			string pw = string.Empty;

			if (lastType == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR || lastType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX)
			{
				id = PlayerPrefs.GetString("UserID", string.Empty);
				pw = YUI.GetSecurePrefString("UserPW", string.Empty);
			}

			// Both inputs are assigned unconditionally. Any typed text is replaced on every Init,
			// with empty strings for other auth types.
			m_Label_ID.value = id;
			m_Label_Pwd.value = pw;
		}
	}
	
	/// <summary>
	/// Only SetLayerType reads this field. Handlers that change it must call SetLayerType
	/// afterward, or the screen keeps showing the old layers.
	/// </summary>
	eState	m_state;

	UILabel m_Label_Version;
	UITexture m_DT_LoginEffect;
	UILabel m_La_PatchExplain;
	UIProgressBar m_PB_FullPatch;
	UIProgressBar m_PB_FilePatch;
	UILabel m_La_Tooltip;

	UILabel m_La_PressScreen;
	UITextButton m_BT_PressScreen;
	UITextButton m_BT_MovieStart;
	GameObject m_beEffect;

	/// <summary>
	/// Divisor used by SetProgressValue. The default of 1 means a raw value maps straight onto the
	/// bar until ResetProgress sets a different maximum.
	/// </summary>
	float m_fProgressMax = 1.0f;
	float m_fProgressValue = 0.0f;

	/// <summary>
	/// The popups are created when the dialog is constructed, so their isVisible setters can run
	/// before Init. Until Init binds them, they only record the flag.
	/// </summary>
	LoginMenu_Popup		loginMenu_Popup = new LoginMenu_Popup();
	GuestLoginInfo_Popup guestLoginInfo_Popup = new GuestLoginInfo_Popup();
	JalvetixLogin_Popup	valofelogin_Popup = new JalvetixLogin_Popup(); 

	public bool isFastLogin = false;
	public bool isAutologin = false;

	public MobileLoginDlg()
	{ 
	}

	/// <summary>
	/// Binds the top-level widgets, loads the login effect once, initialises each popup hidden and
	/// wires every button. Popup Init calls come before the data and Click assignments because
	/// those assignments read the bound buttons.
	/// </summary>
	public override void OnInitComponent()
	{
		base.container.isFormBg = false;

		m_Label_Version = dataBindContext.Get<UILabel>("Label_Version");
		m_DT_LoginEffect = dataBindContext.Get<UITexture>("DT_LoginEffect");
		m_La_PatchExplain = dataBindContext.Get<UILabel>("La_PatchExplain");
		m_PB_FullPatch = dataBindContext.Get<UIProgressBar>("PB_FullPatch");
		m_PB_FilePatch = dataBindContext.Get<UIProgressBar>("PB_FilePatch");
		m_La_Tooltip = dataBindContext.Get<UILabel>("La_Tooltip");
		// The tooltip stays hidden until SetResourceLoad fills it with a random entry.
		m_La_Tooltip.gameObject.SetActive(false);

		m_La_PressScreen = dataBindContext.Get<UILabel>("La_PressScreen");

		m_BT_PressScreen = dataBindContext.Get<UITextButton>("BT_PressScreen");
		m_BT_PressScreen.onClick.Add(new EventDelegate(Click_TouchScreen));

		m_BT_MovieStart = dataBindContext.Get<UITextButton>("BT_MovieStart");
		m_BT_MovieStart.GetComponentInChildren<UILabel>().text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("143");
		m_BT_MovieStart.onClick.Add(new EventDelegate(OpeningMovieStart));

        SetVersionLabel("Version : " + TKConfig.I.VersionText + "_MC");

        // The null check makes this block instantiate the effect prefab only once, even if
        // initialisation runs again. The instance is parented to the effect texture at local
        // origin.
        if (m_beEffect == null)
        {
            GameObject beEffect = Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Prefab/fx_UI_login") as GameObject;
            m_beEffect = UnityEngine.Object.Instantiate(beEffect, Vector3.zero, Quaternion.identity) as GameObject;
            m_beEffect.transform.parent = m_DT_LoginEffect.transform;
            m_beEffect.transform.localPosition = Vector3.zero;

            // Looked up after parenting, so the search under m_DT_LoginEffect can reach the new
            // effect's renderer. Its main texture is then chosen by language index.
            MeshRenderer mr = m_DT_LoginEffect.GetComponentInChildren<MeshRenderer>();

            Language.LANGUAGE_INDEX m_langindex = (Language.LANGUAGE_INDEX)NrTSingleton<Language>.Instance.GetLanguageIndex();
            switch (m_langindex)
            {
                case Language.LANGUAGE_INDEX.KOREAN:
                    mr.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Texture/fx_UI_login_kr_wh") as Texture);
                    break;
                case Language.LANGUAGE_INDEX.JAPANESE:
                    mr.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Texture/fx_UI_login_jp_wh") as Texture);
                    break;
                case Language.LANGUAGE_INDEX.CHINESE_TRADITIONAL:
                    mr.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Texture/fx_UI_login_tw_wh") as Texture);
                    break;
                case Language.LANGUAGE_INDEX.CHINESE_SIMPLIFIED:
                    mr.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Texture/fx_UI_login_ch_wh") as Texture);
                    break;
                // Any language not listed, English included, gets the same texture as Traditional
                // Chinese.
                default:
                    mr.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("FX/Login/effects/UI_effects/fx_UI_login/Texture/fx_UI_login_tw_wh") as Texture);
                    break;
            }
        }

		loginMenu_Popup.Init(dataBindContext);
		loginMenu_Popup.isVisible = false;

		// Clk_LoginBtn unboxes data with a direct cast, so every button sent to that handler must
		// carry an eLoginType.
		loginMenu_Popup.m_BT_Login_Guest.data = eLoginType.GUEST;
		loginMenu_Popup.m_BT_Login_Guest.Click = Clk_LoginBtn;
		loginMenu_Popup.m_BT_Login_Google.data = eLoginType.GOOGLE;
		loginMenu_Popup.m_BT_Login_Google.Click = Clk_LoginBtn;
		loginMenu_Popup.m_BT_Login_Facebook.data = eLoginType.FACE_BOOK;
		loginMenu_Popup.m_BT_Login_Facebook.Click = Clk_LoginBtn;
		loginMenu_Popup.m_BT_Login_Jalvetix.data = eLoginType.JALVETIX;
		loginMenu_Popup.m_BT_Login_Jalvetix.Click = Clk_LoginBtn;
		loginMenu_Popup.m_BT_Login_Line.data = eLoginType.EDITOR;
		loginMenu_Popup.m_BT_Login_Line.Click = Clk_LoginBtn;

		guestLoginInfo_Popup.Init(dataBindContext);
		guestLoginInfo_Popup.isVisible = false;

		// OK's value 1 is the one LoginGuestPopupBtn_Click checks. Cancel has its own delegate,
		// which returns to the provider menu.
		guestLoginInfo_Popup.m_BT_Cancel.data = 0;
		guestLoginInfo_Popup.m_BT_OK.data = 1;
		guestLoginInfo_Popup.m_BT_Cancel.Click = delegate(UITextButton obj) {
			guestLoginInfo_Popup.isVisible = false;
			loginMenu_Popup.isVisible = true;
		};
		guestLoginInfo_Popup.m_BT_OK.Click = LoginGuestPopupBtn_Click;

		valofelogin_Popup.Init(dataBindContext);
		valofelogin_Popup.isVisible = false;
		// m_BT_Login gets no data here. LoginButton_Click casts its data to YUI.eAUTHTYPE, so the
		// form must be opened through LoginJalvetixButton_Click first.
		valofelogin_Popup.m_BT_SignUp.Click = jalvetixSignUp_Click;
		valofelogin_Popup.m_BT_Login.Click = LoginButton_Click;
		// Closing the ID/password form brings back the provider menu instead of leaving no popup
		// visible.
		valofelogin_Popup.m_BT_Close_JalvetixPopup.Click = delegate(UITextButton obj) {
			valofelogin_Popup.isVisible = false;
			loginMenu_Popup.isVisible = true;
		};
	}

	public override void OnShow()
	{
	}

	/// <summary>
	/// Applies whatever state SetType stored, so SetType has to be called before the form is
	/// entered.
	/// </summary>
	public override void OnEnter()
	{
		SetLayerType();
		m_DT_LoginEffect.gameObject.SetActive(true);

	}
	public void SetType(eState _state)
	{
		m_state = _state;
	}

	/// <summary>
	/// After dispatch, the menu is hidden for every type except TWITTER and LINE, whose handlers
	/// are empty. For example, the Google button carries GOOGLE, so it calls
	/// LoginGoogleButton_Click and then hides the menu. GUEST opens the confirmation popup, and the
	/// menu is then hidden behind it.
	/// </summary>
	public void Clk_LoginBtn(UITextButton _obj)
	{
		eLoginType _type = (eLoginType)_obj.data; 
		bool _loginBtnActive = true;
		switch (_type)
		{ 
			case eLoginType.EDITOR:
				LoginJalvetixButton_Click(YUI.eAUTHTYPE.eAUTHTYPE_EDITOR );
				break;
			case eLoginType.GUEST:
				LoginGuestButton_Click();
				break;
			case eLoginType.GOOGLE:
				LoginGoogleButton_Click();
				break;
			case eLoginType.FACE_BOOK:
				LoginFacebookButton_Click();
				break;
			case eLoginType.JALVETIX:
				LoginJalvetixButton_Click(YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX);
				break;
			case eLoginType.TWITTER:
				LoginTwitterButton_Click();
				_loginBtnActive = false;
				break;
			case eLoginType.LINE:
				LoginLineButton_Click();
				_loginBtnActive = false;
				break;
		}
		if ( _loginBtnActive )
			loginMenu_Popup.isVisible = false;
	}

	/// <summary>
	/// Always hides all three popups first. Only LOGIN shows a popup again, the menu, through
	/// SetLoginButtonEnable(true). States that never call SetShowLayer for a layer leave that layer
	/// as it was.
	/// </summary>
	void SetLayerType()
	{
		loginMenu_Popup.isVisible = false;
		valofelogin_Popup.isVisible = false;
		guestLoginInfo_Popup.isVisible = false;

		Debug.Log("MobileLoginDlg::SetLayerType, State : " + m_state.ToString());

		switch (m_state)
		{
			case eState.NONE:
				SetShowLayer(1, false);
				SetShowLayer(2, false);
				SetShowLayer(3, false);
				SetShowLayer(4, false);
				break;
			case eState.LOGIN:
				SetShowLayer(1, true); 
				SetShowLayer(2, true);
				SetShowLayer(3, false); 
				SetShowLayer(4, false);
				SetLoginButtonEnable(true);
				break;
			case eState.WAIT:
				SetShowLayer(1, true); 
				SetShowLayer(2, false);				
				SetShowLayer(3, false); 
				SetShowLayer(4, true);
				m_BT_MovieStart.gameObject.SetActive( false );
				SetLoginButtonEnable(false);
				break;
			case eState.PATCH:
				// Entering PATCH closes the server-select dialog if one is open before switching
				// layers.
				DLG_Server_Select temp_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Server_Select>((G_ID)417, string.Empty);
				if (temp_Dlg != null)
				{
					temp_Dlg.Close();
				}
				SetShowLayer(1, true);
				SetShowLayer(3, true);
				SetShowLayer(2, false);
				SetShowLayer(4, false);
				SetLoginButtonEnable(false);
				m_BT_MovieStart.gameObject.SetActive( false );
				break;
			// PATCH_END leaves layer 1 untouched and shows the press-screen label through
			// SetPatchEnd. It clears the file-name label and fills both progress bars to 1.0.
			case eState.PATCH_END:
				SetShowLayer(2, false);				
				SetShowLayer(3, true);
				m_La_PressScreen.gameObject.SetActive(true);
				m_BT_MovieStart.gameObject.SetActive( false );
				SetShowLayer(4, true);
				SetPatchEnd();
				m_La_PatchExplain.text = string.Empty;
				UpdateProgress(1.0f);
				UpdateTotalProgress(1.0f);
				SetLoginButtonEnable(false);
				break;
			// Clears the press-screen text so no earlier prompt shows during automatic login.
			case eState.AUTO_LOGIN:
				SetShowLayer(1, true);	
				SetShowLayer(4, true);
				SetShowLayer(2, false);
				SetShowLayer(3, false);
				SetMessage(string.Empty);
				SetLoginButtonEnable(false);
				m_BT_MovieStart.gameObject.SetActive( false );
				break;
			// Starts resource loading directly. SetResourceLoad also sets layers 3 and 4 and moves
			// to the READY stage, so no tap is needed.
			case eState.INITIALIZE:
				SetShowLayer(4, false);
				SetResourceLoad();
				SetLoginButtonEnable(false);
				break;
			// Hides all four layers and opens the error box. Its OK button quits the game.
			case eState.ERROR:
				SetShowLayer(1, false);
				SetShowLayer(2, false);
				SetShowLayer(3, false);
				SetShowLayer(4, false);
				ShowErrMsgBox();
				break;
		}
	}

	/// <summary>
	/// Replays the stored auth type. JALVETIX reloads the saved credentials into the inputs first.
	/// EDITOR relies on whatever the form's Init prefilled. TWITTER and any type not listed do
	/// nothing.
	/// </summary>
	public void TryAutoLogin()
	{
		YUI.eAUTHTYPE lastType = YUI.Instance.GetLastAuthType();
        
        Debug.Log(" ======================================== MobileLoginDlg -> TryAutoLogin() -> last auth type = " + lastType);
        
		switch (lastType)
		{
			case YUI.eAUTHTYPE.eAUTHTYPE_EDITOR:
				Try_ID_Login(YUI.eAUTHTYPE.eAUTHTYPE_EDITOR);
				break;
			case YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE:
				LoginGoogleButton_Click();
				break;
			case YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK:
				LoginFacebookButton_Click();
				break;
			case YUI.eAUTHTYPE.eAUTHTYPE_GUEST:
				TryLoginGuest();
				break;
			case YUI.eAUTHTYPE.eAUTHTYPE_TWITTER:
					break;
			case YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX:
				SetUserID(PlayerPrefs.GetString("UserID", string.Empty));
				SetPassWD(YUI.GetSecurePrefString("UserPW", string.Empty));
				Try_ID_Login(YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX);
				break;
		}
	}

	/// <summary>
	/// The provider user ID is used as both account ID and password, and it is also the key for the
	/// world-ID request.
	/// </summary>
	void GoogleAuthSuccess(int param)
	{
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = YUI.Instance.Google.GetUserID();
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = YUI.Instance.Google.GetUserID();

		AuthManager_Manager.Instance.Init();
		Connector.Instance.WorldID_Get( YUI.Instance.Google.GetUserID() );
	}

	/// <summary>
	/// Same sequence as the Google path, using the Facebook user ID. LoginFacebookButton_Click
	/// registers this callback.
	/// </summary>
	void FacebookAuthSuccess(int param)
	{
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = YUI.Instance.Facebook.GetUserID();
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = YUI.Instance.Facebook.GetUserID();

		AuthManager_Manager.Instance.Init();
		Connector.Instance.WorldID_Get( YUI.Instance.Facebook.GetUserID() );
	}

	/// <summary>
	/// Any provider failure returns to LOGIN. SetLayerType then shows the provider menu again.
	/// </summary>
	void YUIAuthFailed(int param)
	{
		m_state = eState.LOGIN;
		SetLayerType();
	}

	/// <summary>
	/// Saves the credentials under the type carried by the button, then logs in with the same type.
	/// </summary>
	void LoginButton_Click(UITextButton _obj)
	{
		YUI.eAUTHTYPE type = (YUI.eAUTHTYPE)_obj.data;
		YUI.SaveUserLoginInfo(type, GetUserID(), GetPassWD());
		Try_ID_Login(type);
	}

	/// <summary>
	/// The config check comes first, so a missing IP leaves state and inputs untouched. Otherwise
	/// it moves to WAIT and fills the account info. It sets the auth type and persists the ID and
	/// password, then ends with the same Init and WorldID_Get pair as the other paths.
	/// </summary>
	void Try_ID_Login(YUI.eAUTHTYPE _authType)
	{
		if (string.IsNullOrEmpty(TKConfig.I.AuthManager.Ip))
		{
			Main_UI_SystemMessage.ADDMessage("Failed to verify Conf. " + TKConfig.I.ErrorMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_2LINE);
			return;
		}
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		SetLoginButtonEnable(false);

		m_state = eState.WAIT;
		SetLayerType();
		
		string szUserId = GetUserID();
		string szUserPwd = GetPassWD();

		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = szUserId;
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = szUserPwd;

		YUI.Instance.SetAuthType(_authType);

		PlayerPrefs.SetString("UserID", szUserId);
		YUI.SetSecurePrefString("UserPW", szUserPwd);

		AuthManager_Manager.Instance.Init();
		Connector.Instance.WorldID_Get( szUserId );
	}

	/// <summary>
	/// Only a failure callback is registered here before the provider login starts.
	/// </summary>
	void LoginGoogleButton_Click()
	{
		if (string.IsNullOrEmpty(TKConfig.I.AuthManager.Ip))
		{
			Main_UI_SystemMessage.ADDMessage("Failed to verify Conf. " + TKConfig.I.ErrorMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_2LINE);
			return;
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		SetLoginButtonEnable(false);
		m_state = eState.WAIT;
		SetLayerType();

		YUI.Instance.RegistAuthFailedCallback(YUIAuthFailed, 0);
		YUI.Instance.Google.Login();
	}

	/// <summary>
	/// Registers both success and failure callbacks before the provider login, so either outcome
	/// comes back through this dialog.
	/// </summary>
	void LoginFacebookButton_Click()
	{
		if (string.IsNullOrEmpty(TKConfig.I.AuthManager.Ip))
		{
			Main_UI_SystemMessage.ADDMessage("Failed to verify Conf. " + TKConfig.I.ErrorMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_2LINE);
			return;
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		m_state = eState.WAIT;
		SetLoginButtonEnable(false);
		SetLayerType();

		YUI.Instance.RegistAuthSuccessCallback(FacebookAuthSuccess, 0);
		YUI.Instance.RegistAuthFailedCallback(YUIAuthFailed, 0);
		YUI.Instance.Facebook.Login();
	}
	
	/// <summary>
	/// Only OK is wired to this handler, but it still checks the value 1 before logging in. The
	/// confirmation closes either way.
	/// </summary>
	void LoginGuestPopupBtn_Click(UITextButton _obj)
	{
		int _data = (int)_obj.data; 
		if ( _data == 1 )
		{
			TryLoginGuest();
		}

		guestLoginInfo_Popup.isVisible = false;
	}

	/// <summary>
	/// Only opens the confirmation. Clk_LoginBtn hides the menu after this returns.
	/// </summary>
	void LoginGuestButton_Click()
	{
		guestLoginInfo_Popup.isVisible = true;
	}

	/// <summary>
	/// Records GUEST as the last type, so TryAutoLogin repeats it. The device ID serves as account
	/// ID, password and world-ID key. Unlike the other paths, it does not switch to WAIT or change
	/// layers.
	/// </summary>
	void TryLoginGuest()
	{
		if (string.IsNullOrEmpty(TKConfig.I.AuthManager.Ip))
		{
			Main_UI_SystemMessage.ADDMessage("Failed to verify Conf. " + TKConfig.I.ErrorMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_2LINE);
			return;
		}

		YUI.Instance.SetAuthType(YUI.eAUTHTYPE.eAUTHTYPE_GUEST);
		YUI.Instance.SetLastAuthType_Guest();

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = TsPlatform.Operator.GetMobileDeviceId();
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = TsPlatform.Operator.GetMobileDeviceId();

		AuthManager_Manager.Instance.Init();
		Connector.Instance.WorldID_Get( TsPlatform.Operator.GetMobileDeviceId() );
	}

	/// <summary>
	/// Does nothing until IntroDlg.introEnd is set. Otherwise it plays the click sound, hides the
	/// menu and reports a first-time-experience event to the two analytics plugins.
	/// </summary>
	void LoginGoogleGuestButton_Click()
	{
		if(!IntroDlg.introEnd)
		{
			return ;
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		SetLoginButtonEnable(false);
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("4_Open Login UI");
		AdBrixPluginIOS.FirstTimeExperience("4_Open Login UI"); 
	}

	/// <summary>
	/// JALVETIX takes its title from the text table. Any other type shows the enum name, for
	/// example eAUTHTYPE_EDITOR. The type is stored in the login button for LoginButton_Click.
	/// </summary>
	void LoginJalvetixButton_Click(YUI.eAUTHTYPE _authType)
	{
		if ( _authType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX )
		{
			valofelogin_Popup.m_La_Jalvetix_Title.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3056");
		}
		else
		{
			valofelogin_Popup.m_La_Jalvetix_Title.text = _authType.ToString();
		}
		loginMenu_Popup.isVisible = false;
		valofelogin_Popup.m_BT_Login.data = _authType;
		valofelogin_Popup.isVisible = true;
	}

	void LoginTwitterButton_Click()
	{
	}

	void LoginLineButton_Click()
	{
	}

	/// <summary>
	/// The signup page is picked by service code: dev and stage open the same page. Other codes
	/// pick by language, with Japanese getting its own page and every other language sharing one.
	/// </summary>
	void jalvetixSignUp_Click(UITextButton _obj)
	{
		string serviceCode = TKConfig.I.getServiceCode();
		if (serviceCode.Equals("dev"))
		{
			NrWebViewManager.I.OpenURL( "http://stage.signup.example/membership/signup?service_code=SERVICE_CODE&lang=ko" );
		}
		else if (serviceCode.Equals("stage"))
		{
			NrWebViewManager.I.OpenURL( "http://stage.signup.example/membership/signup?service_code=SERVICE_CODE&lang=ko" );
		}
		else
		{
			SystemLanguage systemLanguage = NrTSingleton<Language>.Instance.GetLanguage();
			switch (systemLanguage)
			{
				case SystemLanguage.Japanese:
					NrWebViewManager.I.OpenURL( "https://signup.example/membership/signup?service_code=SERVICE_CODE&lang=jp" );
					break;
				case SystemLanguage.ChineseTraditional:
					NrWebViewManager.I.OpenURL( "https://signup.example/membership/signup?service_code=SERVICE_CODE&lang=tw" );
					break;
				case SystemLanguage.ChineseSimplified:
				default:
					NrWebViewManager.I.OpenURL( "https://signup.example/membership/signup?service_code=SERVICE_CODE&lang=tw" );
					break;
			}
		}
	}

    void DomainListOnOff(IUIObject obj)
	{
	}

	void DomainListOff(IUIObject obj)
	{
	}

	/// <summary>
	/// Trims before storing. Does nothing if the ID input was never bound.
	/// </summary>
	public void SetUserID(string userid)
	{
        if (valofelogin_Popup.m_Label_ID != null)
		    valofelogin_Popup.m_Label_ID.value = userid.Trim();
	}

	/// <summary>
	/// Returns null when the input is unbound, and that null flows into Try_ID_Login and the prefs.
	/// Otherwise the value is trimmed, so " abc " becomes "abc".
	/// </summary>
	public string GetUserID()
	{
		if (valofelogin_Popup.m_Label_ID == null)
			return null; 

		return valofelogin_Popup.m_Label_ID.value.Trim();
            
	}

	/// <summary>
	/// Trims like SetUserID, so leading and trailing spaces are never kept in the input.
	/// </summary>
	public void SetPassWD(string passwd)
	{
        if (valofelogin_Popup.m_Label_Pwd != null)
		    valofelogin_Popup.m_Label_Pwd.value = passwd.Trim();
	}

	/// <summary>
	/// Returns null when unbound, otherwise the trimmed value. This value is what Try_ID_Login
	/// stores in the secure prefs.
	/// </summary>
	public string GetPassWD()
	{
		if (valofelogin_Popup.m_Label_Pwd == null)
			return null;

		return valofelogin_Popup.m_Label_Pwd.value.Trim();
	}

	/// <summary>
	/// A null or empty string is ignored, and the label keeps its previous text.
	/// </summary>
	public void SetVersionLabel(string s)
	{
        if (string.IsNullOrEmpty(s))
            return;

		m_Label_Version.text = s;
	}

	public void GetServerList(string strAuthKey)
	{
		TsLog.LogError("MobileLoginDlg.GetServerList enter");
	}

	/// <summary>
	/// The title, message and button text all come from the text table. The box is shown only if
	/// CreateOnce returns one.
	/// </summary>
	void ShowErrMsgBox()
	{
		MsgBoxUI msg = MsgBoxUI.CreateOnce(OnClick_ErrMsgBox_OK, null, NrTSingleton<TableTextBeforePatch>.Instance.GetText("22"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("21"));
		if (msg != null)
		{
			msg.SetButtonOKText(NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"));
			msg.Show();
		}
	}

	void OnClick_ErrMsgBox_OK(MsgBoxUI msg, object obj)
	{
		NrTSingleton<NrMainSystem>.Instance.QuitGame();
	}

	void AutoLogin()
	{
		TsLog.LogError("Enter MobileLoginDLG.AuthoLogin");
	}

	/// <summary>
	/// Enabling login buttons means only showing or hiding the provider menu. No individual button
	/// is touched.
	/// </summary>
	public void SetLoginButtonEnable(bool _enable)
	{
        loginMenu_Popup.isVisible = _enable;
	}

	/// <summary>
	/// An empty name clears the label without touching the movie text. Any other value, null
	/// included, is written to the label and pushes the launcher's total status to the movie text.
	/// </summary>
	public void SetUpdateFileName(string _name)
	{
		if (m_La_PatchExplain == null)
			return;

		if (string.Empty == _name)
		{
			m_La_PatchExplain.text = string.Empty;
		}
		else
		{
			m_La_PatchExplain.text = _name;
			NrTSingleton<NrUserDeviceInfo>.Instance.SetMovieText(NPatch.Launcher.Instance._status.totalStatus);
		}
	}

	/// <summary>
	/// Writes straight to the file bar with no clamping, so callers supply a fraction from 0 to 1.
	/// </summary>
	public void UpdateProgress(float delta)
	{
		m_PB_FilePatch.value = delta;
	}

	public void UpdateTotalProgress(float delta)
	{
		m_PB_FullPatch.value = delta;
	}

	/// <summary>
	/// The 100% movie text is set only when the system is already at the final version. The blink
	/// message is set in every case.
	/// </summary>
	public void SetPatchEnd()
	{
		SetMessageBlink();
		if (NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion == true)
		{
			NrTSingleton<NrUserDeviceInfo>.Instance.SetMovieText(string.Format("Patch {0}% Complete...", 100));
		}
	}

	public void SetMessage(string a_strText)
	{
		m_La_PressScreen.text = a_strText;
	}

	/// <summary>
	/// Activates the label and sets the table text. No timing or animation is set here.
	/// </summary>
	public void SetMessageBlink()
    {
		const string LOGINBLINK_MSG = "108";

		m_La_PressScreen.gameObject.SetActive(true);

		string text = NrTSingleton<TableTextBeforePatch>.Instance.GetText(LOGINBLINK_MSG);
		m_La_PressScreen.text = text;

        Debug.Log(string.Format("MobileLoginDlg::SetMessageBlink(), Text: {0}, state, {1}", text, m_La_PressScreen.gameObject.activeSelf.ToString()));
	}

    public void SetTextColorChange(float new_value)
    {
        // UILabel의 Color를 바꾸는 대신 알파 값만 바꾼다.. 워낙 예외적인 사항이라 별도 함수를 변경한다..

		m_La_PressScreen.alpha = new_value;
    }

	void SetLoginLabelChange(float new_value)
	{
	}

	/// <summary>
	/// Taps are ignored, with an error log, until the final version is confirmed.
	/// </summary>
	public void Click_TouchScreen()
	{
		if (NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion == false)
		{
			TsLog.LogError("Fail TouchScreen!! Is Not Final Version!!");
			return;
		}

		SetResourceLoad();
	}

	/// <summary>
	/// Disables only the button component, so the object stays visible but stops taking taps. A
	/// target frame rate of -1 restores Unity's platform default. The full bar is reset and the
	/// file bar and explanation label are hidden before the READY stage switch.
	/// </summary>
	private void SetResourceLoad()
	{
		SetShowLayer(4, false);
		SetShowLayer(3, true);
		m_DT_LoginEffect.gameObject.SetActive(true);


		m_BT_PressScreen.enabled = false;
		m_BT_PressScreen.gameObject.SetActive(true);

		Application.targetFrameRate = -1;

		if (NrTSingleton<NrCharacterManager>.Instance.IsGameWorld())
		{
		}

		string sTooltip = LOADING_TEXT_Manager.Get_Instance().GetRandomTooltip();
		m_La_Tooltip.text = sTooltip;
		m_La_Tooltip.gameObject.SetActive(true);

		m_PB_FullPatch.value = 0.0f;
		m_PB_FilePatch.gameObject.SetActive(false);
		m_La_PatchExplain.text = "데이터를 로딩중입니다... (임시)";
		m_La_PatchExplain.gameObject.SetActive(false);

		GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.READY);
	}

	/// <summary>
	/// Does nothing in the editor. Otherwise the movie plays at the current BGM volume, or at 0
	/// when BGM is muted.
	/// </summary>
	public static void PlayMovie()
	{
		if(TsPlatform.IsEditor == false)
		{
            string sURL = TKConfig.I.MovieAddress+"/LOHBI.mp4";

            // 현재 볼륨에 맞게 셋팅해서, 무비를 재생할 수 있게 조정

            float volume_BGM = 0f;
            if (TsAudio.IsMuteAudio(EAudioType.BGM))
                volume_BGM = 0;
            else
                volume_BGM = TsAudio.GetVolumeOfAudio(EAudioType.BGM);

            NrTSingleton<NrUserDeviceInfo>.Instance.PlayMovieURL(sURL, Color.clear, true, volume_BGM);
		}
	}

	void OpeningMovieStart()
	{
		MobileLoginDlg.PlayMovie();
	}

	/// <summary>
	/// Same as InitProgress, exposed for other callers.
	/// </summary>
	public void ResetProgress(float fMax)
	{
		InitProgress(fMax);
	}

	/// <summary>
	/// fMax should be positive, because SetProgressValue divides by it.
	/// </summary>
	void InitProgress(float fMax)
	{
		m_fProgressMax = fMax;
		m_fProgressValue = 0.0f;

		m_PB_FullPatch.value = 0.0f;
	}

	/// <summary>
	/// Works only after the patch has ended. Values above the maximum are clamped but values below
	/// zero are not. With a maximum of 200, an input of 250 clamps to 200 and fills the bar, while
	/// 50 gives 0.25.
	/// </summary>
	public void SetProgressValue(float fValue)
	{
		if (NPatchLauncherHandler_forInGame.IsPatchEnd)
		{
			if (fValue > m_fProgressMax)
				fValue = m_fProgressMax;

			m_fProgressValue = fValue;

			m_PB_FullPatch.value = m_fProgressValue / m_fProgressMax;
		}
	}

	public float GetProgressValue()
	{
		return m_fProgressValue;
	}

	/// <summary>
	/// Reports the base form's visibility, not any popup's.
	/// </summary>
	public bool IsSHow()
	{
		return isVisible;
	}
}
