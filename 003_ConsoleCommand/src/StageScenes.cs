/*
 * Defines two game stages and three small data holders. StgTerritory queues a chain of loading
 * tasks when entered. The last of them, _EndTerritoryLoading, finishes first-time setup, swaps the
 * background music and opens dialogs. OnExit removes the objects the territory created. A static
 * flag stops LoadTerritoryData from loading the terrain sub-scene a second time. A portal object
 * stored by the portal download callback becomes the parent of the arrow effect that
 * SetTerritoryPortalArrow downloads or destroys. StgWorldNew queues its own chain, which opens the
 * world main dialog that its OnExit closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Protocol.Plugin.Define;
using UnityForms;
using USER;
using Teldetec.Framework.Stage;
using Teldetec.Framework.CoTask;

#region StgTerritory
public class StgTerritory : AStage
{
	/// <summary>
	/// Only LoadTerritoryData writes this, and it only sets it to true, so every call after the
	/// first one returns at once.
	/// </summary>
	public static bool IsTerritoryLoaded { get; private set; }
	/// <summary>
	/// Shared name: _SwitchTerritoryCellModel creates an empty GameObject with it, and OnExit finds
	/// that object by name and destroys it.
	/// </summary>
	static readonly string Cell_Name = "CELL_MODEL";

	// npc
	int m_i32TerritoryNpcID;

	// Object
	GameObject m_goPortal;
	/// <summary>
	/// A non-null value means an arrow exists. SetTerritoryPortalArrow checks this so it does not
	/// download a second arrow and knows what to destroy.
	/// </summary>
	GameObject m_goArrow;

	// isReady
	bool m_isReadyChar;

	// bgm
	long nationBgmID;

	public override Scene.Type SceneType()
	{
		return Scene.Type.TERRITORY;
	}

	/// <summary>
	/// Runs before the switch. It picks a loading screen type from the current and target scene
	/// types and captures a shot. It shows the loading image only when this is not the first
	/// loading, and turns off character loading.
	/// </summary>
	public override void OnPrepareSceneChange()
	{
		NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());
		NrLoadPageScreen.PrepareCaptureShot();
		NrLoadPageScreen.StepUpMain(1);

		if (!NrLoadPageScreen.isFirstLoading)
			NrLoadPageScreen.ShowHideLoadingImg(true);

		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	/// <summary>
	/// The tasks are queued in the order written, so this is the load order. _EndTerritoryLoading
	/// is queued last and runs after the scene has been finalized.
	/// </summary>
	public override void OnEnter()
	{
		Scene.ChangeSceneType(SceneType());

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());

		// This call is not wrapped in StartTaskSerial, so it runs right away inside OnEnter
		// instead of as part of the task chain.
		StageHelper.CommonTasks.ClearAssetBundleResources(false);

		// On the first loading the empty main scene step is skipped, which matches the skipped
		// loading image in OnPrepareSceneChange.
		if (!NrLoadPageScreen.isFirstLoading)
			StartTaskSerial(StageHelper.CommonTasks.LoadEmptyMainScene());

		StartTaskSerial(StageHelper.CommonTasks.MemoryCleaning(true, 1));

		StartTaskSerial(StageHelper.CommonTasks.SetGUIBehaviourScene());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));

		StartTaskSerial(_EndTerritoryLoading());
	}

	/// <summary>
	/// Destroys the DomesticClient's whole GameObject, the object named Cell_Name and the NPC whose
	/// ID is in m_i32TerritoryNpcID, then closes the territory dialog.
	/// </summary>
	public override void OnExit()
	{
		DomesticClient domespecific = NrDynamicComponentContainer.GetComponent<DomesticClient>();

		if (domespecific != null)
			Destroy(domespecific.gameObject);

		GameObject cell = GameObject.Find(Cell_Name);
		if (cell != null)
			Destroy(cell);

		NrTSingleton<NrCharacterManager>.Instance.DeleteChar(m_i32TerritoryNpcID);

		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TERRITORY_DLG);
	}

	/// <summary>
	/// CheckChar runs before the character state update, so the NPC's scale is corrected first.
	/// </summary>
	protected override void OnUpdateAfterStagePrework()
	{
		CheckChar();
		StageHelper.PlayCharacter.Update_Char_State();
		NrTSingleton<NrTable_Scout_General_Manager>.Instance.RecruitUpdate();
	}

	/// <summary>
	/// Sets the NPC's root object to a uniform scale of 4.5 once its 3D model is ready. It writes
	/// only when some axis differs: a model loaded at (1,1,1) becomes (4.5,4.5,4.5) and is left
	/// alone after that.
	/// </summary>
	public void CheckChar()
	{
		NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(m_i32TerritoryNpcID);

		if (charBase != null && charBase.IsReady3DModel())
		{
			GameObject go = charBase.RenderChar.GetRootGameObject();

			if (go != null)
			{
				if (go.transform.localScale.x != 4.5f || go.transform.localScale.y != 4.5f || go.transform.localScale.z != 4.5f)
				{
					go.transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
				}
			}
		}
	}

	#region territory data load/deload
	/// <summary>
	/// Coroutine that loads the territory terrain bundle as a sub-scene. The path is a fixed prefix
	/// plus the platform postfix plus the bundle asset extension. It yields once, waits for the
	/// load task, then collects the map objects.
	/// </summary>
	public static IEnumerator LoadTerritoryData()
	{
		if (IsTerritoryLoaded)
		{
			TsLog.Log("------ Skip! {0}.LoadTerritoryData", Teldetec.Framework.Stage.StageSystem.GetCurrentStageName());
			yield break;
		}

		// The flag is set before the first yield, so a second call made while this load is still
		// waiting also skips instead of loading the sub-scene twice.
		IsTerritoryLoaded = true;

		string path = "bundle/territory/territoryterrain" + TsPlatform.GetPlatformPostfix() + TsBundle.Option.extAsset;
		WaitTask tskLoadScene = new WaitTask(StageHelper.CommonTasks.LoadLevelSubScene(path, TsBundle.Option.defaultStackName));
		yield return true;
		yield return tskLoadScene;

		// Runs only after the sub-scene task has finished, so the collected objects include the
		// terrain just loaded.
		TsSceneSwitcher.Instance.CollectAllMapGameObjects();

		TsLog.Log("------ Done! {0}.LoadTerritoryData", Teldetec.Framework.Stage.StageSystem.GetCurrentStageName());
	}

	/// <summary>
	/// Only adds 2 to the loading item count and yields once.
	/// </summary>
	public IEnumerator _LoadTerritoryPortal()
	{
		NrLoadPageScreen.AddLoadingItemCnt(2);
		yield return true;
	}

	/// <summary>
	/// Download callback in which obj is the parent GameObject sent with the request. It creates
	/// the portal at the origin and attaches it to that parent. It then takes the local position
	/// and scale from the territory ID; for an ID that matches neither case, both stay
	/// Vector3.zero.
	/// </summary>
	void _TerritoryPortalSetting(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		GameObject prefab = wItem.mainAsset as GameObject;
		GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		GameObject parent = obj as GameObject;

		if (null != parent)
			go.transform.parent = parent.transform;

		Vector3 pos = new Vector3();
		Vector3 scale = new Vector3();
		TERRITORY_CELL _data = null;

		// Cell data is looked up only when the character is in another territory, using
		// m_OtherBackgroundID. Otherwise _data stays null, and the method asserts and returns
		// before the portal is positioned or stored.
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory)
		{
			_data = NrTSingleton<BASE_TERRITORY_CELL>.Instance.GetData(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherBackgroundID);
		}

		if (_data == null)
		{
			TsLog.Assert(false, "Cannot Found TERRITORY_CELL~!! TID : {0}", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			return;
		}

		switch (_data.m_TerritoryID)
		{
			case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_BARRACK_TERRITORY:
			{
				pos = new Vector3(256.0f, 74f, 287.0f);
				scale = new Vector3(2.5f, 1.5f, 2.5f);
				break;
			}
			case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_CASTLE:
			{
				pos = new Vector3(254.0f, 74f, 371.0f);
				scale = new Vector3(3.0f, 2f, 3.0f);
				break;
			}
		}

		go.transform.localPosition = pos;
		go.transform.localRotation = prefab.transform.localRotation;
		go.transform.localRotation = Quaternion.Euler(0, 0, 0);
		go.transform.localScale = scale;
		go.name = parent.transform.name;

		// Stored so SetTerritoryPortalArrow can pass it as the parent of the arrow effect.
		m_goPortal = go;

		// The trigger box is 5 x 2.5 x 5 in local units and is scaled by the transform. With the
		// castle scale (3,2,3) it covers 15 x 5 x 15.
		BoxCollider boxCollider = go.AddComponent<BoxCollider>();
		if (null != boxCollider)
		{
			boxCollider.size = new Vector3(5, 2.5f, 5);
			boxCollider.isTrigger = true;
		}

		wItem.unloadImmediate = true;
	}

	/// <summary>
	/// Checks once per yield until the NPC's model is ready, then turns off its CharacterController
	/// if it has one. m_isReadyChar is only ever set to true, so once it is set, later runs end
	/// without looping.
	/// </summary>
	IEnumerator _CheckTerritoryCharacter()
	{
		while (m_isReadyChar == false)
		{
			// The yield comes before the check, so the first check happens on the next step.
			yield return true;

			NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(m_i32TerritoryNpcID);

			if (charBase != null && charBase.IsReady3DModel())
			{
				GameObject go = charBase.RenderChar.GetRootGameObject();

				if (go != null)
				{
					CharacterController comCharCtrl = go.GetComponent<CharacterController>();
					if (comCharCtrl != null)
					{
						comCharCtrl.enabled = false;
					}
					m_isReadyChar = true;
				}
			}
		}
	}

	/// <summary>
	/// Creates an empty GameObject named Cell_Name and registers it with the scene switcher as
	/// Territory. It then requests the cell model bundle, passing that object as the callback
	/// argument. For example, an m_ModelPath of "a/b" gives the path "bundle/a/b" plus the asset
	/// extension.
	/// </summary>
	static void _SwitchTerritoryCellModel()
	{
		TERRITORY_CELL _data = null;

		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory)
		{
			_data = NrTSingleton<BASE_TERRITORY_CELL>.Instance.GetData(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherBackgroundID);

			if (_data == null)
			{
				_data = NrTSingleton<BASE_TERRITORY_CELL>.Instance.GetData(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherBackgroundID);
			}
		}

		if (_data == null)
		{
			TsLog.Assert(false, "Cannot Found TERRITORY_CELL~!! TID : {0}", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			return;
		}

		// The object exists before the download is requested, so OnExit can find it by name
		// whether or not the download has finished.
		GameObject go = new GameObject(Cell_Name);
		TsSceneSwitcher.Instance.Collect(TsSceneSwitcher.ESceneType.Territory, go);

		string strPath = string.Format("{0}{1}", "bundle/" + _data.m_ModelPath, TsBundle.Option.extAsset);
		TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(strPath);
		wItem.SetItemType(TsBundle.ItemType.Term);
		wItem.SetCallback(_ComplateDownLoadCell, go);

		TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
	}

	static void _ComplateDownLoadCell(TsBundle.IDownloadedItem wItem, object obj)
	{
	}

	/// <summary>
	/// Adds each camera component only when it is missing, so entering again does not add
	/// duplicates. The two progress steps of 1 match the 2 loading items added at the start.
	/// </summary>
	IEnumerator _PostProcessTerritoryLoad()
	{
		NrLoadPageScreen.AddLoadingItemCnt(2);
		yield return true;

		DomesticClient domesticClient = NrDynamicComponentContainer.GetComponent<DomesticClient>();
		NrTerrain.Instance.InitTerrainInfo();

		GameObject mainCameraGO = Camera.main.gameObject;
		if (mainCameraGO.GetComponent<DomesticMainInput>() == null)
			mainCameraGO.AddComponent<DomesticMainInput>();
		if (mainCameraGO.GetComponent<FPS>() == null)
			mainCameraGO.AddComponent<FPS>();
		if (mainCameraGO.GetComponent<DefaultCameraController>() == null)
			mainCameraGO.AddComponent<DefaultCameraController>();

		DomesticMainInput MainInput = mainCameraGO.GetComponent<DomesticMainInput>();
		if (null != MainInput)
		{
			MainInput.SetCameraMoveRect();
		}

		StageHelper.PlayCharacter.CheckUserPlayState();
		NrLoadPageScreen.IncreaseProgress(1);

		// Switches the audio listener to the main camera.
		TsAudioListenerSwitcher hell = new TsAudioListenerSwitcher(Camera.main.gameObject);
		hell.Switch();
		NrLoadPageScreen.IncreaseProgress(1);
	}
	#endregion

	/// <summary>
	/// Passed to RemoveBGM as its onPlay callback. The season music is registered without looping
	/// only when the castle wall is not burning, the beacon BGM ID is 0 and a season name exists.
	/// For TITAN, a looping track is registered and its ID is stored on the nation dialog if that
	/// dialog exists.
	/// </summary>
	void OnPlayBGM()
	{
		if (NrTSingleton<UserData>.Instance.CastleWall.IsDuringFire() == false && MainTop_Dlg.beaconBgmID == 0)
		{
			string strBgmFindName = NrTSingleton<SeasonManager>.Instance.GetBgmName();
			if (strBgmFindName != string.Empty)
			{
				NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "SEASON", strBgmFindName, loop : false);
			}
		}

		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY == eCOUNTRY.TITAN)
		{
			nationBgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "ETC", "CUSTOMIZING", loop: true);
			Nation_Dlg nationDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Nation_Dlg>(G_ID.NATION_DLG);
			if (nationDLG != null)
				nationDLG.BGM_ID = nationBgmID;
		}
	}

	/// <summary>
	/// Yields once. During the first loading it keeps waiting until the main frame has finished
	/// showing; later loadings pass straight through.
	/// </summary>
	IEnumerator _EndTerritoryLoading()
	{
		yield return true;

		while (NrLoadPageScreen.isFirstLoading && ShowFormBehaviour.mainFrameShowEnd == false)
		{
			yield return true;
		}

		System_Config_Dlg.SetVolume();
		// Logged in again and entered, as the dungeon stage clears it: a later ReLogin runs again.
		NrTSingleton<NrMainSystem>.Instance.m_ReLogin = false;

		BillingManager.Instance.getBillingBase().BillingInit();

		// The old music fades out over 2.5 seconds, with OnPlayBGM passed as the callback.
		NmMainFrameWork.RemoveBGM(Fadeout: true, fadeoutTime: 2.5f, onPlay: OnPlayBGM);

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("15_game init");
		AdBrixPluginIOS.FirstTimeExperience("15_game init");

		DLG_TerritoryMain territoryDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
		// The season background is applied once, because SEASONCHANGE is cleared right after.
		if (territoryDlg != null && NrTSingleton<SeasonManager>.Instance.SEASONCHANGE == true)
		{
			territoryDlg.SetSeasonBackGround();
			NrTSingleton<SeasonManager>.Instance.SEASONCHANGE = false;
		}

		// Steps for the first loading only. Clearing isFirstLoading here sends later calls to
		// OnPrepareSceneChange, OnEnter and the wait loop above down their other branches.
		if (NrLoadPageScreen.isFirstLoading)
		{
			// The push token is registered only when not running in the editor.
			if (!TsPlatform.IsEditor)
				TsPlatform.RegisterPushToken(TKConfig.I.AndroidSenderId);

			NrTSingleton<TapjoyEventManager>.Instance.Placement("game_enter");

			Application.targetFrameRate = 60;

			NrLoadPageScreen.isFirstLoading = false;
			MobileLoginDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN);
			if (dlg != null)
				dlg.Hide();
		}

		// For TITAN, the nation dialog is loaded and opened. BGM_ID takes whatever value
		// nationBgmID holds at this point.
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY == eCOUNTRY.TITAN)
		{
			Nation_Dlg nationDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Nation_Dlg>(G_ID.NATION_DLG);
			nationDLG.BGM_ID = nationBgmID;
			nationDLG.Open<Nation_Dlg>();
		}
	}

	// 케릭터
	void MakeChar()
	{
		// Npc2D 룰 일때는 MakeChar를 무시 합니다.
		if (true == Npc2D_Contents.GetTerrioryUseNpc2D())
			return;

		// The cell data is looked up as in the portal callback. If no data is found, the method
		// asserts and no NPC is made.
		TERRITORY_CELL _data = null;

		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory)
		{
			_data = NrTSingleton<BASE_TERRITORY_CELL>.Instance.GetData(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherBackgroundID);
		}

		if (_data == null)
		{
			TsLog.Assert(false, "Cannot Found TERRITORY_CELL~!! TID : {0}", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			return;
		}

		CHARKIND_INFO _CharkindInfo = null;
		short i16CharUnique = 0;
		switch (_data.m_TerritoryID)
		{
			case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_BARRACK_TERRITORY:
				{
					i16CharUnique = 29000;

					// Any existing character with the same CharUnique is deleted first, so
					// entering again does not leave two copies.
					NrCharBase oldChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(i16CharUnique);
					if (oldChar != null)
					{
						NrTSingleton<NrCharacterManager>.Instance.DeleteChar(oldChar.GetID());
					}

					_CharkindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo("HyeonRi");

					break;
				}
			case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_CASTLE:
				{
					i16CharUnique = 29001;
					NrCharBase oldChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(i16CharUnique);
					if (oldChar != null)
					{
						NrTSingleton<NrCharacterManager>.Instance.DeleteChar(oldChar.GetID());
					}
					 _CharkindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo("HyeonRi");
                    break;
				}
		}


		// If the territory ID matches neither case, _CharkindInfo stays null and no NPC is
		// created.
		if (_CharkindInfo != null)
		{
			NEW_MAKECHAR_INFO new_MAKECHAR_INFO = new NEW_MAKECHAR_INFO();

			new_MAKECHAR_INFO.CharUnique = i16CharUnique;
			new_MAKECHAR_INFO.CharName = TKString.StringChar(_CharkindInfo.CHARNAME);

			// Sets every slot of the Level array to 100, whatever its length.
			for (int i = 0; i < new_MAKECHAR_INFO.Level.Length; ++i)
			{
				new_MAKECHAR_INFO.Level[i] = 100;
			}

			// The NPC faces +z.
			new_MAKECHAR_INFO.Direction.x = 0.0f;
			new_MAKECHAR_INFO.Direction.y = 0.0f;
			new_MAKECHAR_INFO.Direction.z = 1.0f;

			new_MAKECHAR_INFO.CharIdx = 0;
			new_MAKECHAR_INFO.CharKind = _CharkindInfo.CHARKIND;

			switch (_data.m_TerritoryID)
			{
				case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_BARRACK_TERRITORY:
					{
						new_MAKECHAR_INFO.CharPos.x = 255.6f;
						new_MAKECHAR_INFO.CharPos.y = 75.03f;
						new_MAKECHAR_INFO.CharPos.z = 224.04f;

						break;
					}
				case (int)NkUserCharInfo.CAMP_OCCUPY_RESULT.ONE_KINGDOM_CASTLE:
					{
						new_MAKECHAR_INFO.CharPos.x = 255.8f;
						new_MAKECHAR_INFO.CharPos.y = 74.1f;
						new_MAKECHAR_INFO.CharPos.z = 242.1f;
						break;
					}
			}

			// The returned ID is the one CheckChar, _CheckTerritoryCharacter and OnExit use to
			// find the NPC.
			m_i32TerritoryNpcID = NrTSingleton<NrCharacterManager>.Instance.SetChar(new_MAKECHAR_INFO, false);
			NrCharBase npcChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(m_i32TerritoryNpcID);

			if (npcChar != null)
			{
				npcChar.SceneType = TsSceneSwitcher.ESceneType.Territory;
			}
		}
	}

	/// <summary>
	/// With true, it requests the arrow effect in parallel with m_goPortal as its parent, but only
	/// when the effect entry exists and no arrow is present. With false, it destroys the arrow and
	/// clears the field. It returns true in both cases.
	/// </summary>
	public bool SetTerritoryPortalArrow(bool bSwitch)
	{
		if (bSwitch == true)
		{
			EffectPFUnit eff = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase("sb_arrowhead_down");

			if (null != eff && null == m_goArrow)
			{
				StartTaskPararell(StageHelper.CommonTasks.DownloadAsset("bundle/" + eff.Res + TsBundle.Option.extAsset, _OnCompletEffect_Array, m_goPortal));
			}
		}
		else
		{
			if (null != m_goArrow)
			{
				GameObject.Destroy(m_goArrow);
				m_goArrow = null;
			}
		}

		return true;
	}

	/// <summary>
	/// Download callback for the arrow; it does nothing when no parent object was passed.
	/// </summary>
	public void _OnCompletEffect_Array(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (obj == null)
		{
			return;
		}

		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		GameObject prefab = wItem.mainAsset as GameObject;
		GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		GameObject parent = obj as GameObject;

		if (null != parent)
			go.transform.parent = parent.transform;

		Vector3 pos = prefab.transform.localPosition;
		// Lifts the arrow 10 units above the prefab's local position: a prefab at local y 2 ends
		// up at y 12.
		pos.y += 10f;

		go.transform.localPosition = pos;
		go.transform.localRotation = prefab.transform.localRotation;
		// Triples the scale the new instance starts with.
		go.transform.localScale *= 3;
		go.name = parent.transform.name + "_Effect";

		// Keeping the instance here lets a later SetTerritoryPortalArrow(false) destroy it.
		m_goArrow = go;

		wItem.unloadImmediate = true;
	}


	/// <summary>
	/// With refresh, a TID of 0 reloads the current stage; any other TID is reset to 0 and the
	/// stage is popped. Both cases return true. Without refresh, it moves to WORLD only when quest
	/// auto-path info exists; otherwise it returns false.
	/// </summary>
	public bool GS_WARP_ACK(bool refresh, bool toWorld)
	{
		if (refresh == true)
		{
			if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID == 0)
				GameMessage.Private.FacadeHandler.ReloadCurrentStage();
			else
			{
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID = 0;
				GameMessage.Private.FacadeHandler.PopStage();
			}

			return true;
		}
		else
		{
			if (null != NrTSingleton<NrQuestSystem>.Instance.GetAutoPathInfo())
			{
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID = 0;
				GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.WORLD);
				return true;
			}
		}

		return false;
	}
}
#endregion

#region StgWorldNew
/// <summary>
/// World stage with a serial task chain that ends with the world main dialog open.
/// </summary>
public class StgWorldNew : AStage
{
	private StageHelper.MapLoader _mapLoader;

	public override Scene.Type SceneType()
	{
		return Scene.Type.WORLD;
	}

	/// <summary>
	/// Unlike the territory stage, this always shows the loading image and does not capture a shot.
	/// </summary>
	public override void OnPrepareSceneChange()
	{
		NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());

		NrLoadPageScreen.StepUpMain(1);
		NrLoadPageScreen.ShowHideLoadingImg(true);
		StageHelper.CharLoadTask.SetEnableLoad(false);
	}

	/// <summary>
	/// Memory is cleaned twice, with arguments 1 and then 8, around the event-dungeon standby work.
	/// Event triggers load before the world dialog opens, and the dialog opens before
	/// FinalizeChangeScene.
	/// </summary>
	public override void OnEnter()
	{
		Scene.ChangeSceneType(SceneType());

		StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());

		StartTaskSerial(StageHelper.CommonTasks.LoadEmptyMainScene());

		StartTaskSerial(StageHelper.CommonTasks.MemoryCleaning(true, 1));

		StartTaskSerial(StageHelper.CommonTasks.SetGUIBehaviourScene());
		StartTaskSerial(EventTriggerDungeonManager.Instance.RunStandByWork());
		StartTaskSerial(StageHelper.CommonTasks.MemoryCleaning(true, 8));
		StartTaskSerial(StageHelper.CommonTasks.LoadEventTrigger(1,1));
		StartTaskSerial(_PostProcessWorldMapLoad());
		StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(true));

		StartTaskSerial(_EndLoading());
	}

	/// <summary>
	/// Yields once and does nothing more.
	/// </summary>
	IEnumerator _EndLoading()
	{
		yield return true;

	}
	
	/// <summary>
	/// Closes the dialog opened by _PostProcessWorldMapLoad.
	/// </summary>
	public override void OnExit()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLD_MAIN_DLG);
	}

	/// <summary>
	/// The same per-update calls as the territory stage, except that the work history update comes
	/// first and there is no NPC check.
	/// </summary>
	protected override void OnUpdateAfterStagePrework()
	{
		UserWorkHistory.GetInstance().WorkUpdate();
		NrTSingleton<NrTable_Scout_General_Manager>.Instance.RecruitUpdate();
		StageHelper.PlayCharacter.Update_Char_State();
	}

	IEnumerator _PostProcessWorldMapLoad()
	{
		yield return true;

		MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
	}

}
#endregion

/// <summary>
/// Plain holder for an initial battle camera setting; m_iCameraStep starts at 8 and the other
/// fields start at their defaults.
/// </summary>
public class BATTLECAMERAINITPOS
{
	public bool m_bSet;
	public int m_iCellPos;
	public float m_fhorizonAngle;
	public float m_fZoom;
	public int m_iCameraStep = 8;
}


/// <summary>
/// Plain holder for a start position and look angle. m_strEffectCode starts as an empty string, not
/// null.
/// </summary>
public class CSelectStartPos
{
	public Int16 m_i16Pos;
	public Int16 m_i16LookAngle;
	public BaseEffect m_PosEffect;
	public string m_strEffectCode = "";
}



/// <summary>
/// Each instance gets its own array of two Int32 values, indexed 0 and 1.
/// </summary>
public class Battle_Param
{
	public Int32[] m_iParam = new Int32[2];
}
