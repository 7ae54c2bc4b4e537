using Protocol.Plugin.Define;


namespace Protocol.Plugin.Define
{
	public enum eAUTH_SYSTEM_TYPE
	{
		E_AUTH_SYSTEM_TYPE_NONE = 0,
		E_AUTH_SYSTEM_TYPE_EDITOR = 1,
		E_AUTH_SYSTEM_TYPE_GOOGLE = 2,
		E_AUTH_SYSTEM_TYPE_FACEBOOK = 3,
		E_AUTH_SYSTEM_TYPE_GUEST = 4
	}

	/// <summary>
	/// Implicit values run 0 to 3, so inserting a member renumbers every later one.
	/// </summary>
	public enum eACCOUNT_MEMBER_TYPE
	{
		E_ACCOUNT_MEMBER_TYPE_NONE = 0,
		E_ACCOUNT_MEMBER_TYPE_EDITOR,
		E_ACCOUNT_MEMBER_TYPE_TELDETEC,
		E_ACCOUNT_MEMBER_TYPE_NPCUSER,
	}

	
	/// <summary>
	/// Every member is a negative failure code from -1 to -3; no success value is defined here.
	/// </summary>
	public enum eADD_GENERALCOLLECTION
	{
		eADD_GENERALCOLLECTION_FAIL_NOTITEM = -1,
		eADD_GENERALCOLLECTION_FAIL_NOTFUNC = -2,
		eADD_GENERALCOLLECTION_FAIL_FULL = -3,
	}

	public enum eALRAMTYPE
	{
		eALRAMTYPE_PLUNDERMOVE = 1,
		eALRAMTYPE_PLUNDERBATTLE = 2,
		eALRAMTYPE_SCRAMBLEMOVE = 3,
		eALRAMTYPE_SCRAMBLEBATTLE = 4,
		eALRAMTYPE_BATTLE_SIEGE_MOVE = 5,
		eALRAMTYPE_BATTLE_SIEGE_BATTLE = 6,
	}

	public enum eAltarResource
	{
		RICE    = 0,
		WOOD,
		COPPER,
		IRON,
		STEEL,
		/// <summary>
		/// MAX is 5, one past Steel, so it counts the resources; add new ones before it.
		/// </summary>
		MAX
	}

	/// <summary>
	/// 스킬 타입 
	/// </summary>
	public enum eBATTLE_BATTLESKILL_TYPE
	{
		eBATTLE_BATTLESKILL_TYPE_ACTIVE = 1,
		eBATTLE_BATTLESKILL_TYPE_PASSIVE = 2,
		eBATTLE_BATTLESKILL_TYPE_AURA = 3
	}

	/// <summary>
	/// 스킬 타게팅 타입
	/// </summary> 
	public enum eBATTLE_BATTLESKILL_TARGETTYPE
	{
		eBATTLE_BATTLESKILL_SELF = 1,		// 자신
		eBATTLE_BATTLESKILL_SELF_FRIEND = 2,	// 자신 + 아군
		eBATTLE_BATTLESKILL_ENEMY = 3,		// 적
		eBATTLE_BATTLESKILL_ALL = 4	// 적 + 아군
	}

	public enum eBATTLE_SKILLDETAILATB
	{
		BATTLE_SKILLDETAILATB_NONE = 0,
		BATTLE_SKILLDETAILATB_AFTERUSED = 1,
		BATTLE_SKILLDETAILATB_ABNOMALCONDITION = 2
	}

	
	/// <summary>
	/// No access modifier, so this enum is internal and cannot be seen outside its assembly.
	/// </summary>
	enum eBOOKMARK_TYPE : int
	{
		eBOOKMARK_FIRST = 0,	// 첫번째 북마크
		eBOOKMARK_SECOND,		// 두번째 북마크
		eBOOKMARK_THIRD,		// 세번째 북마크
	}


