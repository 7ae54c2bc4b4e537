/*
 * Drives the game's startup and lifetime from one MonoBehaviour. On the first run, Awake loads
 * config, sets the frame rate, starts the analytics sessions and hands the first stage to the
 * stage system, while Start fades the welcome text every frame until Is1stRunPassed turns true.
 * LateUpdate and OnGUI always forward to NrMainSystem, and Update does too once the first run has
 * passed. Pause, focus and quit callbacks keep a paused flag in PlayerPrefs, schedule a
 * resource-full local push and close sockets. The public string methods receive platform values
 * such as server address, battery state, SMS text and push tokens.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _2D;
using UnityForms;
using IgaworksUnityAOS;
using Protocol.Plugin.Define;
using ValtaNix;

public class NmMainFrameWork : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////
	// 로고화면 이미지 페이드 인 아웃
	//////////////////////////////////////////////////////////////////////////
	private const float FADE_IN_OUT_CYCLE = 6.0f; // fade in out로 이미지를 전환하는 주기
	private const float FADE_OUT_LIMIT = 0.6f;  // 최소한으로 유지할 이미지 Alpha 값
	/// <summary>
	/// The sentinel float.MinValue means the fade has not started yet; FadeAlpha replaces it with
	/// the real time of its first call.
	/// </summary>
	private float m_startFadeTime = float.MinValue;

	/// <summary>
	/// When set, OnApplicationPause ignores a pause outside the LOGIN scene.
	/// </summary>
	public static bool isPause = false;
	/// <summary>
	/// Unlike isPause, this flag blocks pause handling in every scene, including LOGIN.
	/// </summary>
	public static bool dontPause = false;            // 백그라운드 처리 방지

	// welcome2
	GameObject	m_WelcomeImage = null;
	GUITexture	m_WelcomeText = null;

	public bool m_AutoLoginCheck = false;
	public bool m_EventTriggerPass = false;

	/// <summary>
	/// Last screen size used for layout. Because it starts at zero, the first OnRenderObject call
	/// always runs ResizeWelcomeImage.
	/// </summary>
	int m_ScreenWidth = 0;
	int m_ScreenHeight = 0;

	/// <summary>
	/// Set by OnReceivedFCMToken, which also writes it to fcm_token.txt in the persistent data
	/// path.
	/// </summary>
	public string FCM_TOKEN = string.Empty;

	/// <summary>
	/// PlayerPrefs key set to 1 while paused and reset to 0 on resume, on quit and in
	/// OnApplicationTerminate.
	/// </summary>
	static public readonly string APP_PAUSED_PREFS_KEY = "s2_app_paused";

	/// <summary>
	/// While this is false, Awake runs the one-time boot, Start keeps fading the welcome text and
	/// Update drives the stage system instead of NrMainSystem.
	/// </summary>
	public static bool Is1stRunPassed { get; set; }

	/// <summary>
	/// Sizes the texture to rate times the screen width, keeps its aspect ratio, centres it and
	/// writes the result into pixelInset. Example: a 1024x512 texture on a 1280x720 screen at rate
	/// 1 gives width 1280, height 640, x 0 and y 40. A missing texture returns a rect of all -1 and
	/// leaves pixelInset unchanged.
	/// </summary>
	private Rect StretchOrAlign(GUITexture guiTexture, float rate = 1.0f)
	{
		if (null == guiTexture || null == guiTexture.texture)
			return new Rect(-1f, -1f, -1f, -1f);

		int width = guiTexture.texture.width;
		int height = guiTexture.texture.height;

		Rect rect = new Rect();
		float ty = (float)height / (float)width;

		rect.width = Screen.width * rate;
		rect.height = Screen.width * ty * rate;
		rect.x = (Screen.width - rect.width) * 0.5f;	// center
		rect.y = (Screen.height - rect.height) * 0.5f;	// center

		guiTexture.pixelInset = rect;
		return rect;
	}

	/// <summary>
	/// Does nothing while the mobile login dialog exists; otherwise the focus state is passed to
	/// NrGlobalReference after the audio call.
	/// </summary>
	private void OnApplicationFocus(bool bFocus)
	{
		MobileLoginDlg mobileLoginDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN);
		if (null != mobileLoginDlg) return;

		if (bFocus)
		{
			StageHelper.CommonTasks.MuteAudioOnOff(false);
		}
		else
		{
			StageHelper.CommonTasks.MuteAudioOnOff(false);
		}

		NrGlobalReference.Instance.SetFocused(bFocus);
	}

	void Awake()
	{
		FrameSizeManager.Instance().ResizeScreen();

		if (TsPlatform.IsIPhone || TsPlatform.IsIPad())
		{	
			// The null check keeps a second iOS receiver component from being added to this
			// object.
			if (gameObject.GetComponent<iOSMessageReceiver>() == null)
				gameObject.AddComponent<iOSMessageReceiver>();
		}

		// The boot steps below run only before the first run is marked passed, so a later Awake
		// does not repeat them.
		if (Is1stRunPassed == false)
		{
			Set_PlayerPrefs();	// PlayerPrefs 값 초기화

			// Routes text manager output to the log view.
			NrTSingleton<NrTextMgr>.Instance.m_tsTMgr.OutputdelegateConnect(NrTSingleton<NrLogView>.Instance.AddMessage);	

			// Loads config only if it is not already fully loaded.
			if (false == NrTSingleton<NrConfigFile>.Instance.IsLoadedAll())
				NrTSingleton<NrConfigFile>.Instance.LoadData();

			// The build settings and the served config (servers, versions) that login reads.
			TKConfig.I.Init();

			if ( null == TsImmortal.gameObject.GetComponent<ConsoleUI>() )
				TsImmortal.gameObject.AddComponent<ConsoleUI>();

			// Setting vSyncCount to 0 lets targetFrameRate, which is set to 100 next, govern the
			// frame rate.
			QualitySettings.vSyncCount = 0;
			ApplicationPerformanceSetMaximum();

			YUI.Instance.Initialize();
			NrTSingleton<NrMainSystem>.Instance.Awake();

			//////////////////////////////////////////////////////////////////////////
			// AdBrix 플러그인 초기화
			IgaworksUnityPluginAOS.InitPlugin();
			IgaworksCorePluginIOS.InitPlugin();

			// 세션 시작
			IgaworksUnityPluginAOS.Common.startApplication();
			IgaworksUnityPluginAOS.Common.startSession();

			// 신규유입 CPA 측정 시 필요한 1_App Start 정보
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("1_App Start");
			AdBrixPluginIOS.FirstTimeExperience("1_App Start");
			//////////////////////////////////////////////////////////////////////////

			// 앱 종료 메세지 알림창
			MonoBehaviour_Singleton<UIMgr>.Instance.exitMsgBoxCallback += OpenExitMsgBox;

			// PlayerPrefs 저장되어 있는 Volume 정보 가져오기(Engine 초기화 후 실행)
			System_Config_Dlg.SetVolume();

			// The welcome image object is destroyed during the first-run boot; ResizeWelcomeImage
			// looks it up again by name when it needs it.
			m_WelcomeImage = GameObject.Find("WelcomeImage");
			if( null != m_WelcomeImage )
			{
				Destroy(m_WelcomeImage);
				m_WelcomeImage = null;
			}

			// Hands the first stage to the stage system, which Update drives until Is1stRunPassed
			// becomes true.
			Teldetec.Framework.Stage.StageSystem.SetStartStage(new Stg1stSystemCheck());
		}
	}

	// PlayerPrefs에 정보를 셋팅 (DevBuild 기록 남기기 위해)
	private void Set_PlayerPrefs()
	{
		TsLog.Log("AutoLogin : {0}", m_AutoLoginCheck);

		// Booleans are stored as 1 or 0 because PlayerPrefs has no bool type.
		PlayerPrefs.SetInt("AutoLoginCheck", ((true == m_AutoLoginCheck) ? 1 : 0));
		PlayerPrefs.SetInt("eventtriggerpass", ((true == m_EventTriggerPass) ? 1 : 0));
	}

	// 이벤트 트리거 통과 여부 확인
	public static bool IsPassEventTrigger()
	{
		return false;
	}

	public static void ApplicationPerformanceSetMaximum()
	{
		Application.targetFrameRate = 100;
	}

	public static void ApplicationPerformanceSetMinimum()
	{
		// Every branch here ends with a target of 60 frames per second, whether the device is
		// charging, unplugged, Android or iPad.
		if (TsPlatform.IsBatteryUsing)
		{
			// 충전 중일 때는 수행 프레임을 높인다.
			if (TsPlatform.BatteryMode != TsPlatform.eBatteryMode.DISCONNECTED)
			{
				Application.targetFrameRate = 60;
				return;
			}
			else
			{
				Application.targetFrameRate = 60;
			}
		}
		else
		{
			// 배터리 밸런싱을 하지 않는 경우 아이패드일대만 프레임을 높임.
			if (TsPlatform.IsAndroid == true || TsPlatform.IsIPad() == true)
			{
				Application.targetFrameRate = 60;
				return;
			}
		}

		Application.targetFrameRate = 60;
	}

	public static void ReloadWorld()
	{
		// If the loading page is mid-animation, the reload is abandoned. Otherwise its cloud
		// effect is closed now and may be reopened at the end.
		DLG_Loadingpage mLoading = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE);
		if (mLoading != null)
		{
			if (mLoading.IsPlayingAnimation() == true)
				return;
			mLoading.EfCloud_Close();
		}

		// Saves the thief state before the UI is rebuilt.
		NrTSingleton<ThiefManager>.Instance.ThiefSave();

		// Looked up before the rebuild so the last step can tell whether a story battle dialog was
		// open.
		StoryModeBattleDlg dlg_storybattle = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
		if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD))
		{
			Form territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
			if (territory != null)
			{
				territory.Close();
			}
			// In the world scene, the main UI is rebuilt through ShowFormBehaviour, started
			// asynchronously when no instance exists yet.
			if (ShowFormBehaviour.instance == null)
			{
				ShowFormBehaviour.ShowMainUI_Async();
			}
			else
			{
				ShowFormBehaviour.instance.StartProcessMainUI();
			}
		}
		else
		{
			// Outside the world scene, the existing main UI form is hidden, re-bound with
			// SetComponent and shown again.
			EzForm mainUI = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAINUI_DLG);
			if (mainUI != null)
			{
				mainUI.Hide();
				mainUI.SetComponent();
				mainUI.Show();
			}
		}

		// The HUD is closed and then opened again so that it comes back fresh after the reload.
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.HUD);
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Hud_Dlg>(G_ID.HUD);

		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.SYSTEM_CONFIG_DLG);	// 캐릭터 거래 성공 시 환경설정 닫기 - 거래 성공 시 DB 초기화되기 때문에 무한 로딩
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.SYSTEM_MAIN_DLG);	// 캐릭터 거래 성공 시 환경설정 닫기 - 거래 성공 시 DB 초기화되기 때문에 무한 로딩

		// 환경설정, 시스템 종료 창 닫기/열기
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_Main_Dlg>(G_ID.SYSTEM_MAIN_DLG);
        // Both system dialogs, closed just above, are reopened here: the main dialog first, then
        // the config dialog.
        System_Config_Dlg config_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_Config_Dlg>(G_ID.SYSTEM_CONFIG_DLG);

		// The cloud effect is reopened only if a loading page existed at the start and no story
		// battle dialog was open.
		if (mLoading != null && dlg_storybattle == null)
		{
			mLoading.EfCloud_Open();
		}
    }

	/// <summary>
	/// Finds the welcome image and text by name when they are not cached, lays them out with
	/// StretchOrAlign and records the screen size so OnRenderObject can detect the next change.
	/// </summary>
	void ResizeWelcomeImage()
	{
		if (null == m_WelcomeImage)
		{
			m_WelcomeImage = GameObject.Find("WelcomeImage");
		}

		if (null != m_WelcomeImage)
		{
			GUITexture guiTexture
				= m_WelcomeImage.GetComponent<GUITexture>();

			if(null != guiTexture)
			{
				StretchOrAlign( guiTexture );

				Color color = guiTexture.color;
				color.a = 1;	// 로딩중에는 Alpha 처리하지 않는다.
				guiTexture.color = color;
			}
		}

		if (null == m_WelcomeText)
		{
			GameObject text_go = GameObject.Find("WelcomeText");
			
			if (null != text_go)
			{
				m_WelcomeText = text_go.GetComponent<GUITexture>();
			}
		}

		if( null != m_WelcomeText)
		{
			// The text is sized at 84% of the screen width, then its y is set to 9% of the screen
			// height instead of centred; for example, on a 720-pixel-high screen y becomes 64.8.
			Rect rect = StretchOrAlign(m_WelcomeText, 0.84f);
			rect.y = Screen.height * 0.09f;

			m_WelcomeText.pixelInset = rect;
		}

		m_ScreenHeight = Screen.height;
		m_ScreenWidth = Screen.width;
	}

	IEnumerator Start()
	{
		// Deletes any shader folder under the persistent data path, with its contents, before the
		// main system starts.
		string deletePath = Application.persistentDataPath + "/shader";
		if(Directory.Exists(deletePath))
			Directory.Delete(deletePath, true);

		NrTSingleton<NrMainSystem>.Instance.Start();

		// 로고화면
		// 퍼스트 런이 아니면 스플래쉬를 동작할 필요가 없다.
		// 해당 설정을 이루기 위해 코루틴을 포기한다.
		if (true == Is1stRunPassed)
			yield break;

		// Runs once per frame until Is1stRunPassed turns true. Yielding a value that is not a
		// yield instruction, such as true, makes Unity resume the coroutine on the next frame.
		while(false == Is1stRunPassed)
		{
			FadeAlpha(m_WelcomeText);
			
			yield return true;
		}

		// After the first run passes, the welcome image's children are deactivated, then the image
		// itself.
		if(null != m_WelcomeImage)
		{
			foreach(Transform child in m_WelcomeImage.transform)
			{
				child.gameObject.SetActive(false);
			}
			m_WelcomeImage.SetActive(false);
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// FadeInOut으로 이미지를 fade 합니다.
	//////////////////////////////////////////////////////////////////////////
	private void FadeAlpha(GUITexture guiTexture)
	{
		if (null == guiTexture)
			return;

		// The first call stamps the start time, so the fade always begins at alpha FADE_OUT_LIMIT.
		if (m_startFadeTime == float.MinValue)
			m_startFadeTime = Time.realtimeSinceStartup;

		float currentTime = Time.realtimeSinceStartup;

		Color color = guiTexture.color;
			
		float fadeProgress = currentTime - m_startFadeTime;
		fadeProgress /= (FADE_IN_OUT_CYCLE);
		fadeProgress %= (FADE_IN_OUT_CYCLE);

		// Within the first six seconds, progress runs from 0 to 1. Alpha holds at 0.6 until 1.8 s
		// (progress 0.3), falls to 0 at 3.9 s (progress 0.65, the cosine of π/2), and returns to
		// 0.6 at 6 s (progress 1, the absolute cosine of π).
		float normalizedPower = Mathf.Clamp(fadeProgress - 0.3f, 0.0f, 1.0f) / 0.7f;
		float alpha = Mathf.Abs(Mathf.Cos(normalizedPower * Mathf.PI)) * FADE_OUT_LIMIT;

		color.a = alpha;

		guiTexture.color = color;
	}

	void OnRenderObject()
	{
		// Compares against the size cached by ResizeWelcomeImage, so layout reruns only after the
		// screen size changes.
		if (m_ScreenHeight != Screen.height || m_ScreenWidth != Screen.width)
		{
			ResizeWelcomeImage();
		}
	}

	void Update()
	{
		if(TsPlatform.IsEditor)
		{
			// Editor-only shortcut: Ctrl+Shift+Q runs the pause path with true and then pauses the
			// editor.
			if (Input.GetKeyDown(KeyCode.Q) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift))
			{
				this.OnApplicationPause(true);
				Debug.Break();
			}
		}

		if(true == Is1stRunPassed)
			NrTSingleton<NrMainSystem>.Instance.Update();
		else
			Teldetec.Framework.Stage.StageSystem.Update();
	}

	void LateUpdate()
	{
		NrTSingleton<NrMainSystem>.Instance.LateUpdate ();
	}

	void OnGUI()
	{	
		NrTSingleton<NrMainSystem>.Instance.OnGUI();
	}

	void OnApplicationQuit()
	{
		// The login socket is closed on quit only when the LOGIN scene is current.
		if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.LOGIN))
		{
			TsLog.Log("Socket Quit >>> OnApplicationQuit & Current Scene is LOGIN");
			PROTOCOL.BaseNet_Login.GetInstance().Quit();
		}

		// Reset so that the saved flag reads "not paused" after a normal quit.
		PlayerPrefs.SetInt(APP_PAUSED_PREFS_KEY, 0); TsLog.LogError("App has quit.");
	}

	void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			// 리로그인 중에는 무시
			if (Teldetec.Framework.Stage.Scene.CurScene != Teldetec.Framework.Stage.Scene.Type.LOGIN)
			{
				// In the LOGIN scene, isPause is not checked, so a pause during re-login is still
				// handled. Any early return here also skips the PlayerPrefs write at the end.
				if (isPause)
					return;
			}

			if (dontPause)
				return;

			// The resource-full push is scheduled first, ahead of the main system pause, garbage
			// collection and socket shutdown.
			SetResourceFullPush();

			//adbrix 세션 종료 코드
			IgaworksUnityPluginAOS.Common.endSession();

			NrTSingleton<NrMainSystem>.Instance.OnApplicationPause();
			NrTSingleton<NrMainSystem>.Instance.GarbageCollection();

			TsLog.LogError("Socket Quit >>> OnApplicationPause::OnPause");
			// Notifications are switched off before the game socket quits.
			PROTOCOL.BaseNet_Game.GetInstance().SetNotifyMsg(false);
			PROTOCOL.BaseNet_Game.GetInstance().Quit();

		}
		else
		{
			//adbrix 세션 시작 코드
			IgaworksUnityPluginAOS.Common.startSession();
		}

		// Reached on resume and on pauses that were not returned early, storing 1 or 0.
		PlayerPrefs.SetInt(APP_PAUSED_PREFS_KEY, (pause ? 1 : 0)); TsLog.LogWarning("OnApplicationPause: " + pause);
	}

	// 게임 종료 메세지 알림창 열기
	public void OpenExitMsgBox()
	{
		// Registered as the exit callback in Awake. The four texts come from the pre-patch text
		// table by key, and SetPromptingExit(true) is set before the box opens.
		MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG);
		if (msgBoxUI != null)
		{
			// 종료하시겠습니까?
			string strMention = NrTSingleton<TableTextBeforePatch>.Instance.GetText("22");
			// 게임을 종료합니다.
			string strContents = NrTSingleton<TableTextBeforePatch>.Instance.GetText("32");
			// 확인
			string strButtonOK = NrTSingleton<TableTextBeforePatch>.Instance.GetText("23");
			// 취소
			string strButtonCancel = NrTSingleton<TableTextBeforePatch>.Instance.GetText("26");
			msgBoxUI.SetButtonOKText(strButtonOK);
			msgBoxUI.SetButtonCancelText(strButtonCancel);
			msgBoxUI.SetMsg(BtnExitGame, null, BtnExitGameCancel, null, strMention, strContents, "", eMsgType.MB_OK_CANCEL);
			MonoBehaviour_Singleton<UIMgr>.Instance.SetPromptingExit(true);
			msgBoxUI.Open<MsgBoxUI>();
		}
	}

	// 실수로 종료확인 메세지 다이얼로그에서 확인버튼 클릭시
	public static void BtnExitGame(MsgBoxUI msg, System.Object obj)
	{
		// Closes both the game and login sockets before quitting the application.
		PROTOCOL.BaseNet_Game.GetInstance().Quit();
		PROTOCOL.BaseNet_Login.GetInstance().Quit();

		Application.Quit();
	}

	// 실수로 종료확인창에서 취소버튼 클릭
	public static void BtnExitGameCancel(MsgBoxUI msg, System.Object obj)
	{
		msg.Close();
	}

	// Resource Full 알림설정 되어있으면 게임 종료시 푸시 보냄
	private void SetResourceFullPush()
	{
		// Runs only outside the editor with the resource-full push option set. Scans every
		// territory cell for resource buildings and schedules one local push for the building that
		// fills last.
		if (!TsPlatform.IsEditor && System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.ResourceFull))
		{
			long fullTime = 0;
			int nBuildingUnique = 0;
			int nBuildingLevel = 0;
			int nMakeType = 0;

			for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); i++)
			{
				Building building = Common_Building_Manager.Get_UserBuilding(i);
				if (building == null)
					continue;

				nBuildingUnique = Common_Building_Manager.Get_UseBuildingUnique(i);
				nBuildingLevel = Common_Building_Manager.Get_Building_Level(i);
				nMakeType = Territory_Total_Manager.Get_Instance().Get_MakeType(nBuildingUnique, nBuildingLevel);

				if (nMakeType == (int)eMakeType.MAKE_RESOURCE)
				{
					int nMakeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(nBuildingUnique, nBuildingLevel);

					// 세율 처리
					nMakeCount = (int)NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue(nMakeCount, eGuildBuildingBuffType.EARN_MORE);

					int iSaveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(nBuildingUnique, nBuildingLevel);
					// Time to fill storage from empty; for example, a cap of 1000 and a make count
					// of 250 give 1000 / 250 * 3600 = 14400.
					long BaseFullTime = (long)((float)iSaveMaxCount / (float)nMakeCount * 3600f);
					// The acceleration window is clamped so it starts and ends no earlier than the
					// last collect time. That time is divided by 10,000,000 to match the scale of
					// the building's accel times.
					long AccelTime = building.StartAccelTime > Common_Building_Manager.Get_LastCollectTime(i) / 10000000 ? building.StartAccelTime : Common_Building_Manager.Get_LastCollectTime(i) / 10000000;
					long CompleteTime = building.EndAccelTime > Common_Building_Manager.Get_LastCollectTime(i) / 10000000 ? building.EndAccelTime : Common_Building_Manager.Get_LastCollectTime(i) / 10000000;
					long FullAccelTime = 0;
					// FullAccelTime is the accelerated span divided by AccelRate, capped at
					// BaseFullTime / AccelRate; it stays 0 when AccelRate is not positive.
					if( building.AccelRate > 0 )
						FullAccelTime = ( CompleteTime - AccelTime ) / building.AccelRate > BaseFullTime ? BaseFullTime / building.AccelRate : (CompleteTime - AccelTime) / building.AccelRate;

					long wholeFullTime = BaseFullTime - ( FullAccelTime * building.AccelRate - building.AccelRate );
					// Elapsed time since the last collection, floored at 0 when the collect time
					// is later than the current time.
					long LastCollectionTime = Plugin_Common.GetCurTime() - Common_Building_Manager.Get_LastCollectTime_Sec(i) < 0 ? 0 : Plugin_Common.GetCurTime() - Common_Building_Manager.Get_LastCollectTime_Sec(i);
					// 한 수입 건물 만탄시간 = 기본 만탄시간 - 가속 사용량 - (현재시간 - 마지막수금시간)
					long remainSec = (wholeFullTime - LastCollectionTime);
					// 가장 큰거 하나만
					if (remainSec > fullTime)
					{
						fullTime = remainSec;
					}
				}
			}

			// 0보다 크면 보내기 저장
			if (fullTime > 0)
			{
				// Local push id 1010 fires after fullTime. No push is scheduled when no resource
				// building has time remaining.
				NrUtil.SendLocalPush(1010, fullTime, NrTSingleton<TableText>.Instance.GetTextByInterface("3017"));
			}
		}
	}

	public void NotFoundCookie(string str)
	{
	}

	//Network
	public void AuthSystem(string strAuthSystem)
	{
		// Like the setters below, trims the received string and stores it on a singleton; only the
		// latest value is kept.
		NrTSingleton<NrMainSystem>.Instance.m_strAuthSystem = strAuthSystem.Trim();
		TsLog.Log(">>TsLog.Log>> AuthSystem : " + strAuthSystem);
	}

	public void SetUserID(string strID)
	{
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey = strID.Trim();
		TsLog.Log(">>TsLog.Log>> SetUserID");
	}

	public void SetLatestCID(string strCID)
	{
		NrTSingleton<NrMainSystem>.Instance.m_strLatestCID = strCID.Trim();
		TsLog.Log(">>TsLog.Log>> SetUserID : " + strCID);

		long iCID = 0;
		// An unparsable CID leaves iCID at 0, which is still passed to SetLastestCID.
		long.TryParse(NrTSingleton<NrMainSystem>.Instance.m_strLatestCID, out iCID);
		NrTSingleton<NrMainSystem>.Instance.SetLastestCID(iCID);
	}

	public void SetServerIP(string strIP)
	{
		NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP =  strIP.Trim();
		TsLog.Log(">>TsLog.Log>> SetServerIP: " + strIP);
	}

	public void SetServerPort(string strPort)
	{
		NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort = strPort.Trim();
		TsLog.Log(">>TsLog.Log>> SetServerPort: " + strPort);
	}

	public void DoneRegist()
	{
	}

	public void FoundCookie(string str)
	{
		// Expects key=value. The text before the first '=' becomes the key and the text between
		// the first and second '=' becomes the value; input with no '=' throws
		// IndexOutOfRangeException.
		string[] temp = str.Split(new char[] { '=' });
		NrTSingleton<NrConfigFile>.Instance.SetData(temp[0], temp[1]);
	}

	public void Get_Web_Resolution(string a_strWidth)
	{}

	public void Get_National_Code(string a_strNationalCode)
	{
		NrGlobalReference.Instance.p_strNationalCode = a_strNationalCode;
	}

	/// <summary>
	/// Marked obsolete with error set to true, so any call to this method fails to compile.
	/// </summary>
	[System.Obsolete("사용되지 않는 코드를 삭제하면, 다른 개발자가 코드를 이해하는데 더 수훨합니다. ", true)]
	public void GetBasePathCode(string a_strCode)
	{
		NrGlobalReference.Instance.Dispatch(a_strCode);
		NrGlobalReference.SetWebBasePathExternalCalled();
	}

	public void GetClientVer(string strClientVer)
	{
		NrGlobalReference.Instance.ClientVer = strClientVer;
	}

	public void GetResourcesVer(string strResourcesVer)
	{
		NrGlobalReference.Instance.ResourcesVer = strResourcesVer;
	}

	/// <summary>
	/// Invoked by AudioPlay when the message is exactly "0".
	/// </summary>
	public delegate void TYPE_ON_MOVIE_END();
	public TYPE_ON_MOVIE_END onMovieEnd;

	public void AudioPlay(string strMute)
	{
		// Only the exact string "0" fires onMovieEnd, but any value other than "1" takes the bPlay
		// false branch below; for example, an empty string skips the callback yet still marks the
		// drama watched.
		if(strMute.Equals("0") && null != onMovieEnd)
			onMovieEnd.Invoke();

		Debug.LogWarning("AutoPlay SET: " + strMute);

		bool bPlay = ( strMute == "1" );
		StageHelper.CommonTasks.MuteAudioOnOff(bPlay);

		if(bPlay == false)
		{
			// 게임 내 무비 시청 처리
			NrTSingleton<NrGameDramaManager>.Instance.WatchedGameDrama();

			// 초기 무비 끝남.로그인
			if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.INTRO )
			{
				NrTSingleton<NrMainSystem>.Instance.m_logo_mov_step = NrMainSystem.MOVIE_STEP.END;
				TsLog.LogError("LOGO_MOVIE_STEP.END");
			}
		}
		else
		{
			// 초기 무비 재생
			if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.INTRO)
			{
				NrTSingleton<NrMainSystem>.Instance.m_logo_mov_step = NrMainSystem.MOVIE_STEP.START;
				TsLog.LogError("LOGO_MOVIE_STEP.START");
			}
		}
	}

	public void OnApplicationTerminate(string param)
	{
		// Clears the paused flag, as OnApplicationQuit does.
		PlayerPrefs.SetInt(APP_PAUSED_PREFS_KEY, 0);
	}

	#region "BEGIN-iOS 지원 매소드들"

	// iOSMessageReceiver.mm 에서 전달받음. ( iOS )
	public void ChatMessage(string strMessage)
	{
		// The text is forwarded to the IME keyboard handler only on iPhone.
		if (TsPlatform.IsIPhone)
		{
			UIManager.instance.GetIOSIMEKeyboard(strMessage);
		}
	}

	#endregion

	#region "BEGIN-android 지원 매소드들"

	// 단말로 수신되는 SMS 를 받아서 자동으로 인증번호를 입력
	public void SMSToast(string msg)
	{
		if (!TsPlatform.IsEditor)
		{
			// Handles only SMS texts that contain the fixed bracketed tag, and only while the
			// certification dialog is open; the code is then parsed from the message and filled
			// in.
			if(msg.Contains("[삼국지를품다]"))
			{
				DLG_SencondPass_Confirm certiDlg = (DLG_SencondPass_Confirm)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.CERTI_DLG);
				
				if (null != certiDlg)
				{
					TsPlatform.Operator.ShowToast(msg);

					// 수신된 SMS 에서 인증번호 파싱
					string number = _GetNumber(msg);

					// 2차 비번 인증창에 표시 
 					certiDlg.SetPcertification(number);
				}
			}
		}
	}

	public void BatteryReceiver(string msg)
	{
		
	}

	/// <summary>
	/// Collects digits from the second '[' up to the next ']'; for example, "[A] code [12-34]"
	/// gives "1234". With fewer than two '[' it returns an empty string, and a third '[' before ']'
	/// stops collection.
	/// </summary>
	private string _GetNumber(string str)
	{
		string createNum = string.Empty;

		char[] checker = {'0','1','2','3','4','5','6','7','8','9'} ;

		int checkCount = 0;

		for(int i = 0; i < str.Length; i++)
		{
			char check = str[i];
			
			if( check == '[' )
				checkCount++;

			if( checkCount == 2 )
			{
				if( check == ']' )
					break;

				for( int j = 0; j < checker.Length; j++)
				{
					if( check.Equals(checker[j]) )
						createNum += check;
				}
			}
		}

		return createNum;
	}
	
	#endregion
	
	#region "BEGIN-이동형 단말 지원 매소드들"
	public void BatteryPlug(string msg)
	{
		// Battery state changes only when battery balancing is on; an empty message means
		// unplugged.
		if( TsPlatform.IsBatteryUsing )
		{
			if(msg == string.Empty)
			{
				TsPlatform.BatteryMode = TsPlatform.eBatteryMode.DISCONNECTED;
			}
			else
			{
				TsPlatform.BatteryMode = this.GetBatteryMode(msg);
			}
		}
		
		if( TsPlatform.IsBatteryLog )
		{
			TsLog.LogError("BatteryPlug : {0}", msg);
		}
	}

	public void BatteryLevel(string msg)
	{
		if( TsPlatform.IsBatteryUsing )
		{
			// 충전 중일 때는 수행 프레임을 60으로 사용한다.
			if (TsPlatform.BatteryMode != TsPlatform.eBatteryMode.DISCONNECTED)
			{
				// While on AC or USB power, the level is neither parsed nor stored.
				Application.targetFrameRate = 60;
			}
			else
			{
				if(msg == string.Empty )
				{
					TsPlatform.SiBatteryLebel = 100;
				}
				else
				{
					// int.Parse throws FormatException on non-numeric text; an empty message
					// counts as level 100.
					TsPlatform.SiBatteryLebel = int.Parse(msg);
				}
				
				// GetBatteryFrame turns the level into a frame target; for example, level 100
				// gives 24 and level 50 gives 30.
				Application.targetFrameRate = GetBatteryFrame(TsPlatform.SiBatteryLebel);
			}
		}
		
		if( TsPlatform.IsBatteryLog )
		{
			TsLog.LogError("BatteryLevel : {0}", msg);
		}
	}
	
	/// <summary>
	/// Unrecognised strings map to DISCONNECTED, just as "DISCONNECTED" itself does.
	/// </summary>
	private TsPlatform.eBatteryMode GetBatteryMode(string str)
	{
		switch(str)
		{
		case "DISCONNECTED":
			return TsPlatform.eBatteryMode.DISCONNECTED;
		case "AC":
			return TsPlatform.eBatteryMode.AC;
		case "USB":
			return TsPlatform.eBatteryMode.USB;
		}
		
		return TsPlatform.eBatteryMode.DISCONNECTED;
	}
	
	private static int GetBatteryFrame(int level)
	{
		
		if( level >= 80 )
			return 24;
		
		return 30;
	}
	
	#endregion
	
	/// <summary>
	/// Single login BGM instance, parented to the immortal object; AddBGM creates it only while
	/// this field is null.
	/// </summary>
	public static GameObject MobileStartBGM = null;
	public static void AddBGM()
	{
		if ( null == MobileStartBGM )
		{
			MobileStartBGM = (GameObject)Instantiate( Resources.Load( "Sampoom/Korea/Mobile/Prefabs/OST_BGM_LOGIN" ) );
			MobileStartBGM.transform.parent = TsImmortal.gameObject.transform;
		}
	}
	
	public static void RemoveBGM(bool Fadeout)
	{
		RemoveBGM( Fadeout, 0.15f, null );
	}
	
	public static void RemoveBGM(bool Fadeout, float fadeoutTime )
	{		
		RemoveBGM( Fadeout, fadeoutTime, null );
	}

	/// <summary>
	/// Without fade, the object is destroyed at once and the field cleared. With fade, a missing
	/// BGM runs onPlay immediately; otherwise FadeOut receives fadeoutTime and onPlay. The shorter
	/// overloads pass 0.15 seconds and no callback.
	/// </summary>
	public static void RemoveBGM(bool Fadeout, float fadeoutTime, System.Action onPlay )
	{		
		if ( false == Fadeout )
		{	
			DestroyImmediate(MobileStartBGM);
			MobileStartBGM = null;
		}
		else
		{
			if ( null == MobileStartBGM )
			{
				if ( null != onPlay )
				{
					onPlay();
				}
				
				return;
			}
			
			MobileStartBGM.GetComponent<TsAudioAdapterBGM>().FadeOut( fadeoutTime, onPlay );
		}
	}

	//삼품 BI 인트로 무비 플레이
	public void ShowCompanyLogoMov()
	{
		string uri = "";
		string fileName = "Intro_BI_jalvetix.mp4";
		// The movie path depends on platform: the app's Raw folder on iPhone, a copy in the
		// temporary cache on Android, and StreamingAssets elsewhere.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			uri = Application.dataPath + "/Raw/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the asset is read from inside the package through a jar URL, busy-waiting
			// on WWW, and written to the cache when no copy exists there.
			uri = Application.temporaryCachePath + "/";
			if(File.Exists(uri + fileName) == false)
			{
				WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + fileName);
				while(!www.isDone) ;
				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.Log ("Error unpacking '" + "jar:file://" + Application.dataPath + "!/assets/" + fileName + "'");
					uri = string.Empty;
				}
				File.WriteAllBytes(uri + fileName, www.bytes);
			}
			else
			{
				WWW wwwExitsFile = new WWW("jar:file://" + Application.dataPath + "!/assets/" + fileName);
				while(!wwwExitsFile.isDone) ;
				if (!string.IsNullOrEmpty(wwwExitsFile.error))
				{
					Debug.Log ("Error unpacking '" + "jar:file://" + Application.dataPath + "!/assets/" + fileName + "'");
					uri = string.Empty;
				}
				// An existing cached copy is rewritten only when its byte length differs from the
				// packaged asset.
				if(wwwExitsFile.bytes.Length != File.ReadAllBytes(uri + fileName).Length)
					File.WriteAllBytes(uri + fileName, wwwExitsFile.bytes);
			}
		}
		else
		{
			uri = Application.dataPath + "/StreamingAssets/";
		}
		// No movie plays in the editor; elsewhere the step is set to REQUEST once playback has
		// been requested.
		if(!TsPlatform.IsEditor)
		{
			string path = uri + fileName;

			PlayMovieURL(path, false, true);
			NrTSingleton<NrMainSystem>.Instance.m_logo_mov_step = NrMainSystem.MOVIE_STEP.REQUEST;
		}
	}

	// iOS 에서 파일 재생이면 경로의 무비를 직접 재생하고, 그 외에는 BGM 볼륨을 적용해 URL 무비를 재생한다.
	public static void PlayMovieURL(string Path, bool bShowToast = true, bool bFile = false)
	{
		float volume = 0.0f;

		// For non-file playback, the platform player gets 0 when BGM is muted and the BGM volume
		// otherwise.
		if (bFile && TsPlatform.IsIPhone)
		{
			TsPlatform.Operator.PlayMovieAtPath(Path);
		}
		else
		{
			if(TsAudio.IsMuteAudio(global::EAudioType.BGM))
				volume = 0;
			else
				volume = TsAudio.GetVolumeOfAudio(global::EAudioType.BGM);
			
			TsPlatform.Operator.PlayMovieURL( Path, Color.black, bShowToast, volume );
		}	
	}

	private void _OnReceivePushToken(string token)
	{
		Debug.Log("FCM Latest App Version Updated: " + Application.version);
		token = FCM_TOKEN;

		ValtaNix.AuthServer.Connector.Instance.PushTokenSet(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN, TsPlatform.Operator.GetMobileDeviceId(), token);
	}

	public void OnFCMInit(string msg)
	{
		Debug.Log("OnFCMInit = " + msg);
	}

	public void OnReceivedFCMToken(string token)
	{
		// The token is kept in FCM_TOKEN, and the file is overwritten because StreamWriter with a
		// path replaces existing contents.
		FCM_TOKEN = token;

		Debug.Log("FCM Token = " + token);

		// 토큰 파일에 쓴다.
		using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/fcm_token.txt"))
		{
			writer.Write(token);
		}
	}
}
