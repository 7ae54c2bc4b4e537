/*
 * Runs the mobile login stage, from entering the scene up to the login server connection.
 * OnPrepareSceneChange resets shared flags and, on a relogin, reopens the intro and login dialogs.
 * OnEnter queues its tasks with StartTaskSerial: the relogin tasks, scene initialization, the
 * memory check, GUI setup, login authorization and scene finalization. Authorization shows
 * m_LoginDlg and picks manual or automatic login from the last stored auth type. EnableMobileLogin
 * and AutoServerSelect then choose a world server and pass "LoginMobileGUI" to MsgHandler.
 * LoginMobileGUI connects to the login server; the check coroutines wait on flags that message-box
 * callbacks set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using Teldetec.Framework.Stage;
using Teldetec.Framework.CoTask;
using GameMessage;
using GameMessage.Private;
using UnityForms;

public class StgLoginMobile : AStage
{
	/// <summary>
	/// Patch list path that _RequestPredownloadTables downloads.
	/// </summary>
	const string FirstFilename = "final/package/first.patchlist.txt";
	const string FinalFilename = "final/package/final.patchlist.txt";

	MobileLoginDlg m_LoginDlg = null;
	DLG_Server_Select m_ServerListDlg = null;
	public bool	ExitFadeoutBGM = false;
	/// <summary>
	/// Set by _CheckPerformance or by the OK button of its message box; the coroutine keeps
	/// yielding until this is true.
	/// </summary>
	bool m_bCheckPerfermance = false; 
	/// <summary>
	/// Ends the polling loop in _CheckMemory once it becomes true.
	/// </summary>
	bool m_bCheckMemory = false;
	/// <summary>
	/// Time.time at which _CheckMemory next re-checks memory. It is seeded in OnEnter and moved 2
	/// seconds ahead after each optimization call.
	/// </summary>
	float m_fMemoryCheckTime = 0f;
	public bool isTryAutoLogin {
		get;
		private set;
	}
	/// <summary>
	/// When true, _RequestLoginAuthorize stops before showing the login dialog.
	/// </summary>
	bool m_bExpectConnectGooglePlay = false;
	
	public override Scene.Type SceneType()
	{
		return Scene.Type.LOGIN_MOBILE;
	}

	public override void OnPrepareSceneChange()
	{
		NrGlobalReference.Instance.IsEnableLog = false;

		Daily_RewardManager.SetShowEnd(false);
        Christmas_Daily_RewardManager.SetShowEnd(false);

		NrLoadPageScreen.isFirstLoading = true;
		ShowFormBehaviour.mainFrameShowEnd = false;
		ShowFormBehaviour.RecvTerritoryData = false;
		BillingManager.Instance.InitPass = false;

		// On relogin the dialog is loaded and set to LOGIN before it is opened, instead of waiting
		// for _RequestLoginAuthorize.
		if (NrTSingleton<NrMainSystem>.Instance.m_ReLogin == true)
		{
			UIMgr.Instance.Open<IntroDlg>(G_ID.DLG_MOBILE_INTRO, string.Empty);
			MobileLoginDlg loginDlg = UIMgr.Instance.Load<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
			if(loginDlg != null){
				loginDlg.SetType(MobileLoginDlg.eState.LOGIN);
				loginDlg.Open<MobileLoginDlg>();
			}
		}

		NrLoadPageScreen.StepUpMain(1);
		NrLoadPageScreen.ShowHideLoadingImg(false);

		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("====== {0}.OnEnter", GetType().FullName);

		// Seeding with the entry time lets the first polling pass of _CheckMemory act as soon as
		// the frame time has moved past entry.
		m_fMemoryCheckTime = Time.time;

		Scene.ChangeSceneType(SceneType());

		StageHelper.CommonTasks.ClearAssetBundleResources(true);

		if (TsPlatform.IsEditor == false)
		{
			NrTSingleton<TapjoyEventManager>.Instance.Initialize();
		}

		ChannalList_Login.GetInstance();
		TerritoryInfoManager.GetInstance();
		Item_Total_Manager.Get_Instance();
		DUNGEON_SECTION_Manager.Get_Instance();

		NrMainSystem.CameraSetting();

		// On relogin, _ReloginSetting queues its own tasks before the ones below, so they come
		// first in the serial queue.
		_ReloginSetting();

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
		StartTaskSerial(_CheckMemory());
		StartTaskSerial(StageHelper.CommonTasks.SetGUIBehaviourScene());   
		StartTaskSerial(_RequestLoginAuthorize());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));	
	}

	/// <summary>
	/// On Android, copies each listed file that is missing from temporaryCachePath out of the APK
	/// assets through a jar:file URL. It blocks until each request is done. On a request error it
	/// clears dir and stops copying the remaining files. On iPhone it only points dir at the Raw
	/// folder.
	/// </summary>
	IEnumerator _UnPackStreamAssets()
	{
		yield return true;

		string dir = string.Empty;
		string[] filesNeeded = new string[]{"51.mp4"};
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			dir = Application.dataPath + "/Raw/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			dir = Application.temporaryCachePath + "/";
			
			foreach(string basename in filesNeeded )  
			{
				if( !File.Exists (dir + basename) )
				{
					WWW unpackerWWW = new WWW("jar:file://" + Application.dataPath + "!/assets/" + basename);
					
					do{} 
					while( !unpackerWWW.isDone );
					
					if (!String.IsNullOrEmpty(unpackerWWW.error))
					{
						Debug.Log("Error unpacking 'jar:file://" + Application.dataPath + "!/assets/" + basename + "'");
						dir = string.Empty;
						break;
					}
					
					TsPlatform.Operator.WriteAllBytes(dir + basename, unpackerWWW.bytes);
				}
			}
		}
	}

	/// <summary>
	/// Waits on the XML download of the first patch list; the completion callback
	/// _FirstPatchListComplete does nothing.
	/// </summary>
	IEnumerator _RequestPredownloadTables()
	{
		yield return true;

		TsLog.Log ("------ _RequestPredownloadTables Start");
		
		WaitTask wTskXMLDownload = new WaitTask(StageHelper.CommonTasks.DonwloadStringXML(FirstFilename, _FirstPatchListComplete));
		
		yield return wTskXMLDownload;
		
		TsLog.Log("------ _RequestPredownloadTables End {0}", FirstFilename);
	}

	IEnumerator _PlayBGM()
	{
		yield return true;

		TsLog.Log ("------ _PlayBGM Start");
		
		NmMainFrameWork.AddBGM();

		yield return true;
	}

	void _FirstPatchListComplete(TsBundle.IDownloadedItem wItem, System.Object obj)
	{
	}

	/// <summary>
	/// Returns true only when the server version is higher. Example: local 3 and server 5 gives
	/// true; 5 and 5, or 6 and 5, give false.
	/// </summary>
	bool _CheckVersion(int nLocal, int nServer)
	{
		if (nLocal >= nServer)
			return false;

		return true;
	}


	/// <summary>
	/// Cancel callback for an intro message box; it quits the game.
	/// </summary>
	void _OnMessageBoxCancle(IntroMsgBoxUI a_cthis, System.Object a_oObject)
	{
		NrTSingleton<NrMainSystem>.Instance.QuitGame();
	}

	public override void OnExit()
	{
		TsLog.LogWarning("====== {0}.OnExit", GetType().FullName);
	}

	protected override void OnUpdateAfterStagePrework() 
	{
	}

	/// <summary>
	/// ShowLoginDLG runs first so that m_LoginDlg is not null when TryAutoLogin is called on it.
	/// </summary>
	void TryAutoLogin()
	{
		ShowLoginDLG();
		m_LoginDlg.TryAutoLogin();
	}

    /// <summary>
    /// The first yield postpones the flag check by one frame. The dialog then stays in WAIT for one
    /// more frame before PreProcessLogin decides the login type.
    /// </summary>
    IEnumerator _RequestLoginAuthorize()
    {
        yield return true;

        if (m_bExpectConnectGooglePlay)
            yield break;

        ShowLoginDLG();
        m_LoginDlg.SetType(MobileLoginDlg.eState.WAIT);
        yield return true;
        PreProcessLogin();
    }

	/// <summary>
	/// eAUTHTYPE_NONE means no earlier authentication was stored, so the dialog opens for manual
	/// login. Any stored type goes through TryAutoLogin instead.
	/// </summary>
	public void PreProcessLogin ()
	{
		NrLoadPageScreen.LoginLatestAvatar = false;

		ShowLoginDLG();
		YUI.eAUTHTYPE prevoiuesLoginType = YUI.Instance.GetLastAuthType ();
		if (YUI.eAUTHTYPE.eAUTHTYPE_NONE == prevoiuesLoginType ) 
		{
			m_LoginDlg.SetType (MobileLoginDlg.eState.LOGIN);
			m_LoginDlg.container.Open<MobileLoginDlg> ();
		}
		else TryAutoLogin ();
	}

    public void ShowLoginDLG()
    {
        // Reopens the dialog if it was never opened or has been destroyed (closed, or its layout
        // gone with a scene loaded whole), so callers can rely on m_LoginDlg being set afterwards.
        if (m_LoginDlg == null || (m_LoginDlg != null && m_LoginDlg.isDestory) || m_LoginDlg.container.formUI == null)
        {
            m_LoginDlg = UIMgr.Instance.Open<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
        }
    }


	#region [LOGIN INTERFACE]

	/// <summary>
	/// Returns true whether or not the connection succeeds; the outcome appears only in the log.
	/// </summary>
	public bool LoginMobileGUI()
	{
		Debug.Log (" ================== CALL LoginMobileGUI()");
		// LoginServer 접속 시도	
		if (PROTOCOL.BaseNet_Login.GetInstance().ConnectLoginServer())
		{
			TsLog.Log("[Login] ==========LoginServer connected!!==========");
		}
		else
		{
			TsLog.LogError("[Login] ==========LoginServer not connect!!==========");
		}
		return true;
	}

	/// <summary>
	/// Language selection takes priority and returns at once. Otherwise the editor uses a stored
	/// server or a server list, and a device selects the server automatically. The login dialog is
	/// hidden on every path except the editor's direct connection.
	/// </summary>
	public bool EnableMobileLogin()
	{
		Debug.Log("[EnableMobileLogin] ====================");
		// The first start asks for the language, which opens the login's server choice.
		if (NrTSingleton<Language>.Instance.NeedLangSelect)
		{
			m_LoginDlg.Hide();
			NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.LANG_SELECT_DLG);
			return true;
		}
		if (TsPlatform.IsEditor)
		{
			Debug.Log("Editor Mode");
			// The editor connects straight away only when an IP and a port are both stored and
			// AutoLoginCheck is 1. In every other case it opens the server select dialog in Login
			// state.
			string ip = PlayerPrefs.GetString("WS_ServerIP", string.Empty);
			string port = PlayerPrefs.GetString("WS_ServerPort", string.Empty);
			
			if (!string.IsNullOrEmpty(ip) && !string.IsNullOrEmpty(port))
			{
				if (PlayerPrefs.GetInt("AutoLoginCheck", 0) == 1)
				{
					DLG_Server_Select.SetConnetServer(ip, port);
					MsgHandler.Handle("LoginMobileGUI");
				}
				else
				{
					m_LoginDlg.Hide();
					m_ServerListDlg = UIMgr.Instance.Open<DLG_Server_Select>((G_ID)G_ID.DLG_SERVER_SELECT, string.Empty);
					m_ServerListDlg.SetData(DLG_Server_Select.State.Login);
				}
			}
			else
			{
				m_LoginDlg.Hide();
				m_ServerListDlg = UIMgr.Instance.Open<DLG_Server_Select>((G_ID)G_ID.DLG_SERVER_SELECT, string.Empty);
				m_ServerListDlg.SetData(DLG_Server_Select.State.Login);
			}
		}
		else
		{
			Debug.Log("Device Mode");
			m_LoginDlg.Hide();
			AutoServerSelect();
		}
		return true;
	}
	
	/// <summary>
	/// Searches WorldServers for the entry whose Id equals AMHandler.worldID. The first match sets
	/// the character's server name, uses the server's port as the channel, sets the connection
	/// target and sends the login message. If nothing matches, nothing is set or sent.
	/// </summary>
	public void AutoServerSelect()
	{
		Debug.Log(">>> StgLoginMobile::AutoServerSelect() AMHandler.worldID = " + AMHandler.worldID);

		for (int i=0; i<TKConfig.I.WorldServers.Count; i++)
		{
			if (TKConfig.I.WorldServers[i].Id == AMHandler.worldID)
			{
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName	= TKConfig.I.WorldServers[i].Name;
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szChannel		= TKConfig.I.WorldServers[i].Port;

				DLG_Server_Select.SetConnetServer(TKConfig.I.WorldServers[i].Ip, TKConfig.I.WorldServers[i].Port);
				MsgHandler.Handle("LoginMobileGUI");
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// The editor passes at once. An Android device with fewer than 2 processors, or a
	/// third-generation iPad, gets an OK message box unless one is already visible. The loop then
	/// waits for _OnMessageBoxPerfermanceOK.
	/// </summary>
	IEnumerator _CheckPerformance()
	{
		yield return true;

		if ( TsPlatform.IsEditor )
		{
			m_bCheckPerfermance = true;

			yield break;
		}
		
		if(TsPlatform.IsAndroid == true
		   && SystemInfo.processorCount < 2)
		{
			if( UIMgr.Instance.IsVisible(G_ID.DLG_INTROMSGBOX) == false )
			{
				IntroMsgBoxUI MsgBox = UIMgr.Instance.Load<IntroMsgBoxUI>(G_ID.DLG_INTROMSGBOX, string.Empty);
				if (MsgBox != null)
				{
					string strTemp = NrTSingleton<TableTextBeforePatch>.Instance.GetText("108") + "\r\n\r\n" + NrTSingleton<TableTextBeforePatch>.Instance.GetText("109");
					MsgBox.SetBtnChangeName(NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"));
					MsgBox.SetMsg(new Action<IntroMsgBoxUI, System.Object>(_OnMessageBoxPerfermanceOK), null, null, null, NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"), strTemp, eMsgType.MB_OK);
					UIMgr.Instance.Open<IntroMsgBoxUI>(G_ID.DLG_INTROMSGBOX, string.Empty);
				}
			}
		}

		else if (!TsPlatform.IsEditor	
		         && TsPlatform.IsIPhone
		         && TsPlatform.iPhone.generation==TsPlatform.iPhoneGeneration.iPad3Gen)
		{
			if( UIMgr.Instance.IsVisible(G_ID.DLG_INTROMSGBOX) == false )
			{
				IntroMsgBoxUI MsgBox = UIMgr.Instance.Load<IntroMsgBoxUI>(G_ID.DLG_INTROMSGBOX, string.Empty);
				if (MsgBox != null)
				{
					string strTemp = NrTSingleton<TableTextBeforePatch>.Instance.GetText("108") + "\r\n\r\n" + NrTSingleton<TableTextBeforePatch>.Instance.GetText("109");
					MsgBox.SetBtnChangeName(NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"));
					MsgBox.SetMsg(new Action<IntroMsgBoxUI, System.Object>(_OnMessageBoxPerfermanceOK), null, null, null, NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"), strTemp, eMsgType.MB_OK);						
					UIMgr.Instance.Open<IntroMsgBoxUI>(G_ID.DLG_INTROMSGBOX, string.Empty);
				} 			
			}
		}
		
		else
		{
			m_bCheckPerfermance = true;
		}
		
		while (!m_bCheckPerfermance)
		{
			yield return true;
		}
	}

	/// <summary>
	/// On iPhone, when CheckMobilePerfomance fails, the loading image is shown and the loop calls
	/// memory optimization every 2 seconds until the check passes. It then hides the image and
	/// ends. Example: entry at 10.0, first pass at 10.02 optimizes, next check at 12.02.
	/// </summary>
	IEnumerator _CheckMemory()
	{
		yield return true;

		if ( TsPlatform.IsEditor )
		{
			m_bCheckMemory = true;
		}
		
		else if ( TsPlatform.IsIPhone
				  && !TsPlatform.Operator.CheckMobilePerfomance())
		{
			NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());
			NrLoadPageScreen.StepUpMain(1);
			NrLoadPageScreen.ShowHideLoadingImg(true);
		}
		else
		{
			m_bCheckMemory = true;
		}

		while(m_bCheckMemory == false)
		{
			if (m_fMemoryCheckTime < Time.time)
			{
				if (!TsPlatform.IsEditor
					&& TsPlatform.IsIPhone
					&& !TsPlatform.Operator.CheckMobilePerfomance())
				{
					TsPlatform.Operator.CallMemoryOptimization();
					
					m_fMemoryCheckTime = Time.time + 2.0f;
				}
				else 
				{
					m_bCheckMemory = true;
					NrLoadPageScreen.ShowHideLoadingImg(false);
				}
			}

			yield return true;
		}
	}

	/// <summary>
	/// Releases the wait loop in _CheckPerformance and closes the box.
	/// </summary>
	void _OnMessageBoxPerfermanceOK(IntroMsgBoxUI a_cthis, System.Object a_oObject)
	{
		m_bCheckPerfermance = true;
		a_cthis.Close();
	}


	/// <summary>
	/// Sets the flag that ends the _CheckMemory loop, then closes the box.
	/// </summary>
	void _OnMessageBoxMemoryOK(IntroMsgBoxUI a_cthis, System.Object a_oObject)
	{
		m_bCheckMemory = true;
		a_cthis.Close();
	}

	private void _ReloginSetting()
	{
		if(NrTSingleton<NrMainSystem>.Instance.m_ReLogin == true)
		{
			StartTaskSerial(LoadLoginSleep());
			StartTaskSerial(StageHelper.CommonTasks.LoadEmptyMainScene());
			StartTaskSerial(StageHelper.CommonTasks.MemoryCleaning(true, 8));
		}
	}

	/// <summary>
	/// Yields 10 times, which holds the relogin task queue for 10 frames.
	/// </summary>
	IEnumerator LoadLoginSleep()
	{
		int count = 0;
		
		while(count < 10)
		{
			count ++;
			yield return true;
		}
	}
}
