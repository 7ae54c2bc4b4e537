/*
 * Drives the dungeon stage of a stage framework: before the switch it sets up the loading screen
 * and turns character loading off, and on entry it queues a fixed chain of serial loading tasks.
 * _InitializeMapLoading decides whether a fresh dungeon scene is needed and builds the shared
 * _mapLoader, whose StartLoadMap task runs later in that chain. The private coroutines are steps
 * in the same chain. Each one registers one loading item before its first yield and adds 1 to
 * progress when it finishes, so the loading screen's count and progress stay matched.
 */
using Teldetec.Framework.Stage;
using StageHelper;
using UnityEngine;

public class StgDungeon : AStage
{
    private MapLoader _mapLoader;

    public override Scene.Type SceneType()
    {
        return Scene.Type.DUNGEON;
    }

    public override void OnPrepareSceneChange()
    {
        NrLoadPageScreen.DecideLoadingType(Scene.CurScene, SceneType());
        NrLoadPageScreen.StepUpMain(1);
        NrLoadPageScreen.ShowHideLoadingImg(true);
        // Character loading stays off until the CommonTasks.EnableCharacterLoad step queued in
        // OnEnter turns it back on.
        CharLoadTask.SetEnableLoad(false);
    }

    public override void OnEnter()
    {
        TsLog.LogWarning("--- {0}.OnEnter", GetType().FullName);

        Scene.ChangeSceneType(SceneType());

        _InitializeStageETC();

        // This must run before the StartLoadMap step is queued, because it creates the _mapLoader
        // instance that step uses.
        bool bIsFirstFieldLoad = _InitializeMapLoading();

        // This clear runs at once. Every StartTaskSerial call below only queues its step, in the
        // order written.
        CommonTasks.ClearAssetBundleResources(false);

        StartTaskSerial(CommonTasks.InitializeChangeScene());
        StartTaskSerial(CommonTasks.MuteAudio(true));
        StartTaskSerial(CommonTasks.LoadEmptyMainScene());
        StartTaskSerial(CommonTasks.MemoryCleaning(true, 1));
        StartTaskSerial(_mapLoader.StartLoadMap());
        StartTaskSerial(SceneSwitch.CollectAndSwitch(TsSceneSwitcher.ESceneType.Field, 
                                                     bIsFirstFieldLoad, true, true));
        StartTaskSerial(CommonTasks.EnableCharacterLoad());
        StartTaskSerial(_DungeonMapLoadPostProcess());
        StartTaskSerial(CommonTasks.SetGUIBehaviourScene());
        StartTaskSerial(CommonTasks.WaitMyCharacterReadyToAction());
        StartTaskSerial(_WaitReadyNPCQuestDialog());
        StartTaskSerial(EventTriggerDungeonManager.Instance.RunStandByWork());
        StartTaskSerial(_DungeonStagePostProcess());
        StartTaskSerial(CommonTasks.MemoryCleaning(true, 8));
        StartTaskSerial(CommonTasks.MuteAudio(false));
        StartTaskSerial(CommonTasks.FinalizeChangeScene(true));
        StartTaskSerial(EventTriggerDungeonManager.Instance.RunPostLoadWork());
        StartTaskSerial(this.EndDungeonLoad());
        // This wait goes through StartTaskPararell rather than the serial queue, so it is not
        // placed behind the load chain.
        StartTaskPararell(CommonTasks.WaitGoToBattle());
    }

