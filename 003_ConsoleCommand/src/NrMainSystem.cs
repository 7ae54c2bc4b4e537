/*
 * Runs the game's main singleton loop. The constructor loads config if needed, registers packet
 * handlers and the form factory. Initialize sets up logging, text, the Main core, the GUI
 * behaviour and the bundle groups; it must run before Update and OnGUI, which call the Main core.
 * Each frame, Update drives packets, the core, reconnect logic, keep-alive and the world-scene war
 * managers. ReLogin and QuitGame tear down both sockets, clear shared game state and return to the
 * login stage or end the application.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.Zip;
using PROTOCOL;
using Teldetec.Framework;

//==========================================================================
//
//		NrMainSystem
//
//==========================================================================
public class NrMainSystem : NrTSingleton<NrMainSystem>
{

	public string m_strAuthSystem = string.Empty;
	public string m_strWorldServerIP = string.Empty;
	public string m_strWorldServerPort = string.Empty;
    public string m_strLatestCID = string.Empty;
    public BaseGUIBehaviour m_kBaseGUIBehaviour = null;

	// 기본 시스템 

    public Main m_kMainCore = null;
    /// <summary>
    /// Holds the latest character id set through SetLastestCID; ClearGameInfo resets it to 0.
    /// </summary>
    private long m_iCidStrToInt = 0;
    /// <summary>
    /// While this is true, ReLogin returns at once, so repeated calls do not tear down the game
    /// twice.
    /// </summary>
    public bool m_ReLogin = false;
    /// <summary>
    /// ReLogin sets this only when the relogin was not started by the user.
    /// </summary>
    public bool m_ReConnect = false;
	/// <summary>
	/// SendToken sets this only after the send call returns without throwing, so a failed send is
	/// retried on a later call.
	/// </summary>
	private bool m_bSendToken = false;
	
	public bool m_bIsAutoLogin = false;
	private bool m_bIsAlreadyFinalVersion = false;
	
	private NrMainSystem()
	{
		// Config is loaded only if not every part is loaded yet, so constructing again does not
		// reload it.
		if (!NrTSingleton<NrConfigFile>.Instance.IsLoadedAll())
		{
			NrTSingleton<NrConfigFile>.Instance.LoadData();
		}
		
		PROTOCOL.NrReceiveGame.RegisterReceivePacketFunction();
		NrTSingleton<UnityForms.FormsManager>.Instance.SetCreateFactory(new CCreateFormFactory_User());
	}
	
	public bool IsAlreadyFinalVersion
	{
		get { return m_bIsAlreadyFinalVersion; }
		set { m_bIsAlreadyFinalVersion = value; }
	}
	
    public void SetLastestCID(long _LastestCID)
    {
        m_iCidStrToInt = _LastestCID;
    }

    public long GetLastestCID()
    {
        return m_iCidStrToInt;
    }	
	
	public void Clear()
	{
	}
	
	public bool Initialize()
	{
        TsLog.Log("!!!!!!!!!!!!! NrMainSystem::Initialize 여러번 호출됨.");

        // Assert is passed as a delegate, so TsLog can surface assertions through a message box.
        TsLog.Instance.FirstInit(Assert);

		bool isEditor = Application.isEditor ? true : false;
        // The first flag is true only inside the editor; the other log types are always enabled.
        TsLog.EnableAllLogType(isEditor, true, true, true, true);

        NrDebugInspector.SetLevelRangeMinMax(0, 0);
        NrDebugInspector.SetEnableWiseDebug(true);
        NrDebugInspector.SetDebugLevelType(NrDebugInspector.eDebugLevelType.Max);

        NrTSingleton<NrTextMgr>.Instance.Start();	// 각종 Text 매니져 시작.
        NrTSingleton<tk2dManager>.Instance.Initialize();

		// m_kMainCore stays null until this runs; OnGUI calls it unguarded, and so does Update
		// whenever no black packet handler is needed.
		m_kMainCore = new Main();		// 전체 프로그램 동작.
		m_kMainCore.Start();
		
		m_kBaseGUIBehaviour = new BaseGUIBehaviour();
		m_kBaseGUIBehaviour.Awake();	// GUI 호출 클래스.
        
        // Each named bundle group is pushed onto the bundle holder; currentStackName goes last.
        TsBundle.Holder.PushBundleGroup(Nr3DCharPreLoader.MonarchBundleStackName);
        TsBundle.Holder.PushBundleGroup(Nr3DCharPreLoader.MobBundleStackName);

        TsBundle.Holder.PushBundleGroup(UIMgr.UI_BundleStackName);

        TsBundle.Holder.PushBundleGroup(TsBundle.Option.IndependentFromStageStackName);
        TsBundle.Holder.PushBundleGroup(TsAudio.AssetBundleStackName);
        TsBundle.Holder.PushBundleGroup(TsBundle.Helper.WebFileBundleStackName);

        TsBundle.Holder.PushBundleGroup(TBSUTIL.EffectBundleStackName);

        TsBundle.Holder.PushBundleGroup(TsBundle.Option.currentStackName);
        
        return true;
	}
	
	public void Awake()
	{
		
	}
	
	
	
	#region Assert
	public void Alert(string msg)
	{
		TsLog.LogError("[경보] "+msg);
	}
	
		
	public void PopNotify(string msg)
	{
        // msg is appended as the query value, and the hosting web page's OpenNewPopUpUrl function
        // is asked to open the page at 300 by 200.
        string url = "popnotify.asp?" + "msg=" + msg;
        Application.ExternalCall("OpenNewPopUpUrl", url, 300, 200);
	}


	public void Assert(string msg)
	{
        // Shows a single assert message box with an OK button.
        MsgBoxUI kConfirm = MsgBoxUI.CreateOnce(null, null, "Assert", msg, eMsgType.MB_ASSERT, G_ID.COMM_MSGBOX);
		kConfirm.SetButtonOKText("OK");
	}
	#endregion
	
	private float m_fBICheckTime = 0.0f;
	/// <summary>
	/// Stays true until OnGUI, more than three seconds after the timer start, sees the login scene
	/// or a version form in the patch download scene.
	/// </summary>
	private bool  m_bNoneStage = true;

	public void Start()
	{
		m_fBICheckTime = Time.realtimeSinceStartup;
	}

	public void ShowBeginImage_mobile()
	{
		// Restarts the same three-second timer that OnGUI checks.
		m_fBICheckTime = Time.realtimeSinceStartup;
	}
	
	public enum MOVIE_STEP
	{
		NONE = 0,
		REQUEST = 1,
		START = 2,
		END = 3,
	}
	
	public MOVIE_STEP m_logo_mov_step = MOVIE_STEP.NONE;
	public GameObject m_OldPickChar = null;
	
	public void Update()
	{
		NrTSingleton<NrPacketInspector>.Instance.Update();

		// Only the Main core update is skipped while a form needs the black packet handler; all
		// other managers below still update.
		if( UnityForms.ShowFormBehaviour.NeedBlackPacketHandler() == false )
		{
			m_kMainCore.Update();
		}
		
        NrTSingleton<CMovingServer>.Instance.Update();

		NrTSingleton<CAutoRelogin>.Instance.Update();

		// Keep-alive packets are sent only after the user has logged in.
		if(NrGlobalReference.Instance.m_bUserLogined)
		{
			NrTSingleton<NrCharacterManager>.Instance.SendKeepAlive();
		}

        if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD))
        { 
            NrTSingleton<WarManager>.Instance.Update();

            NrTSingleton<OthersWarManager>.Instance.UpdateLineDrawTime();

            // UpdateAsync runs only when world data has finished showing and the world main dialog
            // is stopped, or when any dummy resource, first military or dummy monster mode is
            // active.
            if ((DrawUnitsBehaviour.WorldDataShowEnd && World_Main_Dlg.IsStop) ||
                (DummyResouceCollect.IsActive || FistMilitary.IsActive || DummyMonster.IsActive))
            {
                NrTSingleton<OthersWarManager>.Instance.UpdateAsync();
            }
        }
		NrTSingleton<UserData>.Instance.Update();

        NrTSingleton<ThiefManager>.Instance.Update();
		NrTSingleton<SeasonManager>.Instance.Update();
		NrTSingleton<NrEventInfoManager>.Instance.Update();
        Teldetec.Framework.Stage.StageSystem.Update();
	}
	
	public void LateUpdate()
	{

	}
	
	public void OnGUI()
	{

		if (m_bNoneStage)
		{
			// For example, with the timer set at 10.0 s, the check first passes after 13.0 s.
			if (m_fBICheckTime + 3 < Time.realtimeSinceStartup) // 3초가 넘어가면.
			{
				if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.NPATCH_DOWNLOAD) 
                {
                    if (NrTSingleton<UnityForms.FormsManager>.Instance.IsForm(G_ID.VERSION_DLG) || NrTSingleton<UnityForms.FormsManager>.Instance.IsForm(G_ID.VERSION_CANVAS))
					{
						m_bNoneStage = false;
					}
				}

                if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.LOGIN)
				{
					m_bNoneStage = false;
				}
			}
			
		}
		
        m_kMainCore.OnGUI();
		
		NrTSingleton<NrLogSystem>.Instance.OnGUI();
	}

	// 종료 
	public void QuitGame()
	{
		// The saved password and world server address are wiped before either branch, so the next
		// start cannot reuse them.
		Init_PlayerPrefInfo();
		
		// Off iPhone, both sockets are closed and the application quits; on iPhone it returns to
		// login instead, with the defaults a_bShow true and a_bByUser false.
		if(!TsPlatform.IsIPhone)
		{
			TsLog.LogError("Socket Quit >>> QuitGame() Android Only");
			BaseNet_Game.GetInstance().Quit();
			BaseNet_Login.GetInstance().Quit();

			Application.Quit();
		}
		else
		{
			ReLogin();
		}
	}
		
	// 로그인 
	public void ReLogin(bool a_bShow = true , bool a_bByUser = false)
	{
		if(m_ReLogin == true)
		{
			return;
		}

		TsLog.LogError("ReLogin! Move LoginStage");
		
		TsLog.LogError("Socket Quit >>> ReLogin a_bShow == " + a_bShow + " a_bByUser == " + a_bByUser);

        m_ReLogin = true;
		// A relogin not started by the user is marked as a reconnect.
		if(!a_bByUser)
		{
			NrTSingleton<NrMainSystem>.Instance.m_ReConnect = true;
		}
		BaseNet_Game.GetInstance().Quit();
		BaseNet_Login.GetInstance().Quit();
		// Auto-relogin is switched off so it does not start its own reconnect while the stage is
		// being torn down.
		NrTSingleton<CAutoRelogin>.Instance.SetActivity(false);
		TsBundle.Option.SetPause(false);
		
		ClearGameInfo(a_bShow);
        // The stage stack is cleared before moving, so LOGIN is entered without earlier stages
        // left under it.
        GameMessage.Private.FacadeHandler.ClearStageStack();
        GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.LOGIN);
		
		// Managed objects are collected and finalized first, so assets held only by them can be
		// freed by UnloadUnusedAssets.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		
		Resources.UnloadUnusedAssets();
	}

    public void ClearGameInfo(bool a_bIsClear)
    {
        UIMgr.Instance.CloseAll();

        SetLastestCID(0);
        SingletonCollect.Clear();

        BASE_EFFECT_UNIT_Manager.GetInstance().Clear();

        Territory_Total_Manager.Get_Instance().Territory_Total_Manager_Clear();
        
        EventTriggerDungeonManager.Instance.Claer();
        EventTriggerLoader.Clear();

        // Clearing these flags stops Update from calling OthersWarManager.UpdateAsync for these
        // modes.
        DummyResouceCollect.IsActive = false;
        DummyMonster.IsActive = false;
        FistMilitary.IsActive = false;
        SubGeneral.IsActive = false;

        DummyItemUpgrade.IsActive = false;
        DummyItemMerge.IsActive = false;
        // FistMilitary is cleared through its Instance before that Instance's object is destroyed
        // below.
        FistMilitary.Instance.Clear();
        
        // GameObject.Destroy takes effect at the end of the frame, not immediately.
        GameObject.Destroy(DummyResouceCollect.Instance.gameObject);
        GameObject.Destroy(DummyMonster.Instance.gameObject);
        GameObject.Destroy(FistMilitary.Instance.gameObject);
        GameObject.Destroy(EventTriggerDungeonManager.Instance.gameObject);

        WarAmbientSound.ReleaseAll();
    } 


	public BaseGUIBehaviour GetGUIBehaviour()
	{
		return m_kBaseGUIBehaviour;
	}
	
	public void QuitApplication(MsgBoxUI MsgBox , object a_Object)
	{
		QuitGame();
	}

	public void GarbageCollection()
	{
		//적당한 위치에서 System.GC.Collect();호출하면 메모리 확보.
		System.GC.Collect();
	}
	
	public void OnApplicationPause()
	{
		// GetForm returns null when the NPC talk form is not open, so Clear runs only on an open
		// form; CloseForm is called either way.
		NpcTalkUI_DLG form = (NpcTalkUI_DLG)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.NPCTALK_DLG);
		if(form != null)
		{
			form.Clear();
		}
		
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.NPCTALK_DLG);
        EventTriggerDungeonManager.Instance.ActionTrigger_Pause();
	}
	
	void SendToken()
	{
		// The token is sent at most once, only outside the editor, only with the CDN flag set and
		// a character id other than 0, and only when the device returns a non-empty token.
		if(m_bSendToken == false && TsPlatform.IsEditor == false)
		{
			if(NrGlobalReference.Instance.bIS_CDN == true && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID != 0)
			{
				string deviceToken = string.Empty;
				
				deviceToken = TsPlatform.Operator.GetDeviceToken();
				if(deviceToken != null && !string.IsNullOrEmpty(deviceToken))
				{
					try
					{
						PROTOCOL.SendPacket.GetInstance().DevicetokenSetSendPacket(deviceToken);
						m_bSendToken = true;
					}
					catch(System.Exception e)
					{
						TsLog.LogWarning("DEVICETOKEN SEND FAILED TOKEN= {0}\n{1}", deviceToken, e.Message);
					}
				}
			}
		}
	}



	public void Init_PlayerPrefInfo()
	{
		// The password goes through the secure pref helper; server IP and port go through
		// PlayerPrefs, and Save writes them to storage.
		YUI.SetSecurePrefString("UserPW", string.Empty);
		PlayerPrefs.SetString("WS_ServerIP", string.Empty);
		PlayerPrefs.SetString("WS_ServerPort", string.Empty);
		PlayerPrefs.Save();
	}


    #region Camera Check

    public static void CameraSetting()
    {
        // If a main camera exists it only receives the controller; otherwise a new one is built.
        if (Camera.main != null && Camera.main.gameObject != null)
        {
            Camera.main.gameObject.AddComponent<DefaultCameraController>();
        }
        else
        {
            NrMainSystem.CheckAndSetReLoginMainCamera();
        }
    }

    public static void CheckAndSetReLoginMainCamera()
    {
        // Unity's bool conversion is false for both null and destroyed objects.
        if (false == Camera.main || false == Camera.main.gameObject)
        {
            GameObject main_camera = new GameObject("Main Camera");
            main_camera.AddComponent<Camera>();
            // The tag is set before the lines below, because Camera.main finds the new camera only
            // through the MainCamera tag.
            main_camera.tag = "MainCamera";
            main_camera.transform.position = new Vector3(0, 1, -10);
            Camera.main.backgroundColor = Color.black;
            Camera.main.gameObject.AddComponent<DefaultCameraController>();
        }

    }
    #endregion
};