	public enum E_CHANNEL_STATE
	{
		E_CHANNEL_STATE_RUN = 0,	/// 사용 가능 채널 입니다.
		E_CHANNEL_STATE_SHUTDOWN,	/// 채널 동작을 멈춤 입니다.
	}

	
	public enum E_CONTENTS_DISABLE
	{
		E_CONTENTS_DISABLE_NONE = 0,		// 아무것도 PUBLIC 상태
		E_CONTENTS_DISABLE_MAKE,        //  장비제작
		E_CONTENTS_DISABLE_MARKET_AUTO_BUY, // 시세 자동구매
		E_CONTENTS_DISABLE_CREATE_CHAR, //  캐릭터 생성
		E_CONTENTS_DISABLE_PVPBATTLE, //  개인간 전투
		/// <summary>
		/// END is 5, one past the last disable switch.
		/// </summary>
		E_CONTENTS_DISABLE_END		//  최대값 
	}


	public enum E_COLOSSEUM_RESULT
	{
		E_COLO_RESULT_SUCCESS = 0,										// 성공
		E_COLO_RESULT_FAILED,                // 실패
		E_COLO_RESULT_FAILED_NOCOLO,                // 실패 (자신의 정보가 없을 때)
		E_COLO_RESULT_FAILED_NONDT,                // 실패 (던전 시간이 아님)
		E_COLO_RESULT_FAILED_NOENEMY,                // 실패 (공략할 개인 콜로가 없음)
		E_COLO_RESULT_FAILED_NORANKGRADE,                // 실패 (Rank Grade 가 없음)
		E_COLO_RESULT_FAILED_BATTLE,                // 실패 (배틀 중)
		E_COLO_RESULT_FAILED_BATTLE_REWARD_MAX,                // 실패 (배틀 중)
		E_COLO_RESULT_FAILED_BATTLE_NODATA,                // 실패 (배틀 후 정보 삭제)
		E_COLO_RESULT_FAILED_BATTLE_RANKOVER,                // 실패 (랭크 상위 입니다.)
		E_COLO_RESULT_FAILED_BATTLE_CNT_OVER,                // 실패 (일일 횟수 초과)
		/// <summary>
		/// Implicit values: WEEKLY_REWARD_ALREADYGET is 11 and DAILLY_REWARD_GET is 12.
		/// </summary>
		E_COLO_RESULT_FAILED_WEEKLY_REWARD_ALREADYGET,                  // 실패 (주간정보 보상 중복) // E_COLO_RESULT_FAILED_WEEKLY_REWARD_ALREADYGET(11) 가 넘어 가면, 클라가 오동작 할 수도 있음.
		E_COLO_RESULT_FAILED_DAILLY_REWARD_GET,													// 실패 (일일 보상을 이미 받았다) // 코드를 왠만해선 추가하지 말것. 
		/// <summary>
		/// The two failures the arena manager answers with a message of their own
		/// (ColosseumManager.OnRecv_ResultNotify): the rank asked for is already held by another
		/// ranker (the arena info is asked again), and the entry was refused.
		/// </summary>
		RESULT_FAIL_RANKER_EXIST = 13,
		RESULT_FAIL_ENTRY = 14,
		/// <summary>
		/// END is 15.
		/// </summary>
		E_COLO_RESULT_END																			//  최대값 
	}

	
	public enum E_CARD_CHOICE_SELECT_TYPE
	{
		E_CARD_SEL_TASK = 0,
		E_CARD_SEL_USER_DUNGEON = 1,
		E_CARD_SEL_BATTLE_RESULT = 2,
		/// <summary>
		/// TYPE_MAX is 3 and counts only the values 0 to 2.
		/// </summary>
		E_CARD_SEL_TYPE_MAX = 3,

		/// <summary>
		/// 99 lies outside that range, so anything sized or looped by TYPE_MAX leaves it out.
		/// </summary>
		E_CARD_SEL_TASK_OPEN = 99
	}



	/// <summary>
	/// The byte base limits values to 0 to 255; the members here use 0 to 7.
	/// </summary>
	public enum E_GENERAL_UPDATE_INFO_TYPE : byte
	{
		E_GENERAL_UPDATE_INFO_TYPE_LEVEL,				// 경험치에 의한 변경
		E_GENERAL_UPDATE_INFO_TYPE_EXP,					// 경험치  
		E_GENERAL_UPDATE_INFO_TYPE_STATUS,				// 스탯 능력치 
		E_GENERAL_UPDATE_INFO_TYPE_GRADE,				// 등급
		E_GENERAL_UPDATE_INFO_TYPE_HP,				    // 체력
		E_GENERAL_UPDATE_INFO_TYPE_MP,				    // 내력 
		E_GENERAL_UPDATE_INFO_TYPE_MAXHP,				// 체력
		E_GENERAL_UPDATE_INFO_TYPE_MAXMP                // 내력 
	}