    public override void OnExit()
    {
        NrTSingleton<NrQuestSystem>.Instance.ClearClientNpc();
        NrTSingleton<NrAutoPath>.Instance.ClearRPPoint();

        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.USER_DUNGEON_DLG);
    }

    protected override void OnUpdateAfterStagePrework()
    {
        PlayCharacter.Update_Char_State();
        USER.UserWorkHistory.GetInstance().WorkUpdate();
        NrTSingleton<NrTable_Scout_General_Manager>.Instance.RecruitUpdate();
    }

    private void _InitializeStageETC()
    {
        EcoDummy.Reset();
        NrTSingleton<NrTaskBonusMgr>.Instance.SetViewData();

        // 퀘스트 실패창 띄운다.
        if (NrTSingleton<NrQuestSystem>.Instance.ShowQuestFailMsg)
        {
            // ShowQuestFailMsg is cleared only when the form loads, so a failed load leaves the
            // message pending for a later entry.
            QuestFailAlarm_DLG kForm_Fail = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.QUEST_FAIL_ALARM_DLG) as QuestFailAlarm_DLG;
            if (kForm_Fail != null)
            {
                kForm_Fail.Show();
                NrTSingleton<NrQuestSystem>.Instance.ShowQuestFailMsg = false;
            }
        }
    }

    private bool _InitializeMapLoading()
    {
        // Any loader left from an earlier entry is reset before it is replaced further down.
        if (_mapLoader != null)
        {
            _mapLoader.Reset();
        }

        NrCharMapInfo kMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

        short MapIdx = kMapInfo.m_siMapIndex;
        byte SecIdx = kMapInfo.m_siSectionID;

        // This packs map and section into one location key. For example, map 12 and section 3 give
        // 100 * 12 + 3 = 1203.
        long iLocIndex = 100 * MapIdx + SecIdx;

        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal((int)QUEST_CONST.eQUESTCODE.QUESTCODE_GODUNGEON, iLocIndex, 1);

        NrTableBase tableAtlasAttr = null;
        string mapPath = null;

        // Coming back from a battle on the same map gives false. Then no table or path is built,
        // and MapLoader receives null for both. Any other previous scene, or a battle on another
        // map, forces a new load.
        var bIsFirstFieldLoad = (Scene.PreScene != Scene.Type.BATTLE);

        if (Scene.PreScene == Scene.Type.BATTLE && 
            SceneSwitch.IsAnotherBattleMap)
        {
            bIsFirstFieldLoad = true;
        }

        if (bIsFirstFieldLoad)
        {
            TsLog.Log("------ Load New Dungeon Scene!");

            // reset scene
            SceneSwitch.DeleteSceneExceptTerritory();

            // This first value is the attribute table path. It is replaced by the bundle path
            // below only if the section data is found.
            mapPath = string.Format("{0}{1}_{2}",
                                    CDefinePath.CASTALEMAPATTR,
                                    MapIdx,
                                    SecIdx);
            tableAtlasAttr = new NrTableMAPATTR(mapPath);

            DUNGEON_SECTION kData = DUNGEON_SECTION_Manager.Get_Instance().Get_Value(MapIdx, SecIdx);
            // When the section is missing, the assert only logs. Loading then continues with the
            // attribute-table path still in mapPath.
            if (kData == null)
            {
                TsLog.Assert(null != kData, "Dungeon section invalid! ({0}, {1})", MapIdx, SecIdx);
            }
            else
            {
                // The mobile terrain path is lowercased before it is stored and used in the bundle
                // path.
                SceneSwitch.MapPathDungeon = kData.TERRAIN_PATH_MOBILE.ToLower();

                RenderSettings.fog = true;
                SceneSwitch.SetLastLoadedField(SceneSwitch.MapPathDungeon);

                mapPath = string.Format("bundle/{0}{1}",
                                        SceneSwitch.MapPathDungeon,
                                        TsBundle.Option.extAsset);
            }
        }

        _mapLoader = new MapLoader(this, MapIdx, SecIdx,
                                   tableAtlasAttr, mapPath);

        return bIsFirstFieldLoad;
    }

    private System.Collections.IEnumerator _DungeonMapLoadPostProcess()
    {
        NrLoadPageScreen.AddLoadingItemCnt(1);
        // The first yield returns control after the loading item is registered, so the real work
        // starts on the next step of the coroutine.
        yield return true;

        NrTerrain.Instance.InitTerrainInfo();

        PlayCharacter.CheckUserPlayState();
        TsSceneSwitcher.Instance.Switch(TsSceneSwitcher.ESceneType.Field);

        var MainCamGO = Camera.main.gameObject;

        // bloom
        MobileBloom _mobileboolm = MainCamGO.GetComponent<MobileBloom>();
        if (_mobileboolm == null)
        {
            _mobileboolm = MainCamGO.AddComponent<MobileBloom>();
        }
        // A new bloom material is created on every entry, even when the component already existed.
        _mobileboolm.bloomMaterial = new Material(Shader.Find("Hidden/MobileBloom"));
        _mobileboolm.intensity = 0.2f;
        _mobileboolm.threshhold = 0.2f;
        _mobileboolm.blurWidth = 1f;

        WorldCameraController l_cCameraController = MainCamGO.GetComponent<WorldCameraController>();
        if (l_cCameraController == null)
        {
            l_cCameraController = MainCamGO.AddComponent<WorldCameraController>();
        }
        l_cCameraController.m_bFogRender = false;

        // NmMotionBlur and CameraController are removed from the camera object if present, leaving
        // WorldCameraController as the camera controller.
        NmMotionBlur motion = l_cCameraController.GetComponent(typeof(NmMotionBlur)) as NmMotionBlur;
        if (motion != null)
        {
            UnityEngine.Object.Destroy(motion);
        }

        CameraController controller = l_cCameraController.GetComponent(typeof(CameraController)) as CameraController;
        if (controller != null)
        {
            UnityEngine.Object.Destroy(controller);
        }

        if (!l_cCameraController.enabled) l_cCameraController.enabled = true;

        NrTSingleton<NrMainSystem>.Instance.m_ReLogin = false;
        // An FPS component is added only when the camera lacks one, so repeated entries do not
        // stack copies.
        FPS l_fps = MainCamGO.GetComponent<FPS>();
        if (l_fps == null)
        {
            MainCamGO.AddComponent<FPS>();
        }

        // The character's map info is read again here to place the quest client NPCs for the
        // current map and section.
        NrCharMapInfo kMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

        short MapIdx = kMapInfo.m_siMapIndex;
        byte SecIdx = kMapInfo.m_siSectionID;

        NrTSingleton<NrQuestSystem>.Instance.AddClientNpc(MapIdx, SecIdx);
        NrLoadPageScreen.IncreaseProgress(1f);

        TsLog.Log("------ _DungeonMapLoadPostProcess() Done");
    }

    private System.Collections.IEnumerator _WaitReadyNPCQuestDialog()
    {
        NrLoadPageScreen.AddLoadingItemCnt(1);
        yield return true;

        if (NrTSingleton<NrQuestSystem>.Instance.IsShowNPCDialog)
        {
            NrTSingleton<NrQuestSystem>.Instance.ShowQuestDlg();
            // This checks once per yield until the NPC character is loaded. There is no timeout,
            // so the chain stalls here until the check passes.
            while (!NrTSingleton<NrQuestSystem>.Instance.IsNPCCharLoaded())
            {
                yield return true;
            }

            NrTSingleton<NrQuestSystem>.Instance.StartQuestDlg();
        }
        else
        {
            // When no NPC dialog is pending, quest state is reset instead.
            NrTSingleton<NrQuestSystem>.Instance.AfterQuestReset();
        }

        NrLoadPageScreen.IncreaseProgress(1f);
    }

    private System.Collections.IEnumerator _DungeonStagePostProcess()
    {
        NrLoadPageScreen.AddLoadingItemCnt(1);
        yield return true;

        //Auto Path 초기화를 여기서 한다.
        NrTSingleton<NrAutoPath>.Instance.SceneChange();

        // A missing character object is only logged. The audio listener switch below still runs
        // with whatever GetMyCharObject returns.
        if (null == NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject())
        {
            TsLog.LogError("NrCharacterManager.Instance.GetMyCharObject() is NULL~!!!!");
        }

        var switcher = new TsAudioListenerSwitcher(NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject());
        switcher.Switch();
        switcher.ApplyListenerRotator();
        
        EventTriggerDungeonManager.Instance.OnShotDownTrigger();

        NrLoadPageScreen.IncreaseProgress(1f);

        TsLog.Log("------ _DungeonStagePostProcess() Done");
    }

    private System.Collections.IEnumerator CrossLineStart()
    {
        yield return true;
    }

    private System.Collections.IEnumerator EndDungeonLoad()
    {
        // This step yields once before reporting load completion to the server facade with the
        // dungeon direct-in code.
        yield return true;

        GameMessage.Private.FacadeHandler.GS_LOAD_COMPLETED_NFY((long)MAP_LOAD_DESC.MLD_DUNGEON_DIRECT_IN);

        // Event Condition MapIn 진입 처리
        NrTSingleton<EventConditionHandler>.Instance.MapIn.OnTrigger();
        NrTSingleton<NrBattleEnter>.Instance.InDungeon();
        Common_User_Dungeon.Show_Dungeon_UI();

        // Quest auto-path resumes only when no mini direction is showing, the stage was entered
        // from a battle, and auto-path info exists.
        if (false == NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
        {
            if (Scene.PreScene == Scene.Type.BATTLE)
            {
                if (NrTSingleton<NrQuestSystem>.Instance.GetAutoPathInfo() != null)
                {
                    NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(NrTSingleton<NrQuestSystem>.Instance.GetAutoPathInfo().kCurSelCondition);
                }
            }
        }

        // Client NPCs are refreshed last, after the dungeon UI and auto-path handling.
        NrTSingleton<NrQuestSystem>.Instance.UpdateClientNpc();
    }

    public bool GS_WARP_ACK(bool refresh, bool toWorld)
    {
        return true;
    }
}
