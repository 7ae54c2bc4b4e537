/*
 * Coordinates login through Facebook, Google and Jalvetix behind one lazily created YUI component
 * that survives scene loads. Each provider's Login clears the shared completion flag. Its result
 * later comes back through SetAuthCheckEnd(result, type), which records the result, runs the
 * single registered success or failure callback, marks the check finished and clears both
 * callbacks. Login details are stored in PlayerPrefs, with the password TripleDES-encrypted under
 * a key derived on first Instance access. Link mode stages another account's credentials until
 * ApplyLinkModeInformation copies them into the character account data and saves them.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

using System.IO;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using JalvetixForUnity;

public class YUI : MonoBehaviour
{
	/// <summary>
	/// PLAYERPREF_USERPWD goes through SetSecurePrefString, which stores the value under a name
	/// derived from this key's MD5 hash rather than under the key itself.
	/// </summary>
	public const string		PLAYERPREF_USERID					= "UserID";
	public const string		PLAYERPREF_USERPWD					= "UserPW";
	public const string		PLAYERPREF_AUTHTYPE					= "YUI_LASTAUTHTYPE";

	/// <summary>
	/// These values are stored in PlayerPrefs as ints, so reordering or inserting members changes
	/// how saved values read back. NONE is 0, which is also the default when nothing is saved.
	/// </summary>
	public enum eAUTHTYPE
	{
		eAUTHTYPE_NONE	= 0,
		eAUTHTYPE_EDITOR,
		eAUTHTYPE_GOOGLE,
		eAUTHTYPE_FACEBOOK,
		eAUTHTYPE_GUEST,
		eAUTHTYPE_TWITTER,
		eAUTHTYPE_JALVETIX,
        eAUTHTYPE_JALVETIX_CHECK
	}

	public class YUI_LinkAccount
	{
		public eAUTHTYPE authtype;		
		public string userid;
		public string userpw;
	}

	/// <summary>
	/// This is the session's current method, kept apart from the persisted last type that
	/// GetLastAuthType reads.
	/// </summary>
	eAUTHTYPE authType					= eAUTHTYPE.eAUTHTYPE_NONE;
	/// <summary>
	/// This stays false while a provider login is pending and becomes true once
	/// SetAuthCheckEnd(result, type) reports an outcome.
	/// </summary>
	bool bIsAuthCheckEnd				= false;
	bool bAuthCheckResult				= false;

	public YUI_Facebook Facebook		= null;
	public YUI_Google Google			= null;
	public YUI_Jalvetix Jalvetix			= null;
	
	/// <summary>
	/// Only one success and one failure callback are held, and registering again replaces the
	/// earlier one. Each paired int is passed back unchanged when its callback fires.
	/// </summary>
	System.Action<int> authSuccessCallback;
    int authSuccessCallbackValue = 0;

    System.Action<int> authFailedCallback;
    int authFailedCallbackValue = 0;

	static GameObject Root_GameObject	= null;
	static YUI Inst						= null;

	/// <summary>링크 모드 여부</summary>
	bool isLinkAccountMode					= false;

	/// <summary>링크 모드 정보</summary>
	public static YUI_LinkAccount linkAccountInfo	= null;

	/// <summary>
	/// This TripleDES key is assigned only when Instance first creates the component, so the secure
	/// pref methods need Instance to have been accessed first.
	/// </summary>
	static byte[] _secret;

	public static YUI Instance
	{
		get
		{
			// Instance does not call Initialize, so the provider fields stay null until a caller
			// runs it.
			if( Inst == null )
			{
				Root_GameObject				= new GameObject("YUI");
				Inst						= Root_GameObject.AddComponent<YUI>();
				DontDestroyOnLoad(Root_GameObject);

				string key = "YOUR_SECRET_KEY";
				// MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
				System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
				_secret = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
			}

			return Inst;
		}
	}

	/// <summary>
	/// Each call creates fresh provider objects and link info, dropping any earlier provider state.
	/// It also clears registered callbacks, so callbacks must be registered after this call.
	/// </summary>
	public void Initialize()
	{
		Facebook						= new YUI_Facebook();
		Google							= new YUI_Google();
		Jalvetix							= new YUI_Jalvetix();
		linkAccountInfo					= new YUI_LinkAccount();

		Google.Initialize();
		Facebook.Initialize();
		Jalvetix.Initialize();

		bIsAuthCheckEnd					= false;
		bAuthCheckResult				= false;
		isLinkAccountMode				= false;
		ClearCallback();
	}

	public void Logout()
	{
		// Saving NONE with empty strings makes GetLastAuthType return NONE. The password is stored
		// as an encrypted empty string rather than deleted. Provider logouts run only outside the
		// editor.
		SetAuthType(eAUTHTYPE.eAUTHTYPE_NONE);
		SaveUserLoginInfo(eAUTHTYPE.eAUTHTYPE_NONE, string.Empty, string.Empty);
		if (!TsPlatform.IsEditor) {
            Facebook.Logout();
            Google.Logout();
			Jalvetix.Logout();
		}
	}

	public eAUTHTYPE GetAuthType()
	{
		return authType;
	}

	public void SetAuthType( eAUTHTYPE _authType )
	{
		authType = _authType;
	}

	public bool GetIsLinkMode()
	{
		return isLinkAccountMode;
	}

	/// <summary>로그인시 인증방법(타입, 계정정보)을 저장(링크모드)</summary>
	public void SetLinkModeInformation(eAUTHTYPE authType, string userid, string passwd)
	{
		// This writes into the existing linkAccountInfo, which starts null until Initialize or
		// ResetLinkMode creates it.
		linkAccountInfo.authtype	= authType;
		linkAccountInfo.userid		= userid;
		linkAccountInfo.userpw		= passwd;
		isLinkAccountMode			= true;
	}

	/// <summary>링크모드 관련 초기화</summary>
	public void ResetLinkMode()
	{
		isLinkAccountMode			= false;
		// The object is replaced rather than cleared, so a reference taken earlier from
		// GetLinkModeInformation keeps its old values.
		linkAccountInfo				= new YUI_LinkAccount();
	}

	/// <summary>링크 모드 정보를 리턴</summary>
	public YUI_LinkAccount GetLinkModeInformation()
	{
		if(isLinkAccountMode)
		{
			return linkAccountInfo;
		}
		else
		{
			return null;
		}
	}

	/// <summary>링크 모드 정보를 적용</summary>
	public void ApplyLinkModeInformation()
	{
		// Values are copied out before ResetLinkMode replaces linkAccountInfo. The
		// isLinkAccountMode flag is not checked here.
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = linkAccountInfo.userid;
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = linkAccountInfo.userpw;

		YUI.Instance.SetAuthType( linkAccountInfo.authtype );

		SaveUserLoginInfo(linkAccountInfo.authtype, linkAccountInfo.userid, linkAccountInfo.userpw);

		ResetLinkMode();
	}

	public bool AuthCheckEnd()
	{
		return bIsAuthCheckEnd;
	}

	public void SetAuthCheckEnd( bool _bIsAuthCheckEnd )
	{
		bIsAuthCheckEnd = _bIsAuthCheckEnd;
	}

	public bool AuthResult()
	{
		return bAuthCheckResult;
	}
	
	/// <summary>
	/// Register callbacks before calling a provider Login. Facebook's Login reports success
	/// synchronously when a session already exists, which fires and clears the callback at once.
	/// </summary>
	public void RegistAuthSuccessCallback(System.Action<int> callback, int value)
	{
		authSuccessCallback = callback;
		authSuccessCallbackValue = value;
	}
	
	public void RegistAuthFailedCallback(System.Action<int> callback, int value)
	{
		authFailedCallback = callback;
		authFailedCallbackValue = value;
	}
	
	/// <summary>
	/// Steps run in this order: record the result, persist the type only on success, invoke the
	/// matching callback, mark the check finished, then clear both callbacks. So each registration
	/// fires at most once, and a callback registered from inside a callback is wiped. The authType
	/// parameter is only persisted and never assigned to the field.
	/// </summary>
	public void SetAuthCheckEnd( bool result, eAUTHTYPE authType )
	{
		// test only
		TsLog.LogError("SetAuthCheckEnd() : "+ result);
		bAuthCheckResult = result;
		
		if( result == true )
		{
			TsLog.LogError("SetAuthCheckEnd() true: " + authSuccessCallbackValue);			
			PlayerPrefs.SetInt(PLAYERPREF_AUTHTYPE, (int)authType);
			if(authSuccessCallback != null)
			{
				authSuccessCallback( authSuccessCallbackValue );
			}
		}
		else
		{
			TsLog.LogError("SetAuthCheckEnd() false: " + authSuccessCallbackValue);			
			if(authFailedCallback != null)
			{
				authFailedCallback( authFailedCallbackValue );
			}
		}
		
		SetAuthCheckEnd(true);
		
		ClearCallback();
	}

	public eAUTHTYPE GetLastAuthType()
	{
		// Reads the int saved by a successful SetAuthCheckEnd, SetLastAuthType_Guest or
		// SaveUserLoginInfo, with 0 (NONE) when the key is absent. An unknown int casts to an
		// unnamed enum value without error.
		int type = PlayerPrefs.GetInt(PLAYERPREF_AUTHTYPE, (int)eAUTHTYPE.eAUTHTYPE_NONE);
		return (eAUTHTYPE)type;
	}

	public void SetLastAuthType_Guest()
	{
		PlayerPrefs.SetInt(PLAYERPREF_AUTHTYPE, (int)eAUTHTYPE.eAUTHTYPE_GUEST);
	}
	
	/// <summary>
	/// Unlike SetAuthCheckEnd, this keeps the callback and leaves the end flag alone, so the same
	/// callback can fire again.
	/// </summary>
	public void OnAuthFailedCallBack()
	{
		if(authFailedCallback != null)
		{
			authFailedCallback( authFailedCallbackValue );
		}
	}
	
	private void ClearCallback()
	{
		authSuccessCallback = null;
		authFailedCallback = null;
		authSuccessCallbackValue = 0;
		authFailedCallbackValue = 0;
	}

	#region UserInfo SAVE/LOAD

	public static void SaveUserLoginInfo(eAUTHTYPE authType, string id, string pwd)
	{
		PlayerPrefs.SetInt(PLAYERPREF_AUTHTYPE, (int)authType);
		PlayerPrefs.SetString(PLAYERPREF_USERID, id);
		// Only the password goes through encryption, so _secret must already be set.
		SetSecurePrefString(PLAYERPREF_USERPWD, pwd);
	}

	public static void SetSecurePrefString(string _key, string _value)
	{
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] key = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_key));
		// The stored name is the key's MD5 hash turned back into a string through UTF-8.
		// GetSecurePrefString derives it the same way to find the entry.
		string secure_key = System.Text.Encoding.UTF8.GetString(key);

		byte[] encryptData = Encoding.UTF8.GetBytes(_value);

		TripleDES des = new TripleDESCryptoServiceProvider();
		des.Key = _secret;
		// This uses ECB mode with the provider's default padding, matching the decrypt path.
		// Example: a 5-byte value pads to one 8-byte block and is stored as 12 Base64 characters.
		des.Mode = CipherMode.ECB;

		ICryptoTransform desdencrypt = des.CreateEncryptor();
		byte[] resultArray = desdencrypt.TransformFinalBlock(encryptData, 0, encryptData.Length);
		string stringArray = Convert.ToBase64String(resultArray);
		PlayerPrefs.SetString(secure_key, stringArray);
	}

	public static string GetSecurePrefString(string _key, string default_valufe = "")
	{
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] key = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_key));
		string secure_key = System.Text.Encoding.UTF8.GetString(key);

		string encryptedData = PlayerPrefs.GetString(secure_key, default_valufe);

		// The default is returned both when nothing is stored and when the stored text equals it.
		// Malformed stored data throws while decoding or decrypting.
		if (encryptedData.Equals(default_valufe))
		{
			return default_valufe;
		}
		byte[] decryptArray = Convert.FromBase64String(encryptedData);

		TripleDES des = new TripleDESCryptoServiceProvider();
		des.Key = _secret;
		des.Mode = CipherMode.ECB;
	
		ICryptoTransform desdencrypt = des.CreateDecryptor();
		byte[] resultArray = desdencrypt.TransformFinalBlock(decryptArray, 0, decryptArray.Length);

		string stringArray = Encoding.UTF8.GetString(resultArray);
		return stringArray;
	}

	#endregion UserInfo SAVE/LOAD

#region 안드 중복 end

	/// <summary>
	/// This method has the single-string signature that Unity's SendMessage can target on the YUI
	/// GameObject. It does nothing while the account dialog is shown; otherwise it re-enables the
	/// mobile login dialog and reopens it in LOGIN state.
	/// </summary>
	void _OnUserCancel(string msg)
	{
		Debug.LogError("_OnUserCancel : " + msg);

		if( NrTSingleton<UnityForms.FormsManager>.Instance.IsShow( G_ID.DIALOG_ACCOUNT_DLG ) == true )
		{
			return;
		}

		MobileLoginDlg dlg = UIMgr.Instance.Get<MobileLoginDlg>( G_ID.DLG_MOBILE_LOGIN );
		if( dlg != null )
		{
			dlg.SetLoginButtonEnable(true);
			dlg.SetType(MobileLoginDlg.eState.LOGIN);
			dlg.container.Open<MobileLoginDlg>();
		}
	}

	void _OnReceiveGooglePlusID(string id)
	{
		Debug.Log("_OnReceiveGooglePlusID : received");
		Google.googlePlusID = id;
		// Success is reported before Play Games sign-in, so the registered callbacks fire and are
		// cleared here. A second success report from Login_GPGS then finds no callbacks.
		SetAuthCheckEnd(true, YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE);

		Instance.Google.Login_GPGS();

		// A normal login uses the Google ID as both user ID and password and requests the world
		// ID. A linking attempt only ends the linking flag.
		if (!Instance.Google.isTryLinking) {
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID = Instance.Google.GetUserID();
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword = Instance.Google.GetUserID();
			AuthManager_Manager.Instance.Init();
			ValtaNix.AuthManager.Connector.Instance.WorldID_Get(Instance.Google.GetUserID());
		}
		else {
			Instance.Google.isTryLinking = false;
		}
		
	}

	void _OnReceiveGooglePlusEmail(string email)
	{
		Debug.LogError("_OnReceiveGooglePlusEmail : " + email);
		Instance.Google.googlePlusEmail = email;
	}

	void OnAuthError(string msg)
	{
		Debug.LogError("OnAuthError : " + msg);
		// This fires the failure callback without clearing it or ending the check, and it also
		// cancels any linking attempt.
		Instance.OnAuthFailedCallBack();
		Instance.Google.isTryLinking = false;
	}

	void OnAuthResult(string msg)
	{
		Debug.Log("OnAuthResult : " + msg);
	}
#endregion
}

/// <summary>
/// Provider base class: a non-empty linkedUserID takes precedence in each shown subclass's
/// GetUserID.
/// </summary>
public class YUI_BASE
{
	protected string	linkedUserID = string.Empty;

	public YUI_BASE()
	{
		IsLinked = false;	
	}

	/// <summary>연동 여부</summary>
	public bool IsLinked
	{
		get;
		protected set;
	}
	
	public virtual void Initialize()
	{
	}
	
	public virtual void Login()
	{
	}
	
	public virtual void Logout()
	{
	}

	public virtual string GetUserID()
	{
		return string.Empty;
	}

	/// <summary>링크 되는 유저의 UserID를 설정</summary>
	public void SetLinkedUserID(string _linkedUserID)
	{
		linkedUserID = _linkedUserID;
		// A null or empty ID leaves IsLinked unchanged, and ClearLinkedUserID does not reset it.
		if(string.IsNullOrEmpty(linkedUserID) == false)
		{
			IsLinked = true;
		}
	}

	/// <summary>링크 되는 유저의 UserID 초기화</summary>
	public void ClearLinkedUserID()
	{
		linkedUserID = string.Empty;
	}
}