	public enum E_GUILD_UPDATE_KIND
	{
		GUILD_UPDATE_KIND_CREATED = 0,			// 길드 생성
		GUILD_UPDATE_KIND_DISBANDED,			// 길드 해체
		GUILD_UPDATE_KIND_FUND,					// 길드 자금 변화
		GUILD_UPDATE_KIND_LEVEL,				// 길드 레벨 변화
		GUILD_UPDATE_KIND_MESSAGE,				// 길드 메시지 변화
	}

	public enum E_GUILD_MEMBER_UPDATE_KIND
	{
		MEMBER_UPDATE_KIND_CONNECTED = 0,		// 길드원 접속
		MEMBER_UPDATE_KIND_DISCONNECTED,		// 길드원 접속 종료
		MEMBER_UPDATE_KIND_CHANGED_RANK,		// 길드원 직위 변화
		MEMBER_UPDATE_KIND_CHANGED_MAP,			// 길드원 지도 위치 변화
		MEMBER_UPDATE_KIND_JOINED,				// 길드원 가입
		MEMBER_UPDATE_KIND_LEFT,				// 길드원 떠남(탈퇴)
		MEMBER_UPDATE_KIND_DISCHARED,			// 길드원 파면
		MEMBER_UPDATE_KIND_NEW_REGULAR,			// 새길드원
		MEMBER_UPDATE_KIND_NEW_MASTER,			// 길드장으로 임명
	}

	public enum E_ITEM_CREATE_TYPE
	{
		E_ITEM_CREATE_TYPE_NORMAL = 0,							// 외부
		E_ITEM_CREATE_TYPE_BATTLE_DROP,							// 전투에서 얻은 아이템
		E_ITEM_CREATE_TYPE_QUEST_REWARD,						// 퀘스트 보상
		E_ITEM_CREATE_TYPE_QUEST_GROUP_REWARD,					// 퀘스트 그룹 보상
		E_ITEM_CREATE_TYPE_QUEST_ACCEPT,						// 퀘스트 수락
		E_ITEM_CREATE_TYPE_TERRITORY,							// 지역 
		E_ITEM_CREATE_TYPE_MOENY,								// 상점 구매
		E_ITEM_CREATE_TYPE_COLLECT,								// 수집
		E_ITEM_CREATE_TYPE_BATTLE_TRIGGER,						// 전투 중 발생 아이템
		E_ITEM_CREATE_TYPE_BATTLE_LEAGUE,						// 모략전 보상 아이템
		E_ITEM_CREATE_TYPE_BATTLE_REWARD,						// 전투 승리보상
		E_ITEM_CREATE_TYPE_BATTLE_BONUS,						// 전투 종전보상
		E_ITEM_CREATE_TYPE_BATTLE_EPIC_DROP,					// 영웅호걸에서 전투에서 얻은 아이템
		E_ITEM_CREATE_TYPE_TASK_REWARD,							// 업무보상
		E_ITEM_CREATE_TYPE_MILITARYUNITY_CLEAR,					// 군비연마 Clear
		E_ITEM_CREATE_TYPE_TRAINING_CLEAR,						// 단련장 Clear
		E_ITEM_CREATE_TYPE_NONPLAY,								// NonPlay 시간에 따른 아이템 생성
		E_ITEM_CREATE_TYPE_BATTLE_PARTY,						// 파티방 일반 버전
		E_ITEM_CREATE_TYPE_PARTYSCENRIOBATTLEREWARD,			// 파티방 시나리오 전용 보상
		E_ITEM_CREATE_TYPE_BATTLE_GUILD,						// 길드대전 보상
		E_ITEM_CREATE_TYPE_QUIZ_REWARD,							// 퀴즈 보상
		E_ITEM_CREATE_TYPE_PCROOM,								// PC방 
		E_ITEM_CREATE_TYPE_LEARN_GENERAL,						// 장군 풍월
		E_ITEM_CREATE_TYPE_USER_DUNGEON,						// 사용자 던젼 아이템 드랍
		E_ITEM_CREATE_TYPE_MAKE,                                // 제작 기술
		E_ITEM_CAEATE_TYPE_CHOICE_REWARD_ITEM,					// 선택 보상 아이템
		E_ITEM_CREATE_TYPE_CHOICE_REWARD_MONEY,					// 선택 보상 기본재화
		E_ITEM_CREATE_TYPE_MOVE,                                // 이거 아이템 아니다.
		E_ITEM_CREATE_TYPE_MAKE_CREATE_ITEM,					// 제작기술로 만든 아이템. 
		E_ITEM_CREATE_TYPE_BABEL,								// 함정패.
		E_ITEM_CREATE_TYPE_EXPEDITION_COMPLETE,                 // 원정 보상.
		E_ITEM_CREATE_TYPE_CHALLENGE_REWARD,					// 챌린지 클리어 보상
		E_ITEM_CREATE_TYPE_STORYMODE_REWARD,					// 영웅호걸 보상
		E_ITEM_CREATE_TYPE_STORYMODE_ALLCLEAR_REWARD,			// 영웅호걸 전체 클리어 보상
		E_ITEM_CREATE_TYPE_TIME_REWARD,				            // 시간별 지급
		E_ITEM_CREATE_TYPE_OPENEVENT,				            // Open이벤트 지급
		E_ITEM_CREATE_TYPE_GROWTHEVENT,								// 成长活动发放。
		E_ITEM_CREATE_TYPE_COLOSSEUM_BATTLE_REWARD,             // 개인 콜로세움 보상 
		/// <summary>
		/// END is 38, one past COLOSSEUM_BATTLE_REWARD at 37. Add new sources just before END,
		/// because an insertion earlier shifts every later value.
		/// </summary>
		E_ITEM_CREATE_TYPE_END										// 최대값
	}

