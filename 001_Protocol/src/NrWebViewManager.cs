/*
 * Opens game web pages either in an Android Java web view or in the external browser. Callers
 * first call Wait to store the action, the dialog flag and the user name. OpenUrlAndOtp then fills
 * a URL template from the domain table and opens it. OpenURL recreates a persistent
 * NrPlatformListener GameObject, creates the Java object and loads the page. OnWebCall and
 * OnAlertViewConfirmed close the view when the page signals it.
 */
using UnityEngine;
using Protocol.Plugin.Define;

public class NrWebViewManager : IWebViewListener
{
	private static NrWebViewManager Instance;

	public IWebViewListener WebListener;
	private bool IsWebViewOpened;
	private bool IsOpenWebViewDialog;
	private eWebViewAction WebviewAction;
	private AndroidJavaObject WebViewObject;
	private string UserName = string.Empty;

	/// <summary>
	/// Creates the shared instance on first access, with no locking.
	/// </summary>
	public static NrWebViewManager I
	{
		get
		{
			if (Instance == null)
				Instance = new NrWebViewManager();

			return Instance;
		}
	}

	/// <summary>
	/// bShowCloseButton is unused here; it reaches Java through LoadURL instead.
	/// </summary>
	void Init(bool bShowCloseButton)
	{
		WebViewObject = new AndroidJavaObject("com.cyletix.s2.korgoogle.WebViewManager");
	}

	void Destory()
	{
		if (WebViewObject != null)
		{
			WebViewObject.Call("DestoryWebPage");
		}
	}

	void SetMargins(int left, int top, int right, int bottom)
	{
		if (WebViewObject != null)
		{
			WebViewObject.Call("SetMarginsWebPage", left, top, right, bottom);
		}
	}

	void SetVisibility(bool v)
	{
	}

	void LoadURL(string url, bool bVisility, bool bAccessBack, bool bAppQuit, bool bShowCloseButton)
	{
		if (WebViewObject != null)
		{
			// Passes the listener type name, which is also the name of the GameObject created in
			// OpenURL.
			WebViewObject.Call("ConnectWebPage", typeof(NrPlatformListener).ToString(), url, bVisility, bAccessBack, bAppQuit, bShowCloseButton);
		}
	}

	public void OpenURL(string URL, IWebViewListener WebCall, bool bVisility, bool bAccessBack, bool bAppQuit, bool bShowCloseButton)
	{
		// Any earlier listener with this name is destroyed first, so only one exists at a time.
		GameObject go = GameObject.Find(typeof(NrPlatformListener).ToString());
		if (go != null)
		{
			GameObject.DestroyImmediate(go);
			Debug.Log("NrWebViewListener is Overlav destroy");
		}

		go = new GameObject(typeof(NrPlatformListener).ToString(), typeof(NrPlatformListener));
		GameObject.DontDestroyOnLoad(go);

		IsWebViewOpened = true;

		WebListener = WebCall;

		Init(bShowCloseButton);
		LoadURL(URL, bVisility, bAccessBack, bAppQuit, bShowCloseButton);

		SetVisibility(bVisility);
		SetMargins(0, 0, Screen.width, Screen.height);
	}

	void CloseWebView()
	{
		// The flag makes repeated close signals call Destory only once per open.
		if (IsWebViewOpened)
		{
			IsWebViewOpened = false;

			Destory();
		}
	}

	public bool OnWebCall(string WebCall)
	{
		// The match ignores case, so both "onClose" and "CLOSE" close the view.
		if (WebCall.ToLower().Contains("close"))
			CloseWebView();

        return true;
	}

	public void OnAlertViewConfirmed(string message)
	{
		if (message.Contains("창을 닫아주시기"))
			CloseWebView();
	}

    public void OnFinishCall(string message)
    {
    }

	public void OpenUrlAndOtp(char[] otp)
	{
		string bMultiMode = "N";
		string eWmodesel = "N";

		// Maps the stored action to two query flags; an unlisted action keeps "N" for both.
		switch (WebviewAction)
		{
			case eWebViewAction.open1vs1:
				bMultiMode = "N";
				eWmodesel = "N";
				break;
			case eWebViewAction.openCash:
				bMultiMode = "N";
				eWmodesel = "pay";
				break;
			case eWebViewAction.openIssue:
				bMultiMode = "Y";
				eWmodesel = "N";
				break;
			case eWebViewAction.openList:
				bMultiMode = "N";
				eWmodesel = "list";
				break;
			default:
				break;
		}

		string lan = "tw";
		Language.LANGUAGE_INDEX langIndex = (Language.LANGUAGE_INDEX)NrTSingleton<Language>.Instance.GetLanguageIndex();

		switch (langIndex)
		{
			case Language.LANGUAGE_INDEX.KOREAN:
				lan = "ko";
				break;
			case Language.LANGUAGE_INDEX.JAPANESE:
				lan = "jp";
				break;
			default:
				lan = "tw";
				break;
		}

		string userCode = "xhsg2_gl";

		// The template gets, in order: OTP, user name, version, device model, platform, the two
		// flags, user code and language. Only the middle four text values are URL-escaped.
		string url = string.Format(NrTSingleton<NrTableDomain>.Instance.GetURL(0, TKConfig.I.DomainKind), TKString.NEWString(otp), WWW.EscapeURL(UserName), WWW.EscapeURL(TKConfig.I.VersionText), WWW.EscapeURL(SystemInfo.deviceModel), WWW.EscapeURL(Application.platform.ToString()), bMultiMode, eWmodesel, userCode, lan);
		
		// 공백 제거
		url = url.Replace(" ", string.Empty);

		// The flag stored by Wait chooses between the in-app web view and the external browser.
		if (IsOpenWebViewDialog)
			OpenURL(url, true, true);
		else
			Application.OpenURL(url);
	}

	public void OpenURL(string URL, bool visible = true, bool accessback = true)
	{
		this.OpenURL(URL, this, visible, accessback, false, true);
	}

	public void Wait(eWebViewAction action, bool isWebView, string userName)
	{
		WebviewAction = action;
		IsOpenWebViewDialog = isWebView;
		UserName = userName;
	}
}
