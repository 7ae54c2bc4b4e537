using gaia;
using System.Collections;
using UnityEngine;

/// <summary>
/// (패치, dev로 connect) 단계
/// </summary>
public class StgInitialize : Teldetec.Framework.Stage.AStage
{
    public override Teldetec.Framework.Stage.Scene.Type SceneType()
    {
        return Teldetec.Framework.Stage.Scene.Type.GAME;
    }

    public override void OnPrepareSceneChange()
    {
        // A last CID above 0 means a previously used avatar exists. A value of 0 or below takes
        // the new-creation path.
        NrLoadPageScreen.LoginLatestAvatar = (NrTSingleton<NrMainSystem>.Instance.GetLastestCID() > 0);

        NrLoadPageScreen.DecideLoadingType(Teldetec.Framework.Stage.Scene.CurScene, SceneType());

        // Both branches step up to LoadInfoCheck, so LoginLatestAvatar currently does not change
        // the step chosen here.
        if (NrLoadPageScreen.LoginLatestAvatar == true)
        {
            NrLoadPageScreen.StepUpMain((int)TsLoading_try.eStep.LoadInfoCheck);
        }
        else
        {
            // 신규 생성 케이스
            NrLoadPageScreen.StepUpMain((int)TsLoading_try.eStep.LoadInfoCheck);
        }

        NrLoadPageScreen.isFirstLoading = true;

        // Loading progress starts from 0 on every entry to this stage.
        NrLoadPageScreen.SetLogicProgress(0.0f);
        // Character loading stays disabled while this stage loads tables.
        StageHelper.CharLoadTask.SetEnableLoad(false);

        ErrorCollectorStart();
    }

    public override void OnEnter()
    {
        // Handles the "BuildVer" message before any connect or load task is queued.
        GameMessage.MsgHandler.Handle("BuildVer");
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("11_PatchEnd");
        AdBrixPluginIOS.FirstTimeExperience("11_PatchEnd");

        TsLog.LogWarning("====== {0}.OnEnter time = {1}", GetType().FullName, UnityEngine.Time.time);
        // Switches the current scene type to GAME, the type this stage reports.
        Teldetec.Framework.Stage.Scene.ChangeSceneType(SceneType());

        ///! @note 인게임 첫 프레임에서 처리할 core
        StartTaskSerial(_RequestConnectGameServer());

        // The audio container XML is loaded directly in OnEnter, not as a queued task.
        TsAudioManager.Instance.LoadAudioContainerXML();

        ///! @note 씬 덕트테이프 로딩 작업 시작
        StartTaskSerial(StageHelper.CommonTasks.InitializeChangeScene());
        
        StartTaskSerial(_DownloadMobileTables());
        StartTaskSerial(_Download_Character());
        StartTaskSerial(_Download_ValdatecInfo());
        // Once the tables are in: the trigger sections are made from the dungeon section table.
        StartTaskSerial(_DownloadEventTrigger());

        // 씬 덕트테이프 로딩 작업 종료. 최대한 마지막에서 호출
        StartTaskSerial(StageHelper.CommonTasks.FinalizeChangeScene(false));

        // This is queued last, after FinalizeChangeScene, so the wait for server data and the
        // stage move come after every loading task has been queued.
        StartTaskSerial(_WaitToGoNextStage());
    }

    public override void OnExit()
    {
        TsLog.LogWarning("====== {0}.OnExit time = {1}", GetType().FullName, UnityEngine.Time.time);
        // m_bUserLogined is set only when this stage exits, not when authentication succeeds.
        NrGlobalReference.Instance.m_bUserLogined = true;
    }

    protected override void OnUpdateAfterStagePrework()
    {
    }

    void ErrorCollectorStart()
    {
        int type = 0;

        if (TsPlatform.IsAndroid)
            type = (int)ERRECEIVE_TYPE.GOOGLE;

        if (TsPlatform.IsIPhone)
            type = (int)ERRECEIVE_TYPE.APPLE;

        int len = 10;
    }

    /// <summary>
    /// Static, so the value is shared by every StgInitialize instance and can be set without a
    /// reference to this stage.
    /// </summary>
    public static bool	connect_gameserver = false;