	/// <summary>
	/// 장군들 리스트
	/// </summary>
	public enum E_LISTTYPE
	{
		NONE = 0,			// 없음
		BUILDUP,			// 건축리스트
		EXTEND_TYPE,		// 개간리스트
		DEMOLITION,			// 철거리스트
		DISPENSATION_TYPE,	// 배급리스트
		EXTRACTION_TYPE,	// 징수리스트
		TEXCOLLECTION,		// 조세수집리스트
		TECHDEVLOP,			// 기술개발리스트
		/// <summary>
		/// BARRACK is 8.
		/// </summary>
		BARRACK				// 병영
	};

	/// <summary>
	/// OX 퀴즈 참가자 상태
	/// </summary>
	public enum E_OXQUIZ_PARTICIPANT_STATE
	{
		E_OXQUIZ_FAIL = 0,			/// 퀴즈 탈락
		E_OXQUIZ_OK = 1,			/// 퀴즈 참가중
	}

	/// <summary>
	/// OX 퀴즈 스케줄러 이벤트 타입
	/// </summary>
	public enum E_OXQUIZ_SCHEDULER
	{
		E_OXQUIZ_WAITING = 0,
		E_OXQUIZ_ENTERUSER = 1,
		E_OXQUIZ_FREETIME_30 = 2,
		E_OXQUIZ_FREETIME_20 = 3,
		E_OXQUIZ_SENDDEFAULTITEM = 4,
		E_OXQUIZ_FREETIME_10 = 5,
		E_OXQUIZ_START_5 = 6,
		E_OXQUIZ_START_4 = 7,
		E_OXQUIZ_START_3 = 8,
		E_OXQUIZ_START_2 = 9,
		E_OXQUIZ_START_1 = 10,
		E_OXQUIZ_QUESTION_START = 11,
		E_SENDQUESTION = 12,
		E_ANSWERCOLLECT = 13,
		E_SENDRIGHTANS = 14,
		/// <summary>
		/// The main sequence uses 0 to 15 in declaration order, so SENDDEFAULTITEM (4) falls
		/// between FREETIME_20 and FREETIME_10.
		/// </summary>
		E_OXQUIZ_END = 15,
		/// <summary>
		/// The notification events start at 50, which keeps them apart from the 0 to 15 sequence.
		/// </summary>
		E_OXQUIZ_EARLY_START_NFY = 50,
		E_OXQUIZ_EARLY_END_NFY = 51,
		E_OXQUIZ_USERCOUNT_NFY = 52,
		E_OXQUIZ_USERWALKOUT_NFY = 53,
	}



