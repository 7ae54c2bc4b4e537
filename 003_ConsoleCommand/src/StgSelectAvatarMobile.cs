/*
 * Runs the mobile avatar select and create scene. OnEnter swaps in the customizing network
 * component, builds the two sub-stages and queues a serial chain. The chain loads the Field scene
 * with audio muted, enables character loading, enters the select sub-stage and waits for
 * characters. It then sets up the GUI, terrain and audio listener, while a table download runs in
 * parallel. Each frame updates the current sub-stage and then advances eSceneProcess. Creation
 * steps advance one per frame, CUSTOMIZE waits for FinishCreateChar, and RESET returns to IDLE and
 * the select sub-stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Framework.Stage;
using Teldetec.Framework.CoTask;
using UnityForms;
using GameMessage.Private;

public class StgSelectAvatarMobile : AStage, ISubStageMobile
{
	/// <summary>
	/// Keyed by sub-stage type and filled by _InitSubStages with the select and create sub-stages.
	/// </summary>
	Dictionary<System.Type, NrSubStage> m_mapSubStage;
	/// <summary>
	/// Null until _PostProcessSelectAvatarMapLoad enters the select sub-stage;
	/// OnUpdateAfterStagePrework updates it each frame.
	/// </summary>
	NrSubStage m_kCurrentSubStage;
	NrTableMonarchCustomPart m_kActorCustomPartTable;
	GameObject m_kGameObjectOwner;
	/// <summary>
	/// Found by the name "ck_monarch"; it can be null, which ShowHideMonarch and FinishCreateChar
	/// allow for.
	/// </summary>
	GameObject m_kMonarchObj;
	
	/// <summary>
	/// NextSceneProcess increments the value, so the declaration order is the step order.
	/// </summary>
	enum eSceneProcess
	{
		IDLE,
		CAMERAZOOMIN,	
		MONARCHSTANDUP,
		SUBSTAGECREATE,
		CUSTOMIZE,
		FINISHCREATECHAR,
		CAMERAZOOMOUT,
		RESET,
	}

	eSceneProcess m_eSceneProcess;


	public override Scene.Type SceneType()
	{
		return Scene.Type.SELECTAVATAR_MOBILE;
	}

	public override void OnPrepareSceneChange()
	{
		NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());
		NrLoadPageScreen.StepUpMain(1);
		NrLoadPageScreen.ShowHideLoadingImg(true);

		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	public override void OnEnter()
	{
		TsLog.LogWarning("====== {0}.OnEnter", GetType().FullName);

		Scene.ChangeSceneType(SceneType());
		Scene.ChangeSubSceneType(Scene.SubType.Null);

		NrGlobalReference.Instance.m_bIllustLoadImg = false;

		NrGlobalReference.Instance.m_bUserLogined = true;

		NrTSingleton<NrCharacterManager>.Instance.SetCreateMode(false);
		
		FacadeHandler.NotifyUnityVersion();

		NrTSingleton<NrNetworkSystem>.Instance.SetNetworkComponent(new NrNetworkCustomizing());

		// The sub-stages must exist before the queued tasks call MoveSubStage.
		_InitSubStages();
		StageHelper.CommonTasks.ClearAssetBundleResources(true);
		
		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
		StartTaskSerial(StageHelper.CommonTasks.MuteAudio(true));
		StartTaskSerial(StageHelper.CommonTasks.LoadEmptyMainScene());
		StartTaskSerial(StageHelper.CommonTasks.MemoryCleaning(true, 1));
		StartTaskSerial(StageHelper.SceneSwitch.CollectAndSwitch(TsSceneSwitcher.ESceneType.Field, true, true, true));
		StartTaskSerial(StageHelper.CommonTasks.MuteAudio(false));
		
		StartTaskSerial(StageHelper.CommonTasks.EnableCharacterLoad());
		StartTaskSerial(_PostProcessSelectAvatarMapLoad());
		StartTaskSerial(StageHelper.CharLoadTask.WaitUntilDone());
		StartTaskSerial(StageHelper.CommonTasks.SetGUIBehaviourScene());        
		StartTaskSerial(_PostProcessSelectAvatarScene());

		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));
		// Started with StartTaskPararell, apart from the serial chain above.
		StartTaskPararell(_Download1stTable());
	}

	public override void OnExit()
	{
		TsLog.LogWarning("OLD_CODE......{0}.OnExit", GetType().FullName);
		Scene.ChangeSubSceneType(Scene.SubType.Null);
	}
	
	protected override void OnUpdateAfterStagePrework()
	{
		if (m_kCurrentSubStage != null)
		{
			m_kCurrentSubStage.Update();
		}

		SceneProcess();
	}
	
	/// <summary>
	/// Registers the custom part table, the battle map manager and the attack info table with one
	/// inspector, and returns the inspector as the task.
	/// </summary>
	BaseCoTask _Download1stTable()
	{
		StageHelper.TableInspector tableInspector = new StageHelper.TableInspector(this);
		
		m_kActorCustomPartTable = new NrTableMonarchCustomPart(CDefinePath.CUSTOM_PART_PATH);
		tableInspector.Regist(m_kActorCustomPartTable);
        
		tableInspector.Regist(BASE_BATTLE_MAP_Manager.GetInstance());

		// The avatars shown here take their weapon code from it (NrCharUser.ChangeModel); the
		// initialize stage is left for this one as soon as the character list comes, before its
		// own table load reaches it.
		tableInspector.Regist(new NrTableCharKindAttackInfo(CDefinePath.CHARKIND_ATTACKINFO_URL));
		
		return tableInspector;
	}
	
	IEnumerator _PostProcessSelectAvatarMapLoad()
	{
		yield return true;
		MoveSubStage(typeof(NrSubStageSelectAvater_Mobile));

		TsAudioManager.Container.RequestAudioClip("customizing", "login", "custom", true, new TsBundle.PostProcPerItem(OnAudioDownload));
        
		m_kMonarchObj = GameObject.Find("ck_monarch");

		m_kGameObjectOwner = GameObject.Find( "UserObjectContainer" );
		// The container is created only when it is missing and IsAuthLevel(0) is true; otherwise
		// it stays null.
		if(null == m_kGameObjectOwner && NrDebugInspector.IsAuthLevel(0) == true)
		{
			m_kGameObjectOwner = new GameObject("UserObjectContainer");
		}
	}
    
	/// <summary>
	/// Adds one loading item before the yield and reports progress 1.0 when the work is done.
	/// </summary>
	IEnumerator _PostProcessSelectAvatarScene()
	{
		NrLoadPageScreen.AddLoadingItemCnt(1);

		yield return true;

		NrTerrain.Instance.InitTerrainInfo();

		TsAudioListenerSwitcher switcher = new TsAudioListenerSwitcher(Camera.main.gameObject);
		switcher.Switch();

		NrLoadPageScreen.IncreaseProgress(1.0f);

		TsLog.Log("------ Done! {0}._PostProcessSelectAvatarScene", StageSystem.GetCurrentStageName());
	}
	
	/// <summary>
	/// A null main asset logs a warning and stops. obj is read as the RequestData passed with the
	/// request. After the clip plays, unloadImmediate is set on the item.
	/// </summary>
	public void OnAudioDownload(TsBundle.IDownloadedItem wItem, System.Object obj)
	{
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}
		
		TsAudio.RequestData data = obj as TsAudio.RequestData;
		AudioClip clip = wItem.mainAsset as AudioClip;
		
		GameObject go = TsAudioCreator.CreateGameObjectWithAudio(string.Empty, data.baseData, clip, true, true);
		if (go != null)
		{
			TsAudioAdapter adapter = go.GetComponent<TsAudioAdapter>();
			adapter.Play();
		}

		wItem.unloadImmediate = true;
	}

	/// <summary>
	/// Always starts the game through the select sub-stage, whichever sub-stage is current.
	/// </summary>
	public bool Rcv_WS_CONNECT_GAMESERVER_ACK()
	{
		TsLog.Log("{0}.Rcv_WS_CONNECT_GAMESERVER_ACK", StageSystem.GetCurrentStageName());

		NrSubStageSelectAvater_Mobile subStage = (NrSubStageSelectAvater_Mobile)GetSubStage(typeof(NrSubStageSelectAvater_Mobile));	
		subStage._StartGame();
		return true;
	}

    /// <summary>
    /// CID is used both as the position enum value and as a 1-based slot number. Example: CID 2
    /// clears position 2 and sets m_bSlot[1] to false. Effects are removed only while the select
    /// sub-stage is current.
    /// </summary>
    public bool DeleteAvatar(int CID)
    {
		NrSubStage nrSubStage = GetSubStage();
		if (nrSubStage is NrSubStageSelectAvater_Mobile)
		{
			NrSubStageSelectAvater_Mobile _submobile = (nrSubStage as NrSubStageSelectAvater_Mobile);
			_submobile.CharEffectDelete();
		}
		ClearPosition((NrCharDefine.eCustomCharPos_Mobile)CID);
		NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_bSlot[CID - 1] = false;
		return true;
	}
	
	public bool SelectChar_FirstCharacter()
	{	
		NrSubStage nrSubStage = GetSubStage();
		if(nrSubStage is NrSubStageSelectAvater_Mobile)
		{
			NrSubStageSelectAvater_Mobile _submobile = (nrSubStage as NrSubStageSelectAvater_Mobile);
			_submobile.SelectChar_FirstCharacter();
		}
		return true;
	}

	void _InitSubStages()
	{
		NrSubStage kSubStage = null;
		m_mapSubStage = new Dictionary<System.Type, NrSubStage>();
				
		kSubStage = new NrSubStageSelectAvater_Mobile(this);
		m_mapSubStage.Add(typeof(NrSubStageSelectAvater_Mobile), kSubStage);

		kSubStage = new NrSubStageCreateAvatar_Mobile(this);
		m_mapSubStage.Add(typeof(NrSubStageCreateAvatar_Mobile), kSubStage);
	}

	/// <summary>
	/// For an unknown type it logs and calls Debug.Break, and the dictionary indexer then throws
	/// KeyNotFoundException.
	/// </summary>
	public NrSubStage GetSubStage(System.Type kType)
	{
		if (!m_mapSubStage.ContainsKey(kType))
		{
			TsLog.LogError("error");
			Debug.Break();
		}

		return m_mapSubStage[kType];
	}

	public NrSubStage GetSubStage()
	{
		return m_kCurrentSubStage;
	}

	/// <summary>
	/// Start runs on every move, including a move to the sub-stage that is already current.
	/// </summary>
	protected void MoveSubStage(System.Type kType)
	{
		if (!m_mapSubStage.ContainsKey(kType))
		{
			Debug.LogError("error");
			Debug.Break();
		}

		m_kCurrentSubStage = m_mapSubStage[kType];
		m_kCurrentSubStage.Start ();
	}

	void MoveSceneProcess(eSceneProcess eStep)
	{
		m_eSceneProcess = eStep;
	}

	/// <summary>
	/// Each step except IDLE and CUSTOMIZE runs once and then advances on the next frame. IDLE
	/// waits for NextSceneProcess, and CUSTOMIZE waits for FinishCreateChar.
	/// </summary>
	void SceneProcess()
	{	
		switch (m_eSceneProcess)
		{
		case eSceneProcess.IDLE:
			break;
		case eSceneProcess.CAMERAZOOMIN:
		    if ( Camera.main != null )
		    {
		        Camera.main.GetComponent<Animation>().Play("main camera");
		    }
			NextSceneProcess();
			break;

		case eSceneProcess.MONARCHSTANDUP:
			NextSceneProcess();
			break;

		case eSceneProcess.SUBSTAGECREATE:
			MoveSubStage(typeof(NrSubStageCreateAvatar_Mobile));
			ShowHideMonarch(m_kMonarchObj, false);

			NextSceneProcess();
			break;

		case eSceneProcess.CUSTOMIZE:
			break;

		case eSceneProcess.FINISHCREATECHAR:
            if ( Camera.main != null )
            {
                Camera.main.GetComponent<Animation>().Play("main camera_rewind");
            }
			NextSceneProcess();
			break;

		case eSceneProcess.CAMERAZOOMOUT:
			NextSceneProcess();
			break;

		// Moves to IDLE before re-entering the select sub-stage, so the cycle starts again.
		case eSceneProcess.RESET:
			MoveSceneProcess (eSceneProcess.IDLE);
			MoveSubStage(typeof(NrSubStageSelectAvater_Mobile));
			break;
		}
	}
	

	/// <summary>
	/// Passing true to GetComponentsInChildren includes inactive children, so hidden parts are
	/// toggled too.
	/// </summary>
	public void ShowHideMonarch(GameObject kGameObj, bool bShow)
	{
		if (kGameObj == null) return;
				
		SkinnedMeshRenderer[] skinTemp = kGameObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach ( SkinnedMeshRenderer skinnedMesh in skinTemp )
		{
			skinnedMesh.gameObject.GetComponent<Renderer>().enabled = bShow;
		}
	}

	/// <summary>
	/// Finds the slot object named after the enum value and destroys every skinned mesh GameObject
	/// under it. It then hides that slot's name label in the select sub-stage.
	/// </summary>
	public void ClearPosition(NrCharDefine.eCustomCharPos_Mobile ePos)
	{
		string strPosName = ePos.ToString();
		GameObject findObj = GameObject.Find(strPosName);
		Object[] objectArray = findObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach (Object ary in objectArray)
		{
			if (ary is SkinnedMeshRenderer)
			{
				SkinnedMeshRenderer _smdBody = ary as SkinnedMeshRenderer;
				Object.Destroy(_smdBody.gameObject);
			}
		}
		NrSubStageSelectAvater_Mobile subStage = (NrSubStageSelectAvater_Mobile)GetSubStage(typeof(NrSubStageSelectAvater_Mobile));
		subStage.ShowHideCharName((int)ePos, false);
	}


	public bool OnFirstConnectChar()
	{	
		TsPlatform.FileLog("OnFirstConnectChar");		
		NrSubStageSelectAvater_Mobile subStage = (NrSubStageSelectAvater_Mobile)GetSubStage(typeof(NrSubStageSelectAvater_Mobile));
		return subStage.FirstConnectChar();
	}
    
    /// <summary>
    /// Example: FINISHCREATECHAR becomes CAMERAZOOMOUT, then RESET.
    /// </summary>
    public void NextSceneProcess()
    {
        m_eSceneProcess++;
    }

    public NrCharUser GetAvatarSelected()
    {
		NrSubStageSelectAvater_Mobile subStage = (NrSubStageSelectAvater_Mobile)GetSubStage(typeof(NrSubStageSelectAvater_Mobile));
		return subStage.GetAvatarSelected();
    }

    /// <summary>
    /// Closes the create dialog, clears position 0 and deletes the customizing character. It shows
    /// the monarch again and jumps to FINISHCREATECHAR, which rewinds the camera and leads through
    /// CAMERAZOOMOUT to RESET.
    /// </summary>
    public void FinishCreateChar() 
    {
		NrSubStageCreateAvatar_Mobile subStageCreate = (NrSubStageCreateAvatar_Mobile)GetSubStage(typeof(NrSubStageCreateAvatar_Mobile));	
		NrCharUser _user = subStageCreate.GetCharCustomizing();

        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm((G_ID)G_ID.CREATE_CHAR_MOBILE_DLG
				);
		ClearPosition((NrCharDefine.eCustomCharPos_Mobile)0);
		if(_user!=null)
		{
			NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_user);
		}

		if (null != m_kMonarchObj)
		{
			ShowHideMonarch(m_kMonarchObj, true);
		}

		MoveSceneProcess(eSceneProcess.FINISHCREATECHAR);
    }
}
