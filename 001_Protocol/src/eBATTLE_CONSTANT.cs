/// <summary>
/// Ids of tuning constants. Values are explicit ids, not positions. Gaps such as 22 to 24 or 26 to
/// 34 are unused ids, and a new entry needs a free number.
/// </summary>
public enum eBATTLE_CONSTANT
{
	SKILL_ATT_RATE = 1, // 스킬 공격력증가 (현재 사용안함)
	SKILL_DEF_RATE = 2, // 스킬 방어력증가 (현재 사용안함)
	SKILL_HP_RATE = 3, // 스킬 체력증가 (현재 사용안함)
	CASHBUFF_ATT_RATE = 4, // 캐쉬 공력력증가 (현재 사용안함)
	CASHBUFF_DEF_RATE = 5, // 캐쉬 방어력증가 (현재 사용안함)
	CASHBUFF_HP_RATE = 6, // 캐쉬 체력증가 (현재 사용안함)
	ITEMBUFF_ATT_RATE = 7, // 아이템 공력력증가 (현재 사용안함)
	ITEMBUFF_DEF_RATE = 8, // 아이템 방어력증가 (현재 사용안함)
	ITEMBUFF_HP_RATE = 9, // 아이템 체력증가 (현재 사용안함)
	STR_ATT_RATE = 10, // STR 공력력변동치
	STR_DEF_RATE = 11, // STR 방어력변동치
	CMD_HP_RATE = 12, // CMD 체력변동치
	BP_CMD_RATE = 13, // BP 지휘력보정치
	BP_STR_RATE = 14, // BP 무력보정치
	BP_INT_RATE = 15, // BP 지력보정치
	BP_POL_RATE = 16, // BP 정치보정치
	BASE_LV_SOL_NUM = 17, // 기본 LV으로 배치할 수 있는 장수 수
	CMD_SOL_NUM = 18, // CMD에 따라 늘어나는 수
	BRONZE_GENERAL_SOL_NUM = 19, // 브론즈 인재가 추가되는 수
	SILVER_GENERAL_SOL_NUM = 20, // 실버 인재가 추가되는 수
	GOLD_GENERAL_SOL_NUM = 21, // 골드 인재가 추가되는 수
	SOL_DEAD_RATE_RESOURCE_ATT = 25, // 자원거점 공격측 아군 장수 기본 사망률
	STORYMODE_HP_RATE_NPC = 35, // 스토리 모드에서 돌발 몬스터 체력 증감치
	SOL_DEAD_RATE_MON = 42, // 몬스터 장수 사망률(인게임)
	SOL_DEAD_RATE_SIEGE_ATT = 43, // 공성 공격측 아군 장수 기본 사망률
	SOL_DEAD_RATE_RESOURCE_DEF = 44, // 자원거점 방어측 아군 장수 기본 사망률
	SOL_DEAD_RATE_SIEGE_DEF = 45, // 공성전 방어측 아군 장수 기본 사망률
	SOL_DEAD_RATE_FIELD_ATT = 46, // 필드공격전 공격측 아군 장수 기본 사망률
	SOL_DEAD_RATE_FIELD_DEF = 47, // 필드공격전 방어측 아군 장수 기본 사망률
	Scout_Base_Rice = 48, // 정찰 기본 필요 식량
	Scout_Distance_AddRice = 49, // 정찰 정찰 거리 증가당 식량 비용
	/// <summary>
	/// Example: stat 50, tactic level 3 and this constant at 2 give 50 + 3 * 2 = 56.
	/// </summary>
	BT_GEN_STATS_RATE = 58, // 전술 장수 능력치 보정치 (장수능력치 + (전술레벨 * 전술 장수 능력치 보정치))
	RECON_MOVESPEED = 59, // 정찰병크기당 이동력
	PASSIVE_FROM_EXPEDITION_WINRATE = 60, // 원정 실패 시 수성보유자 승률 보정
	WatchTower_AttCount = 61, // 망루 선공 횟수
	BP_MOVESPEED_RATE = 62, // 병사 타입에 따른 이동력 보정치
	BP_INJURY_RATE = 63, // 병사 타입에 따른 부상 보정치
	/// <summary>
	/// Beacon0N is 64 + N, one id per terrain in the order plain, hill, mountain, river, outpost.
	/// </summary>
	Beacon01 = 65, // 평지 봉화대 설치 필요시간
	Beacon02 = 66, // 언덕 봉화대 설치 필요시간
	Beacon03 = 67, // 산  봉화대 설치 필요시간
	Beacon04 = 68, // 강 봉화대 설치 필요시간
	Beacon05 = 69, // 초소 봉화대 설치 필요시간
	BATTLE_SOL_KIND_LIMIT = 78, // 전방 배치 가능 병사 종류 수 제한
	GUILD_WATCHTOWER_ATT_CNT = 95, // 길드 요새 선공 수
	SIEGE_ATT_TIME_ADJUST = 99, // 맹주 시간으로 환산한 공성 시작 보정 시간 (게임상 시간에 더하면 됨)
	/// <summary>
	/// Shares the id 100 with CBP_PILLAGE_VALUE below. A switch cannot list both, and Enum.ToString
	/// may return either name.
	/// </summary>
	DRAGONGOD_GENERAL_SOL_NUM = 100, // 금강인재 등용 시 배치 가능한 장수 수 증가값
	SIEGE_LEVEL_PENALTY = 101, // 대륙 공성전 점령지 공격 시 부족 레벨에 대해 체력/무력 감소 비율
	MAX_SIEG = 102, // 대륙 공성전 점령지 공격 시 무력 감소 최대 상한
	/////////////////////////////////////// 배틀 로직 ///////////////////////////////////
	_BATTLE_CLOSE_WAIT_TIME						 = 10000, // 배틀관련
	_ITEM_ATTACK_MAX_VALUE						 = 10001, // 아이템 최대 공격력 추가 상수
	_ITEM_ATTACK_MIN_VALUE						 = 10002, // 아이템 최소 공격력 추가 상수
	_ITEM_CRITICAL_VALUE						 = 10003, // 아이템 크리티컬율 추가 상수
	_ITEM_DEFENSE_VALUE							 = 10004, // 아이템 방어력 추가 상수
	_ITEM_DODGE_VALUE							 = 10005, // 아이템 회피율 추가 상수
	_ITEM_HIT_VALUE								 = 10006, // 아이템 명중률 추가 상수
	_ITEM_MULTI_HIT_VALUE						 = 10007, // 아이템 다단히트율 추가 상수
	BATTLE_SCORE_HEAL_RATE						 = 10008, // 요새체력 역보정계수
	COMMAND_COMPARE_VALUE						 = 10009, // 지휘력 비교 상수
	CRITICAL_BASE								 = 10010, // 크리티컬기본치
	CRITICAL_DAMAGE_RATE						 = 10011, // 크리공격비율
	CRITICAL_ITEM								 = 10012, // 크리티컬 확률값(10~127)
	CRITICAL_RATE								 = 10013, // 회피공격비율
	DEFENSE_STAT_COMMAND						 = 10014, // 지휘 방어
	DODGE_DAMAGE_RATE							 = 10015, // 회피공격비율
	HIT_DODGE_COMPARE_VALUE						 = 10016, // 명중율 비교 상수
	HIT_EXP_RATE								 = 10017, // 전과 계수
	LEVEL_COMPARE_MAX							 = 10018, // 레벨 최대차
	LEVEL_COMPARE_VALUE							 = 10019, // 레벨 비교 상수
	MAGICAL_DEFENSE_STAT_INT					 = 10020, // 계략공격
	MAGICAL_DEFENSE_STAT_LEVEL					 = 10021, // 계략 레벨 방어
	MAGICAL_DEFENSE_STAT_LEVEL_RATE				 = 10022, // 계략 레벨 방어 비중
	MP_BASE										 = 10023, // MP기본치
	MP_INT										 = 10024, // MP정보치
	MP_LEVEL									 = 10025, // MP레벨치
	MULTI_HIT_STR_DIVISOR						 = 10026, // 다단히트 무력 분할수
	TOTAL_CRITICAL_RATE							 = 10027, // 전체크리티컬 확률(?~100)
	TOTAL_HIT_BASE								 = 10028, // 전체명중기본치
	TOTAL_HIT_MIN								 = 10029, // 최소최종명중
	WOUNDED_GENERAL_RATE						 = 10030, // 장수 부상 확률 2차 보정 비율
	WOUNDED_SOLDIER_RATE_MAX					 = 10031, // 병사 부상 확률 최대 비율
	WOUNDED_SOLDIER_RATE_MIN					 = 10032, // 병사 부상 확률 최소 비율
	USER_CRITICAL_STR							 = 10033, // 유저 크리티컬 무력값
	USER_MULTI_HIT_STR							 = 10034, // 유저 다단히트 무력값
	USER_HIT_LEVEL								 = 10035, // 유저 명중 레벨값
	USER_HIT_CMD								 = 10036, // 유저 명중 지휘값
	USER_DODGE_LEVEL							 = 10037, // 유저 회피 레벨값
	USER_DODGE_CMD								 = 10038, // 유저 회피 지휘값
	NORMAL_DAMAGE_RATE							 = 10039,	// 일반공격 비율
	MAGICAL_DAMAGE_STAT_INT						 = 10040, // 계략공격 지력
	_BATTLE_RETREAT_TIME						 = 10041, // 도망 타임.
	_BATTLE_TURN_CHANGE_TIME					 = 10042, // 턴 연출 시간 타임.
	//PVP 
	CBP_ATK_VALUE								 = 10043, // 병종 공격 증감치
	CBP_PDEF_VALUE								 = 10044, // 병종 물리방어 증감치	
	CBP_MDEF_VALUE								 = 10045, // 병종 계략방어 증감치	
	CBP_HIT_VALUE								 = 10046, // 병종 명중 증감치	
	CBP_DODGE_VALUE								 = 10047, // 병종 회피 증감치	
	CBP_CRITICAL_VALUE							 = 10048, // 병종 치명 증감치	
	CBP_MULIHIT_VALUE							 = 10049, // 병종 다단히트 증감치	
	CBP_CMD_VALUE								 = 10050, // 병종 지휘레벨 증감치	
	CBP_STR_VALUE								 = 10051, // 병종 무력레벨 증감치	
	CBP_INT_VALUE								 = 10052, // 병종 지력레벨 증감치	
	CBP_POL_VALUE								 = 10053, // 병종 정치레벨 증감치	
	CBP_REQCMD_VALUE							 = 10054, // 병력당 요구지휘력 증감치	
	CBP_SOLCNT_VALUE							 = 10055, // 병력수 증감치	
	CBP_SOLATK_VALUE							 = 10056, // 병력 공격력 증감치	
	CBP_SOLPDEF_VALUE							 = 10057, // 병력 물리방어력 증감치
	CBP_VALUE									 = 10058, // 기본 공격 능력치값	
	ATTCK_DURA_DOWN_RATE						 = 10059, // 공격 내구도 감소량	
	SHOT_DURA_DOWN_RATE							 = 10060, // 방어 내구도 감소량
	PARTY_EXP_GET_RATE							 = 10061, // 전방배치된 장수 경험치 획득 정도 (0~1 실수)
	PARTY_EXP_MAX_VALUE							 = 10062, // 경험치 지급 최대값
	DEFENSE_STAT_CMD_ADD						 = 10063, // 방어 지휘
	DEFENSE_STAT_CMD_RATE						 = 10064, // 방어 지휘 비율
	DEFENSE_STAT_ITEM_RATE						 = 10065, // 방어 아이템 비율
	DEFENSE_LEVEL_RATE							 = 10066, // 방어 레벨 비율
	DEFENSE_SOLDIER_RATE						 = 10067, // 방어 병종 비율
	DEFENSE_ITEM_RATE							 = 10068, // 방어 아이템 비율
	ATTACK_STAT_STR_ADD							 = 10069, // 공격 무력
	ATTACK_STAT_INT_ADD							 = 10070, // 공격 지력
	ATTACK_STAT_STR_RATE						 = 10071, // 공격 무력 비율
	ATTACK_STAT_INT_RATE						 = 10072, // 공격 지력 비율
	ATTACK_STAT_ITEM_RATE						 = 10073, // 공격 아이템 비율
	ATTACK_STAT_STR								 = 10074, // 전투시 사용할 공격측 무력
	ATTACK_STAT_INT								 = 10075, // 전투시 사용할 공격측 지력
	ATTACK_LEVEL_RATE							 = 10076, // 공격 레벨 비율
	ATTACK_SOLDIER_RATE							 = 10077, // 공격 병종 비율
	ATTACK_ITEM_RATE							 = 10078, // 공격 아이템 비율
	ATTACK_STAT_ITEM_ADD						 = 10079, // 공격 아이템 레벨
	DEFENSE_STAT_ITEM_ADD						 = 10080, // 방어 아이템 레벨
	_ATTACK_ENHANCE_RATE						 = 10081, // 공격강화
	_DEFENSE_ENHANCE_RATE						 = 10082, // 방어강화
	ADD_RET_MIN_RATE							 = 10083, // 기습 후퇴 확률 증감(최소치)
	ADD_RET_ITEM_RATE							 = 10084, // 기습 후퇴 확률 증감(아이템 레벨)
	/// <summary>
	/// After the 10000 block, ids return to the low range starting at 100. This one equals
	/// DRAGONGOD_GENERAL_SOL_NUM.
	/// </summary>
	CBP_PILLAGE_VALUE							 = 100, // 약탈력 pvp 계산에 적용되는 값
	PLUNDER_LIMITTIME_RATE						 = 119, // 장수복귀시간 증감율
	MILITARY_POSSIBLE_USERLEVEL					 = 136, // 정예구성가능 최소레벨
	MILITARY_ORGRANIZATION_USERLEVEL			 = 137, // 정예구성 최소레벨
	HIDE_ATTACK_USER_COUNT						 = 146, // 기습공격 이용가능 유저수
	BOOSTER_MIN_LEVEL							 = 154, // 부스터 이용가능한 캐릭터 최소레벨
	BATTLE_LIMIT_LEVEL							 = 170, // 검문 살상불가 최대 유저레벨
	RECRUIT_SEARCH_NUM							 = 171, // 모병소 인재 검색 횟수
	RECRUIT_USE_DRAGONBALL						 = 172, // 모병소 검색 사용 신비의 보석
	RECRUIT_SEARCH_TIME							 = 173, // 모병소 재검색 시간
	BATTLEREPEATNUM_MAX							 = 174, // 100-100-40에 전투 한 이후 추가할 반복횟수
	DEPLOYED_MONSTER							 = 175, // 몬스터 배치 수 시연 던젼때문에 들어감
	BATTLE_UNIT_SIZE							 = 176, // 한 유닛의 무력, 지력, 병종 수
	MIN_ATTACK_LEVEL_VALUE						 = 177, // 최소 공격 레벨 보정값
	MAX_ATTACK_LEVEL_VALUE						 = 178, // 최대 공격 레벨 보정값
	DEF_LEVEL_VALUE								 = 179, // def 레벨 보정값
	MDEF_LEVEL_VALUE							 = 180, // mdef 레벨 보정값
	MIN_ATTACK_STRINT_VALUE						 = 181, // 최소 공격 무력/지력 보정값
	MAX_ATTACK_STRINT_VALUE						 = 182, // 최대 공격 무력/지력 보정값
	DEF_STR_VALUE								 = 183, // def 무력 보정값
	MDEF_INT_VALUE								 = 184, // mdef 지력 보정값
	HP_CMD_VALUE								 = 185, // hp 지휘 보정값
	HP_LEVEL_VALUE								 = 186, // hp 레벨 보정값
	/// <summary>
	/// Ids 187 to 189 belong together: the switch, plus the user and monster levels it applies at.
	/// </summary>
	NEW_AI										 = 187, // 새로운 A.I 적용용
	NEW_AI_USER_LEVEL							 = 188, // 새로운 A.I 적용 유저 레벨
	NEW_AI_MONSTER_LEVEL						 = 189, // 새로운 A.I 적용 몬스터 레벨
	BOSSDEF_PER									 = 190, // 보스전투 방어 계수
	RUNAWAY_ACTIVE_HP							 = 191, // 체상황에 따라 도망갈 것인지 판단하는 체력 기준
	RUNAWAY_RATE								 = 192, // 도망갈 확율
	RUNAWAY_LAST_HP								 = 193, // 도망을 간직하고 있는 보스가 있을 때 피가 20퍼 이하일 때 도망갈 확율
	CHAR_TURN_INTERVAL							 = 194, // 캐릭터 턴 인터벌
	MIN_DAMAGE_RATE								 = 195, // 최소 대미지 보장 비율
	BATTLE_SKILL_AI_HEAL_TYPE_HP_RATE			 = 196, // AI에서 HP 회복 스킬의 원형액티브 계수
	ADD_BATTLE_SKILL_RATE_FOR_ANGERLY			 = 197, // 분노도에 따른 전투 스킬 가중치
	SKILL_DIRECTING_RATE						   = 198, //스킬 연출 확율
	IMMUNE_SKILL_COUNT							   = 199, // 스킬을 무시할 수 있는 횟수
	MAX_CONTINUE_BATTLE						     = 200, // 최대 이어하기 제한 횟수
	/// <summary>
	/// The ANGERLY series 201 to 208 and the DAMAGE series 220 to 227 list shapes in the same
	/// order: ONE, TWO, SIDE, LINE, COLUMN, CROSS, SQUARE, ALL. A shape's DAMAGE id is its ANGERLY
	/// id plus 19, e.g. 201 + 19 = 220 and 208 + 19 = 227.
	/// </summary>
	MULTI_GRID_ONE_ANGERLY_RATE				   = 201, // 분노도 1일때 타격력 보정값
	MULTI_GRID_TWO_ANGERLY_RATE				   = 202, // 분노도 2일때 타격력 보정값
	MULTI_GRID_SIDE_ANGERLY_RATE				   = 203, // 분노도 SIDE일때 타격력 보정값
	MULTI_GRID_LINE_ANGERLY_RATE				   = 204, // 분노도 LINE일때 타격력 보정값
	MULTI_GRID_COLUMN_ANGERLY_RATE				 = 205, // 분노도 COLUMN일때 타격력 보정값
	MULTI_GRID_CROSS_ANGERLY_RATE				   = 206, // 분노도 CROSS일때 타격력 보정값
	MULTI_GRID_SQUARE_ANGERLY_RATE				 = 207, // 분노도 SQUARE일때 타격력 보정값
	MULTI_GRID_ALL_ANGERLY_RATE				     = 208, // 분노도 ALL일때 타격력 보정값
	NORMAL_ATTACK_ANGERLY_RATE					   = 209, // 노말 어택
	ENDURE_DAMAGE_ALGERLY_RATE					   = 210, // 데미지를 받았을 때 분노도 추가 보정비율
	MOKET_MAKE_LEVEL							       = 211, // 목책 레벨 차이 클 때 수성 유닛 증가량
	MOKET_MAKE_TURN								       = 212, // 목책 생성 시작 시점
	MOKET_MAKE_END_TURN							     = 213, // 목책 생성 종료 시점
	MOKET_RUN_TURN								       = 214, // 목책 반으로 나눠주는 시점
	MOKET_MAKE_RATE								       = 215, // 목책 생성 증가율
	AGGRO_RATE								           = 216, // 어그로
	DEAD_ANGERLY_RATE							       = 217, // 분노값 사망시절반감소
	/// <summary>
	/// The plunder cap sits next to the general cap, 219. Both are separate ids.
	/// </summary>
	MAX_PLUNDER_ANGERLY_POINT					     = 218, // 약탈전일 경우 적용되는 최대분노점수
	MAX_ANGERLY_POINT					             = 219, // 최대분노점수
	MULTI_GRID_ONE_DAMAGE_RATE					   = 220, // 범위 유닛 수에 따른 데미지 (ONE)
	MULTI_GRID_TWO_DAMAGE_RATE					   = 221, // 범위 유닛 수에 따른 데미지 (TWO)
	MULTI_GRID_SIDE_DAMAGE_RATE				     = 222, // 범위 유닛 수에 따른 데미지 (SIDE)
	MULTI_GRID_LINE_DAMAGE_RATE				     = 223, // 범위 유닛 수에 따른 데미지 (LINE)
	MULTI_GRID_COLUMN_DAMAGE_RATE				   = 224, // 범위 유닛 수에 따른 데미지 (COLUMN)
	MULTI_GRID_CROSS_DAMAGE_RATE				   = 225, // 범위 유닛 수에 따른 데미지 (CROSS)
	MULTI_GRID_SQUARE_DAMAGE_RATE				   = 226, // 범위 유닛 수에 따른 데미지 (SQUARE)
	MULTI_GRID_ALL_DAMAGE_RATE					   = 227, // 범위 유닛 수에 따른 데미지 (ALL)
	BATTLE_MOVE_SPEED							       = 228, // 이동력

	/// <summary>
	/// Base forms of ids 181 to 184, each 48 higher: 181 + 48 = 229 through 184 + 48 = 232.
	/// </summary>
	BASE_MIN_ATTACK_STRINT_VALUE				   = 229, // 최소 공격 무력/지력 보정값 (기본)
	BASE_MAX_ATTACK_STRINT_VALUE				   = 230, // 최대 공격 무력/지력 보정값 (기본)
	BASE_DEF_STR_VALUE							       = 231, // def 무력 보정값 (기본)
	BASE_MDEF_INT_VALUE							       = 232, // mdef 지력 보정값 (기본)
	eBC_WORLD_MAP_MOVING_SPEED = 10085,
	eBATTLE_CONSTANT_StartTownHallDefTurn = 10086,
	SCOUT_COST_DISTANCE_RATIO = 10087,
	SCOUT_COST_MINIMUM_VALUE = 10088,
}