	/// <summary>
	/// OX 퀴즈 타입
	/// </summary>
	public enum E_OXQUIZ_TYPE
	{
		E_QUIZ_SPORTS = 0,
		E_QUIZ_COMMONSENSE = 1,
		E_QUIZ_3PM = 2,
		/// <summary>
		/// E_QUIZ_MAX is 3 and counts the three quiz types.
		/// </summary>
		E_QUIZ_MAX = 3
	}

	public enum E_SUBCHAR_CREATE_TYPE
	{
		E_SUBCHAR_CREATE_TYPE_NORMAL = 0,					// 외부
		E_SUBCHAR_CREATE_TYPE_BATTLE_DROP,					// 전투에서 발생
		E_SUBCHAR_CREATE_TYPE_HUNTCHAR,						// 사냥에서 발생
		E_SUBCHAR_CREATE_TYPE_GUARDCHAR,					// 난입에서 발생
		/// <summary>
		/// END is 4.
		/// </summary>
		E_SUBCHAR_CREATE_TYPE_END							// 최대값
	}

	/// <summary>
	/// 구성원 정렬
	/// </summary>
	public enum GENERAL_SORT
	{
		COMBATPOWER_DESC = 0,
		COMBATPOWER_ASC,

		STR_DESC,
		STR_ASC,

		CMD_DESC,
		CMD_ASC,

		INT_DESC,
		INT_ASC,

		POL_DESC,
		POL_ASC,

		LEVEL_DESC,
		LEVEL_ASC,

		NAME,
		/// <summary>
		/// DESC is even and ASC is odd for 0 to 11. NAME at 12 breaks that pattern, so GRADE_DESC
		/// is 13 and GRADE_ASC is 14.
		/// </summary>
		GRADE_DESC,
		GRADE_ASC,

		/// <summary>
		/// COUNT is 15.
		/// </summary>
		COUNT
	}

	/// <summary>
	/// 영웅호걸 구성원 정렬
	/// </summary>
	public enum GENERAL_SORT_STORYMODE
	{
		RECOMMEND_DESC = 0,

		/// <summary>
		/// RECOMMEND_DESC takes 0, so here the DESC members are odd (STR_DESC is 1). COUNT is 7.
		/// </summary>
		STR_DESC,
		STR_ASC,

		CMD_DESC,
		CMD_ASC,

		INT_DESC,
		INT_ASC,

		COUNT
	}

	/// <summary>
	/// 구성원 정렬
	/// </summary>
	public enum GENERAL_SORT_SUBGENRAL
	{
		COMBATPOWER_DESC = 0,
		COMBATPOWER_ASC,

		STR_DESC,
		STR_ASC,

		CMD_DESC,
		CMD_ASC,

		INT_DESC,
		INT_ASC,

		POL_DESC,
		POL_ASC,

		LEVEL_DESC,
		LEVEL_ASC,

		NAME,
		GRADE_DESC,
		GRADE_ASC,

		/// <summary>
		/// Members 0 to 14 have the same values as in GENERAL_SORT. EFFICIENCY_DESC is 15 and COUNT
		/// is 16.
		/// </summary>
		EFFICIENCY_DESC,

		COUNT,

		/// <summary>
		/// The picker's callers' orders, after COUNT: by the building's own stat (ALL, TOWER,
		/// EDUCATION, CASTLE, the research list), by one ability, by level, by the five-star
		/// boost, by loadage.
		/// </summary>
		ALL,
		TOWER,
		EDUCATION,
		CASTLE,
		STAFF_OFFICE_GENERAL_LIST_ROW,
		GSS_COMMAND,
		GSS_STR,
		GSS_INT,
		GSS_POLITICS,
		LV_HIGH,
		SUBGEN_1PICK_BUILD_UPBOOST,
		SORT_CMD,
		SORT_LOADAGE,
	}

		
	/// <summary>
	/// 미배속 구성원 정렬
	/// </summary>
	public enum GENERAL_SORT_UNEMPLOMENT
	{
		GENERALALL = 0,
		BRONZE,
		SILVER,
		GOLD,
		DRAGONGOD,

		/// <summary>
		/// COUNT is 5.
		/// </summary>
		COUNT
	}

	/// <summary>
	/// 도원 오픈 모드
	/// </summary>
	public enum OpenMode
	{
		// 기본 모드
		BASIC = 0,

		// 원정 수행 모드
		EXPEDITION = 1,