    /// <summary>
    /// This is called from _WaitToGoNextStage once connect_gameserver is true. It sends the auth
    /// request with the account UID, the auth session key, the last CID and 0. It always returns
    /// true.
    /// </summary>
    public bool Rcv_WS_CONNECT_GAMESERVER_ACK()
    {
        if (NrGlobalReference.Instance.IsEnableLog)
        {
            TsLog.LogWarning("{0}.Rcv_WS_CONNECT_GAMESERVER_ACK", Teldetec.Framework.Stage.StageSystem.GetCurrentStageName());
        }

        GameMessage.Private.FacadeHandler.Req_GS_AUTH_SESSION_REQ(
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_UID,
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siAuthSessionKey,
            NrTSingleton<NrMainSystem>.Instance.GetLastestCID(),
            0);

        return true;
    }

    /// <summary>
    /// This handles the auth reply by moving straight to PATCH_GAME_INIT. It always returns true.
    /// </summary>
    public bool GS_AUTH_SESSION_ACK()
    {
        TsLog.LogWarning("{0}.GS_AUTH_SESSION_ACK", Teldetec.Framework.Stage.StageSystem.GetCurrentStageName());
        GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.PATCH_GAME_INIT);
        return true;
    }

    /// <summary>
    /// WS(world서버)로 connect Request 를 보냅니다.
    /// 아바타 생성 등 패치가 일어나는 중요 상황에서는 WS로만 접속해서 보내고 ACK를 수신시까지 대기해야합니다.
    /// </summary>
    private IEnumerator _RequestConnectGameServer()
    {
        // Adds one loading item. The IncreaseProgress(1.0f) after the port parse accounts for it.
        NrLoadPageScreen.AddLoadingItemCnt(1);
        // Yields one frame before reading the world server address.
        yield return true;
        ushort ui16WorldServerPort = 5000;
        // On a parse failure the IP and the raw port string are logged, and the connect request
        // below still goes out with whatever port value TryParse produced.
        if (false == ushort.TryParse(NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort, out ui16WorldServerPort))
        {
            TsLog.LogError("ERROR WORLD PROT IP: " + NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP + "\tPORT:" + NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort);
        }
        NrLoadPageScreen.IncreaseProgress(1.0f);

        // The "12_" label follows the "11_PatchEnd" event sent in OnEnter, so the two events are
        // numbered in the order they fire.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("12_connect world server");
        AdBrixPluginIOS.FirstTimeExperience("12_connect world server");
        // Only the request is sent here. The ACK is observed through connect_gameserver in
        // _WaitToGoNextStage.
        NrTSingleton<NrNetProcess>.Instance.RequestToGameServer(
            NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP,
            ui16WorldServerPort);
    }

    /// <summary>
    /// Wait for EventTrigger TableFile download
    /// </summary>
    IEnumerator _DownloadEventTrigger()
    {
        new GameObject("@EventTriggerLoad_Async").AddComponent<EventTriggerLoad_Async>();
        yield return null;
    }
    /// <summary>
    /// Runs the event trigger load on its own GameObject. DontDestroyOnLoad keeps that object alive
    /// across scene loads, because Unity stops a coroutine when its owning GameObject is destroyed.
    /// </summary>
    class EventTriggerLoad_Async : MonoBehaviour
    {
        void Start()
        {
            ///! @brief LoadPacket
            DontDestroyOnLoad(gameObject);

            // The dungeon trigger load is called before the async event trigger coroutine is
            // started.
            EventTriggerDungeonManager.Instance.LoadDungeonTrigger(1, 1, true);

            StartCoroutine(EventTriggerLoader.LoadEventTrigger_ASync(gameObject));
        }
    }

    /// <summary>
    /// 각종 테이블 다운로드
    /// </summary>
    private IEnumerator _DownloadMobileTables()
    {
        // Yields one frame before loading the text list.
        yield return true;

        // The text list is read from the local FILE root, with the protocol prefix removed from
        // the path.
        string strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
        NrTSingleton<TableText>.Instance.LoadTextList_TXT(strRootPath);
    }

    private Teldetec.Framework.CoTask.BaseCoTask _Download_Character()
    {
        // The inspector is itself the BaseCoTask returned to StartTaskSerial. Here the tables are
        // only registered on it.
        var ti = new StageHelper.TableInspector(this, true);

        /// 용장경험치 테이블
        NrTableCharKindInfo assistantExp = new NrTableCharKindInfo(CDefinePath.CHARKIND_INFO_URL);
        ti.Regist(assistantExp);

        // How each character kind attacks (its weapon code, read when the avatar's model is made).
        ti.Regist(new NrTableCharKindAttackInfo(CDefinePath.CHARKIND_ATTACKINFO_URL));

        /// 장수 인물 성
        NrTableGeneralGradeInfo generalGradeInfo = new NrTableGeneralGradeInfo(CDefinePath.GENERAL_GRADE_INFO_PATH);
        ti.Regist(generalGradeInfo);

        // These two managers are registered together through RegistSerial, in this order, instead
        // of through Regist.
        ti.RegistSerial(BASE_EFFECT_UNIT_Manager.GetInstance(), BASE_EFFECT_DATA_Manager.GetInstance());

        // Returned as the task handed to StartTaskSerial in OnEnter.
        return ti;
    }

    private Teldetec.Framework.CoTask.BaseCoTask _Download_ValdatecInfo()
    {
        StageHelper.TableInspector ti = new StageHelper.TableInspector(this, true);

        /// 폰트 색상
        ti.Regist(new NrFontColorTable(CDefinePath.FONT_COLOR_PATH));

        /// 예약어 테이블
        ti.Regist(BASE_RESERVEDWORD_Manager.GetInstance());
        // The chat commands ("/" lines) by name
        ti.Regist(BASE_CHATCMD_INFO.GetInstance());

        /// 군주의서 경험치 테이블
        ti.Regist(new NrGOONZU_EXPTable(CDefinePath.TEXT_GOONZU_EXP));
        /// 군주의서 스킬 테이블
        ti.Regist(new NrGOONZU_SKILL_KIND_Table(CDefinePath.TEXT_GOONZU_SKILL_KIND));
        /// 군주의서 스킬 세부스킬 테이블
        ti.Regist(new NrGOONZU_SKILL_DETAIL_Table(CDefinePath.TEXT_GOONZU_SKILL_DETAIL));

        /// 기사단 스킬 테이블
        ti.Regist(new NrSTAFF_OFFICE_KIND_Table(CDefinePath.TEXT_STAFF_OFFICE_KIND));
        /// 기사단 세부스킬 테이블
        ti.Regist(new NrSTAFF_OFFICE_DETAIL_Table(CDefinePath.TEXT_STAFF_OFFICE_DETAIL));

        /// 오석분 경험치 테이블
        ti.Regist(new NrFIVESTONESPOWDER_EXP_Table(CDefinePath.TEXT_FIVESTONESPOWDER_EXP));

        /// 출병 스킬 테이블
        ti.Regist(new NrSOLDIER_RESEARCH_KIND_Table(CDefinePath.TEXT_SOLDIER_RESEARCH_KIND));
        /// 출병 스킬 세부스킬 테이블
        ti.Regist(new NrSOLDIER_RESEARCH_DETAIL_Table(CDefinePath.TEXT_SOLDIER_RESEARCH_DETAIL));

        /// 경험치 테이블
        ti.Regist(new NrLEVEL_EXPTable(CDefinePath.TEXT_LEVEL_EXP));
        /// 영지 타일 테이블
        ti.Regist(new NrTable_Territory_Cell(CDefinePath.s_strTerritotyCellURL));
        //건물 테이블
        ti.Regist(new NrTable_Building_Kind(CDefinePath.s_strBuilding_KindURL));
        ti.Regist(new NrTable_Building_Detail(CDefinePath.s_strBuilding_DetailURL));
        // 영지 확장 효과 테이블
        ti.Regist(new NrTable_Territory_Expansion(CDefinePath.s_strTerritory_ExpansionURL));

        // 창고
        ti.Regist(new NrTableWareHouseDetail(CDefinePath.WAREHOUSE_DETIAL_URL));

        // 망루
        ti.Regist(new NrTableWatchTowerDetail(CDefinePath.WATCHTOWER_DETIAL_URL));

        // 병사 테이블
        ti.Regist(new NrSoldier_Kind(CDefinePath.SoldiersInfoURL));
        ti.Regist(new NrSoldier_Detail(CDefinePath.SolDetailURL));

        // 병사 강화
        ti.Regist(new NrTableSoldierUpgrade(CDefinePath.SoldierUpgradeURL));

        // 기타 상수
        ti.Regist(COMMON_CONSTANT_Manager.GetInstance());

        // 이벤트 상수
        ti.Regist(EVENT_CONSTANT_Manager.GetInstance());

        // 아이템
        ti.Regist(new NrTable_Item_Armor(CDefinePath.s_strItemArmorURL));
        ti.Regist(new NrTable_Item_Box(CDefinePath.s_strItemBoxURL));
        ti.Regist(new NrTable_Item_Material(CDefinePath.s_strItemMaterialURL));
        ti.Regist(new NrTable_Item_Ride(CDefinePath.s_strItemRideURL));
        ti.Regist(new NrTable_Item_Supplies(CDefinePath.s_strItemSuppliesURL));
        ti.Regist(new NrTable_Item_Weapon(CDefinePath.s_strItemWeaponURL));
        ti.Regist(new NrTable_Achievement(CDefinePath.GOOGLEACHIEVEMENT_URL));
        ti.Regist(new NrTable_Item_Exp(CDefinePath.s_strItemExpURL));
        ti.Regist(new NrTable_Item_Option_Info(CDefinePath.s_strItemOptionInfoURL));
        ti.Regist(new NrTable_Item_Option_Group(CDefinePath.s_strItemOptionGroupURL));
        ti.Regist(new NrTable_Item_Option_Detail(CDefinePath.s_strItemOptionDetailURL));
        ti.Regist(new NrTable_Item_Treasure(CDefinePath.s_strItemTreasureURL));
        ti.Regist(new NrTable_Item_Piece(CDefinePath.s_strItemPieceURL));
        ti.Regist(new NrTable_Item_Rank(CDefinePath.s_strItemRankURL));
        ti.Regist(new NrTable_Item_Merge_Cost(CDefinePath.s_steItemMergeCostURL));
        ti.Regist(new NrTable_Item_Sell(CDefinePath.s_strItemSellURL));
        ti.Regist(new NrTable_Item_Rank_Info(CDefinePath.s_strItemRankInfoURL));

        ti.Regist(new NrTable_EmperorMailManager(CDefinePath.s_strEmperorMailURL));

        ti.Regist(new NrTable_Item_BuildingChange(CDefinePath.s_strBuildingChangeURL));
        ti.Regist(new NrTableItemReinforce(CDefinePath.ITEM_REINPORCE_PATH));

        /// 전투용 상수
        ti.Regist(BATTLE_CONSTANT_Manager.GetInstance());

        // 길드 상수
        ti.Regist(NEWGUILD_CONSTANT_Manager.GetInstance());

        // 마을회관
        ti.Regist(COMMUNITY_CONSTANT_Manager.GetInstance());

        //!! 이벤트 트리거 관련
        ti.Regist(BASE_EVENTTRIGGER_MANAGER.GetInstance());
        ti.Regist(new NrTableEventTriggerItem(CDefinePath.EventTriggerItemURL));
        // The game dramas (NrGameDramaManager's sequences and their watched flags).
        ti.Regist(BASE_GAME_DRAMA_MANAGER.GetInstance());

        // 인게임 타임 상점 리프레쉬 테이블
        ti.Regist(new NrTableTimeShopRefresh(CDefinePath.TIMESHOPREFRESH_URL));

        // 인게임 파견 테이블
        ti.Regist(new NrTableExpedition(CDefinePath.EXPEDITION_PATH));

        // The main menu's rows (NrTable_Main_Menu_Manager, listed by Main_Menu_Dlg).
        ti.Regist(new NrTable_Main_Menu(CDefinePath.MAIN_MENU_PATH));

        // The quests, after the NPCs they name: groups before their quests, quests before their
        // rewards and dialogues.
        ti.RegistSerial(new NrTableQuestGroup(CDefinePath.QUEST_GROUP_PATH), new NrTableQuest(CDefinePath.QUEST_PATH),
            new NrTableQuestReward(CDefinePath.QUEST_REWARD_PATH), new NrTableQuestDlg(CDefinePath.QUEST_DIALOG_PATH));

        // 인게임 월드몬스터 테이블
        ti.Regist(new NrTableWorldMonster(CDefinePath.WORLD_MONSTER));

        // 인게임 월드기원물 테이블
        ti.Regist(new NrTableWorldDeco(CDefinePath.WORLD_DECO_INFO));

        // 인게임 월드옥좌 테이블
        ti.Regist(new NrTableWorldEnthrone(CDefinePath.WORLD_ENTHRONE_INFO));

        // 인게임 그룹드랍 테이블
        ti.Regist(new NrTableGroupDropItems(CDefinePath.GROUP_DROP_ITEMS));

        // 몬스터병사테이블
        ti.Regist(new NrTableMonsterSoldierDetail(CDefinePath.MONSTER_SOLDIER_DETAIL));

        //인게임 월드자원터 테이블
        ti.Regist(new NrTableWorldResource(CDefinePath.WORLD_RESOURCE_INFO));

        //인게임 월드성 레벨 테이블
        ti.Regist(new NrTableWorldUserCastle(CDefinePath.WORLD_USER_CASTLE));

        //인게임 월드개인성 추측 테이블
        ti.Regist(new NrTableWorldMonsterGuess(CDefinePath.WORLD_MONSTER_GUESS));

        //인게임 월드개인성 건설 테이블
        ti.Regist(new NrTableWorldUserSet(CDefinePath.WORLD_USERSET));

        //인게임 국기 테이블
        ti.Regist(new NrTableWorld_FlagSet(CDefinePath.WORLD_FLAGSET));

        //인게임 월드자원터 정보 테이블
        ti.Regist(new NrTableWorldResourceDetail(CDefinePath.WORLD_RESOURCE_DETAIL));

        //인게임 월드개인성 NPC 테이블
        ti.Regist(new NrTableWorldHideout(CDefinePath.WORLD_HIDEOUT));

        // The dungeons, their sections and portals (DUNGEON_Manager, DUNGEON_SECTION_Manager, DUNGEON_PORTAL_Manager).
        ti.RegistSerial(new NrTableDungeonSection(CDefinePath.DUNGEON_SECTION_PATH), new NrTableDungeon(CDefinePath.DUNGEON_PATH),
            new NrTableDungeonPortal(CDefinePath.DUNGEON__PORTAL_PATH));
        // The infinity tower's floors (NrTable_Infinity_Tower_Manager).
        ti.Regist(new NrTable_Infinity_Tower(CDefinePath.DUNGEON_TOI_PATH));

        // 2015-08-19 업적리스트
        ti.Regist(new NrTable_ChallengeTable(CDefinePath.CHALLENGE_PATH));

        ti.Regist(new NrTable_RecommendChallengeTable(CDefinePath.CHALLENGE_RECOMMEND_PATH));

        ti.Regist(new NrTable_ChallengeCompleteTable(CDefinePath.CHALLENGE_COMPLETE_PATH));

        // 상점 아이템 데이터
        ti.Regist(new NrTable_Store_Item(CDefinePath.STORE_URL));

        ///@brief 교환 상점 테이블
        ti.Regist(new NrTableExchangeShop(CDefinePath.EXCHANGE_SHOP_URL));

        // 2015-09-08 상자아이템 리스트
        ti.Regist(new NrTable_BoxItem(CDefinePath.BOXITEM_DETAIL_URL));

        ti.Regist(new NrTable_TicketItem(CDefinePath.TICKETITEM_DETAIL_URL));

        ti.Regist(new NrTable_FacebookFeedData(CDefinePath.FACEBOOK_FEED_URL));

        ti.Regist(new NrTable_EventDetail(CDefinePath.EVENT_URL));

        ti.Regist(new NrTable_GrowthEvent(CDefinePath.GROWTHEVENT_URL));

        /// @brief 성장 이벤트 2
        ti.Regist(new NrTable_GrowthEvent2(CDefinePath.GROWTHEVENT2_URL));

        // 2015-10-05 자랑하기 - 달성
        ti.Regist(new NrTable_NewGuildReward(CDefinePath.GUILDREWARD_URL));

        // pvp Shop detail(도전의 상점)
        ti.Regist(new NrTable_PVPShopManager(CDefinePath.PVPSHOP_URL));

        ti.Regist(new NrTable_ActionPower(CDefinePath.MAXACTIONPOWER_URL));

        /// 장수 정보 테이블
        ti.Regist(new NrTableGeneral_Info(CDefinePath.GENERALINFO_PATH));

        // 장수 각성 정보
        ti.Regist(new NrTableGeneral_AwakeningInfo(CDefinePath.GENERAL_AWAKENINGINFO_PATH));

        // 진화 경험치
        ti.Regist(new NrTableEvolutionExp(CDefinePath.EVOLUTIONEXP_PATH));

        // 스토리 모드 테이블
        ti.Regist(new NrTable_StoryModeTable(CDefinePath.STORYMODE_INFO_PATH));

        // 스토리 모드 디테일 테이블
        ti.Regist(new NrTable_StoryModeDetailTable(CDefinePath.STORYMODE_DETAIL_PATH));

        // 스토리 모드 리워드 테이블
        ti.Regist(new NrTable_StoryModeRewardTable(CDefinePath.STORYMODE_REWARD_PATH));

        // 스토리 모드 랭크 테이블
        ti.Regist(new NrTable_StoryModeRankTable(CDefinePath.STORYMODE_RANK_PATH));

        // 스토리 모드 체력 소모량 테이블
        ti.Regist(new NrTable_StoryModeCostTable(CDefinePath.STORYMODE_COST_PATH));

        /// @brief [임시]NPC 대사 테이블
        ti.Regist(new NrTable_StoryModeDirectingTable(CDefinePath.STORYMODE_DIRECTING_PATH));

        /// @brief NPC 대사 테이블
        ti.Regist(new NrTable_StoryModeDirectingMainTable(CDefinePath.STORYMODE_DIRECTINGMAIN_PATH));

        /// @brief 장수 인연 테이블
        ti.Regist(new NrTableGeneral_RelationShip_Info(CDefinePath.GENERAL_RELATIONSHIP_INFO_PATH));

        // 거병 스킬 종류
        ti.Regist(new NrTableMagicKind(CDefinePath.GENERAL_MAGIC_KIND_PATH));
        // 거병 스킬 세부
        ti.Regist(new NrTableMagicDetail(CDefinePath.GENERAL_MAGIC_DETAIL_PATH));

        /// @brief 패시브 스킬 정보 테이블
        ti.Regist(new NrTable_PassiveKindInfoTable(CDefinePath.GENERAL_PASSIVE_INFO_PATH));

        // 진화 스킬 종류
        ti.Regist(new NrTableEvolutionSkillKind(CDefinePath.EVOLUTION_SKILL_KIND_PATH));
        // 진화 스킬 세부
        ti.Regist(new NrTableEvolutionSkillDetail(CDefinePath.EVOLUTION_SKILL_DETAIL_PATH));

        // 제단 테이블
        ti.Regist(new NrBaseAltar(CDefinePath.ALTAR_PATH));

        // 종족 테이블
        ti.Regist(new NrBaseClassification(CDefinePath.CLASSIFICATION_PATH));

        // vip 세부 테이블
        ti.Regist(new NrBaseVipDetail(CDefinePath.VIP_DETAIL_PATH));

        // vip 일일지급 테이블
        ti.Regist(new NrBaseVipDaily(CDefinePath.VIP_DAILY_PATH));

        // vip 경험치 테이블
        ti.Regist(new NrBaseVipExp(CDefinePath.VIP_EXP_PATH));

        // 병사 각성 정보 테이블
        ti.Regist(new NrTableSoldier_Activate_Info(CDefinePath.SOLDIER_ACTIVATE_INFO_PATH));

        // 길드 스킬 종류 테이블
        ti.Regist(new NrBaseNewGuildSkill(CDefinePath.NEWGUILD_SKILL_KIND_PATH));

        // 길드 스킬 세부 테이블
        ti.Regist(new NrBaseNewGuildSkillDetail(CDefinePath.NEWGUILD_SKILL_DETAIL_PATH));

        // 길드 서포트 테이블
        ti.Regist(new NrBaseNewGuildSupport(CDefinePath.NEWGUILD_SUPPORT_PATH));

        // 길드 상점 테이블
        ti.Regist(new NrBaseNewGuildStore(CDefinePath.NEWGUILD_STORE_PATH));

        // 2015-11-16 길드 공개 달성보고 보상 테이블
        ti.Regist(new NrTable_NewGuildGiveReward(CDefinePath.NEWGUILD_GUILDGIVEREWARD_PATH));

        // 거병 스킬 테이블
        ti.Regist(new NrTable_MagicKindInfoTable(CDefinePath.MAGICKIND_INFO_PATH));

        // (발탁) 공고 테이블
        ti.Regist(new NrTableRecruitPubNotify(CDefinePath.RECRUITPUBNOTIFY_PATH));

        // 병사대사 테이블
        ti.Regist(new NrBaseSoldierSpeech(CDefinePath.SOLDIER_SPEECH_PATH));

        // 2015-11-26 영지 도적 테이블
        ti.Regist(new NrTableTerrotoryThief(CDefinePath.TERRITORY_THIEF_PATH));

        // 2015-11-26 영지 도적 위치 테이블
        ti.Regist(new NrTableTerrotoryThiefLocation(CDefinePath.TERRITORY_THIEF_LOCATION_PATH));

        ti.Regist(new NrTableBuffKind(CDefinePath.BUFF_KIND_PATH));
        ti.Regist(new NrTableBuffDetail(CDefinePath.BUFF_DETAIL_PATH));
        ti.Regist(new NrBaseBuffState(CDefinePath.BUFF_STATE_PATH));

        // 장수대사 테이블
        ti.Regist(new NrTable_CharTalkTable(CDefinePath.CHAR_TALK_WI_PATH, Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI));

        // Second country instance of the same table type.
        ti.Regist(new NrTable_CharTalkTable(CDefinePath.CHAR_TALK_CHOK_PATH, Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU));

        // Third country instance of the same table type.
        ti.Regist(new NrTable_CharTalkTable(CDefinePath.CHAR_TALK_O_PATH, Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU));

        // 시즌 정보 테이블
        ti.Regist(new NrTableSeasonInfo(CDefinePath.SEASON_INFO_PATH));

        // 메일 세부정보
        ti.Regist(new NrBaseMailDetail(CDefinePath.MAIL_DETAIL_PATH));
        
        // 2016-02-02 국가어 정보 테이블
        ti.Regist(new NrBaseCountryLanguage(CDefinePath.COUNTRY_LANGUAGE_PATH));

        // 도메인 테이블
        ti.Regist(new NrBaseDomain(CDefinePath.DOMAIN_PATH));

		// 2016-02-04 몬스터 정보 테이블
		ti.Regist(new NrBaseMonsterInfo(CDefinePath.MONSTER_INFO_PATH));

		// 2016-02-05 침입 몬스터 테이블
		ti.Regist(new NrBaseInvadeMonster(CDefinePath.INVADE_MONSTER_PATH));

        /// @brief 여신 전투상수 테이블
        ti.Regist(new NrBaseEnthroneConstant(CDefinePath.ENTHRONE_CONSTANT_PATH));

        /// @brief 여신 버프 정보
        ti.Regist(new NrBaseEnthroneBuff(CDefinePath.ENTHRONE_BUFF_PATH));

        /// @brief 여신 사자왕성 정보 테이블
        ti.Regist(new NrBaseEnthroneCastleInfo(CDefinePath.ENTHRONE_CASTLE_INFO_PATH));

        /// @brief 여신 정비사 거점지대 정찰에서 나오는 보상
        ti.Regist(new NrBaseEnthroneExploreReward(CDefinePath.ENTHRONE_EXPLORE_REWARD_PATH));

        /// @brief pk필드 오브젝트 상수 테이블
        ti.Regist(new NrBaseWorldDeathLandPenalty(CDefinePath.WORLD_DEATH_LAND_PENALTY_PATH));

        /// @brief 미니게임 정보 테이블
        ti.Regist(new NrTable_MGMG_InfoTable(CDefinePath.MGMG_INFO_PATH));

        /// @brief 미니게임 인연도 테이블
        ti.Regist(new NrTable_MGMG_FriendShipInfoTable(CDefinePath.MGMG_FRIENDSHIPINFO_PATH));

        /// @brief 미니게임 기본 퀘스트 테이블
        ti.Regist(new NrTable_MGMG_QuestTable(CDefinePath.MGMG_NORMAL_QUEST_PATH, eMGMG_QUEST_CATEGORY.NORMAL));

        /// @brief 미니게임 스페셜 퀘스트 테이블
        ti.Regist(new NrTable_MGMG_QuestTable(CDefinePath.MGMG_SPECIAL_QUEST_PATH, eMGMG_QUEST_CATEGORY.SPECIAL));

        /// @brief 미니게임 기본 퀘스트 디테일 테이블
        ti.Regist(new NrTable_MGMG_QuestDetailTable(CDefinePath.MGMG_QUEST_DETAIL_PATH, eMGMG_QUEST_CATEGORY.NORMAL));

        /// @brief 미니게임 스페셜 퀘스트 디테일 테이블
        ti.Regist(new NrTable_MGMG_QuestDetailTable(CDefinePath.MGMG_SPECIAL_QUEST_DETAIL_PATH, eMGMG_QUEST_CATEGORY.SPECIAL));

        /// @brief 미니게임 버프 테이블
        ti.Regist(new NrTable_MGMG_BuffTable(CDefinePath.MGMG_BUFF_PATH));

        /// @brief 7대 거병도시 정보 테이블
        ti.Regist(new NrTableMagicLevelInfo(CDefinePath.MAGICLEVEL_INFO_PATH));
        /// @brief 7대 거병도시 비용 테이블
        ti.Regist(new NrTableMagicLevelCost(CDefinePath.MAGICLEVEL_COST_PATH));


        /// @brief 이벤트 보상 테이블
        ti.Regist(new BaseEventReward(CDefinePath.EVENT_REWARD_PATH));

        ti.Regist(new BaseRankingEvent(CDefinePath.RANKING_EVENT_PATH));

        /// @brief 장수 스탯 계산용 테이블
        ti.Regist(new NrTableGeneralStatValue(CDefinePath.GENERAL_STAT_VALUE_PATH));

        /// @brief 장수 스탯 추가(레벨업) 계산용 테이블
        ti.Regist(new NrTableGeneralAddStatValue(CDefinePath.GENERAL_ADDSTAT_VALUE_PATH));

        ti.Regist(new NrTableForgeGeneralStatValue(CDefinePath.FORGE_GENERAL_STAT_VALUE_PATH));

        /// @brief 길드 휘장 테이블
        ti.Regist(new NrTableGuildFlag(CDefinePath.GUILD_FLAG_PATH));

        /// @brief 대전전 보상 테이블
        ti.Regist(new NrBasePvpBattleReward(CDefinePath.PVP_BATTLE_REWARD_PATH));

        /// @brief 대전전 순위 테이블
        ti.Regist(new NrBasePvpRanking(CDefinePath.PVP_RANKING_PATH));

        /// @brief 대전전 순위 보상 테이블
        ti.Regist(new NrBasePvpRankingReward(CDefinePath.PVP_RANKING_REWARD_PATH));

        /// @brief 대전전 사용 비용 테이블
        ti.Regist(new NrBasePvpUseCost(CDefinePath.PVP_USECOST_PATH));

        /// @brief 대전전 응원 보상 테이블
        ti.Regist(new NrBasePvpWorshipReward(CDefinePath.PVP_WORSHIP_REWARD_PATH));

        /// @brief 대전전 배틀 배경 테이블
        ti.Regist(new NrBasePvpBattleBG(CDefinePath.PVP_BATTLE_BG_PATH));

        /// @brief 길드 건물 건설 테이블
        ti.Regist(new NrBaseGuildBuildingBuildInfo(CDefinePath.GUILDBUILDING_BUILD_INFO));

        /// @brief 길드 건물 종류 상세 테이블
        ti.Regist(new NrBaseGuildBuildingDetail(CDefinePath.GUILDBUILDING_DETAIL));

        /// @brief 길드 건물 종류 테이블
        ti.Regist(new NrBaseGuildBuildingKind(CDefinePath.GUILDBUILDING_KIND));

        /// @brief 길드 건물 스킬 테이블
        ti.Regist(new NrBaseGuildBuildingSkillKind(CDefinePath.GUILDBUILDING_SKILL_KIND));

        /// @brief 길드 건물 스킬 상세 테이블
        ti.Regist(new NrBaseGuildBuildingSkillDetail(CDefinePath.GUILDBUILDING_SKILL_DETAIL));

        /// @brief 길드 건물 창고 테이블
        ti.Regist(new NrBaseGuildBuildingWareHouse(CDefinePath.GUILDBUILDING_WAREHOUSE));

        /// @brief 길드 건물 망루 테이블
        ti.Regist(new NrBaseGuildBuildingWatchTower(CDefinePath.GUILDBUILDING_WATCHTOWER));

        /// @brief 과금 보상 테이블
        ti.Regist(new NrTableGoldReward(CDefinePath.ITEM_ACCPURCHASEREWARD_PATH));

        /// @brief 전투력 계산 가중치 테이블
        ti.Regist(new NrTable_Item_BattlePower_Rate(CDefinePath.ITEM_BATTLEPOWERRATE_PATH));

        ti.Regist(new NrBaseNpcCastleInfo(CDefinePath.NPC_CASTLE_INFO_PATH));

        ti.Regist(new NrBaseNpcGuildInfo(CDefinePath.NPC_GUILD_INFO_PATH));

        /// @brief 발탁집계
        ti.Regist(new NrBasePickupRate(CDefinePath.RECRUIT_PICKUP_RATE_INFO_PATH));
        // Returned as the task handed to StartTaskSerial in OnEnter, after the character tables
        // task.
        return ti;
    }

    private IEnumerator _WaitToGoNextStage()
    {
        yield return true;
        // 리얼 에어리어 커넥트 응답 수신 대기
        while (connect_gameserver == false)
        {
            yield return true;
        }
        Rcv_WS_CONNECT_GAMESERVER_ACK();
        // The flag is static and outlives this stage instance. Clearing it here consumes the
        // signal once, so a later pass through this stage waits for a fresh connect ACK instead of
        // seeing a leftover true.
        connect_gameserver = false;

        // 아바타 유무 체크 수신 대기
        while (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID <= 0)
        {
            yield return true;
        }

        // Character Info, Town Info 수신 대기
        while (NrTSingleton<EvraVexLogic>.Instance.GetReadyResponse() == false)
        {
            yield return true;
        }

        // This is the last of four waits, in a fixed order: connect flag, character CID, ready
        // response, end packet. The stage move below happens only after all four are satisfied.
        while (NrGlobalReference.Instance.IsRecievedEndPacket == false)
        {
            yield return true;
        }

        // This path leads to LOGIC_GAME_INIT. GS_AUTH_SESSION_ACK moves to PATCH_GAME_INIT
        // instead, so whichever move is requested first decides where this stage goes.
        GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.LOGIC_GAME_INIT);
    }
}