		// 건틀렛 수행 모드
		BATTLE = 2,

		// 티어 편입 선택 모드
		TERRITORY_ASSIGN = 3,

		// 장비 장착창
		EQUIPPED = 4,

		// 장군 진급
		EVOLUTION = 5,

		// 장군 진급 ( 영웅 호걸 모드 )
		STORYMODE = 6,

		// 보좌 선택
		SUBGENERAL = 7,

		// 제조 기술창
		FORGE = 8,

		// 제조 기술창 ( 강화 )
		FORGE_REINFORCE = 9,
		
		// 정찰 대기소
		SCOUT = 10,

		// 병사 훈련소
		TRAINING_SOLDIER = 11,

		// 건물 업그레이드
		BUILDING_UPGRADE = 12,

		// 행정부
		STAFF_OFFICE = 13,

		// 장군 초상 변경.
		CHANGE_GOONZU_PORTRAIT = 14,

		// 병사 진급
		UPRADE_SOLDIER = 15,

		// 영지전(공성/수성) 부대선택
		ALLYBATTLE_GATHER = 16,
		ALLYBATTLE_JOIN = 17,

		// 전투지원부대 선택
		BATTLESUPPORT = 18,

		// 개인 콜로세움
		COLOSSEUM = 19,

		// 군단 건물 지원	
		GUILDBUILDING_SUPPORT = 20,
		
		// 장군 각성
		GENERAL_AWAKENING = 21,

		// The picker's other callers: the world map unit, soldier promotion, hero mode, the
		// training ground, a territory building, the colosseum, the five-star boost, research.
		SELECT_WORLDMAP = 22,
		Type_Soldier_Upgrade = 23,
		STORYMODE_SELECT_GENERAL = 24,
		AssignTerritory = 25,
		BUILDING = 26,
		COLOSSEUM_CHAGNE_GENERAL = 27,
		FIVESTAR_SUBGEN_BUILDING_SELECT = 28,
		SELECT_TARGET_RESEARCH = 29,

		// The tutorial picker's modes.
		to_DLD_GENERAL_INFO_TY_DUEL = 30,
		to_DLD_GENERAL_INFO_TY_MAIL = 31,
		DLD_GENERAL_INFO_TY_EQUIPPED_MODE = 32,
		to_DLG_GENERAL_INFO_TY_SOL_TRAINING = 33,
		to_DLD_GENERAL_INFO_TY_TRAINING_SWORD = 34,
		to_DLD_GENERAL_INFO_TY_EXPEDITION = 35,
		to_DLD_GENERAL_INFO_TY_SOL_UPGRADE = 36,
		to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND = 37,
		to_DLD_GENERAL_INFO_TY_FORGE_MODE = 38,
		to_DLD_GENERAL_INFO_TY_PORT = 39,
		to_DLD_GENERAL_INFO_TY_GOONZU_CHANGE_PORTRAIT = 40,

		// No mode set yet.
		UNKNOWN = -1
	}

	public enum DESIRE
	{
		/// <summary>
		/// Several names share one value, so BUILD == EXTEND == DRAFT == PLUNDER (30). A switch
		/// cannot list two of them as cases, and ToString on 30 may return any of those names.
		/// </summary>
		BUILD = 30,
		EXTEND = 30,
		TEARDOWN = 30,
		DRAFT = 30,
		TECHDEVELOP = 40,
		DISPENSATION = 20,
		EXTRACTION = 20,
		GENERALTALK = 40,
		RUMORCONFIRM = 50,
		PLUNDER = 30,
		DEFFENCE = 10,
		RECRUIT = 30,
	}

	public enum E_ATTACK_GRID_TYPE
	{
		GRID_ONE = 0,
		GRID_SIDE,
		GRID_LINE,
		GRID_TWO,
		GRID_COLUMN,
		GRID_CROSS,
		GRID_ALL,
		GRID_SQUARE,
		/// <summary>
		/// MAX is 8.
		/// </summary>
		MAX
	}

	public enum VENDER_TYPE
	{
		VENDER_TYPE_ALL = 0,
		VENDER_TYPE_GAME,
		VENDER_TYPE_WEB,
		/// <summary>
		/// Values 3 and 4 are skipped, so SKT to APPLE are 5 to 9.
		/// </summary>
		VENDER_TYPE_SKT = 5,
		VENDER_TYPE_KT,
		VENDER_TYPE_LG,
		VENDER_TYPE_GOOGLE,
		VENDER_TYPE_APPLE

	}

	public enum WAR_STATE
	{
		LEAVE = 0,		// 출전
		RETURN,			// 귀환
		COLLECT,		// 무기보급
		STAY,			// 부대대기
		BATTLE,			// 전투중
		BATTLE_END,		// 전투종료
		FORCE_RETURN,	// 정찰 강제 귀환
		// Names the callers use beside the ones above; each a value of its own.
		PVP_PVP = 7,
		PVP_DEFFENCE = 8,
		PVP_ATTACK = 9,
		WAR_RETREAT = 10,
		WAR_MARCH = 11,
		WAR_MARCH_WAIT = 12,
		WAR_OCCUPY = 13,
		WAR_BATTLE = 14,
		ARRIVED = 15,
		WAR_ING = 16,
		WAR_BASIC = 17,
		WS_STATION = 18,
		WS_ONMOVE = 19,
		WS_RETURN = 20,
	}

	public enum eBUFF_FROM
	{
		/// <summary>
		/// Values are explicit and leave gaps (12, 22–23, 25–28, 34–40 and others). New sources need a
		/// free number.
		/// </summary>
		GOONZU_SKILL_0 				= 1,
		GOONZU_SKILL_1 				= 2,
		GOONZU_SKILL_2 				= 3,
		/// <summary>
		/// GOONZU_SKILL_MAX (4) is one past GOONZU_SKILL_2, so 4 − 1 = 3 entries in the group.
		/// </summary>
		GOONZU_SKILL_MAX			= 4,
		EQUIP_WEAPON 				= 5,
		EQUIP_ARMOR 				= 6,
		EQUIP_RIDE 					= 7,
		EQUIP_TREASURE 				= 8,
		TOWERLEFT 					= 9,
		TOWERRIGHT 					= 10,
		/// <summary>
		/// The last of the sources the buff sum leaves out (the ones up to here are the lord's
		/// skills, his equipment and the territory's own).
		/// </summary>
		eTERRITORY					= 11,
		MOOHON_SKILL_1				= 13,
		MOOHON_SKILL_2				= 14,
		MOOHON_SKILL_3				= 15,
		MOOHON_SKILL_4				= 16,
		MOOHON_SKILL_5				= 17,
		MOOHON_SKILL_6				= 18,
		MOOHON_SKILL_7				= 19,
		MOOHON_SKILL_8				= 20,
		/// <summary>
		/// The shield levels: a shield buff's value is scaled by its Param2 (percent).
		/// </summary>
		eSheildLv1					= 21,
		eSheildLv4					= 24,
		VIP							= 29,
		ITEM_USE					= 30,
		ITEM_USE_2					= 31,
		ePASSIVE					= 32,
		GENERAL_LOCAL				= 33,			// 서식지로 인한 효과 적용시 해당 타입 사용
		STAFF_OFFICE_0				= 41,
		STAFF_OFFICE_1				= 42,
		STAFF_OFFICE_2				= 43,
		/// <summary>
		/// STAFF_OFFICE_MAX works the same way: 44 − 41 = 3 entries.
		/// </summary>
		STAFF_OFFICE_MAX			= 44,
		// The sources of the buff state table's rows (DLG_BuffState).
		BUFF_FROM_GOONZU_SKILL		= 45,
		BUFF_FROM_SUBSCRIPTION		= 46,
		BUFF_TERRITORY_MGMG_KIND	= 47,
		BUFF_HARDCORE_MGMG_KIND		= 48,
		BUFF_SEASONRANKING_PRIZE	= 49,
		eSEASON						= 50,
		MGMG						= 51,
		ENTHRONE					= 52,			//!< 즉위
		SOLDIER_RESEARCH_0			= 61,
		SOLDIER_RESEARCH_1			= 62,
		SOLDIER_RESEARCH_2			= 63,
		SOLDIER_RESEARCH_DEBUFF_0	= 71,
		SOLDIER_RESEARCH_DEBUFF_1	= 72,
		SOLDIER_RESEARCH_DEBUFF_2	= 73,
		/// <summary>
		/// MAX follows 73 and so is 74.
		/// </summary>
		MAX
	}
}
