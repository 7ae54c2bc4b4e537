/// <summary>
/// Effect names as plain string constants. C# copies const values into each caller at compile time,
/// so a changed value takes effect only where callers are rebuilt.
/// </summary>
public class NrEffectDefine
{
	// 레벨 업 이펙트
	public const string LEVEL_UP = "level_up";
	
	public const string DUNGEON_PORTAL = "dungeon_portal";

	/// <summary>
	/// The name and the value differ; lookups go by the value "heal_hit".
	/// </summary>
	public const string SOL_RECRUIT = "heal_hit";

	public const string QUEST_ACCECPT = "dg_king_quest_ok";

	public const string QUEST_QUALIFIC = "dg_king_quest_qualification";

	public const string QUEST_COMPLETE = "dg_king_quest_final";

	public const string HUNT_SUCCESS = "capture_success";

	public const string HUNT_FAILURE = "capture_failure";

	public const string BONUS_CHAR = "bf_bonuschar";

	/// <summary>
	/// This constant, not PINCER_ATTACK_ORDER, holds "pincer_attack_order".
	/// </summary>
	public const string INTRUSION_CHAR = "pincer_attack_order";
	
	public const string MATCHLESS_CHAR = "matchless_char";

	public const string MATCHLESS_CHARATTACK = "matchless_atk";

	public const string MATCHLESS_EFFECT = "matchless_eff";

	public const string BOSS_AURA = "bf_boss_aura";

	public const string BF_MOVE_POINT = "bf_mouse_click";

	public const string BF_CHAR_RETREAT = "bf_char_retreat";

	public const string BF_REBVIVAL_SOUL = "sb_revival_soul";

	/// <summary>
	/// The enemy version differs only by the "_01" suffix.
	/// </summary>
	public const string BF_REBVIVAL_SOUL_ENEMY = "sb_revival_soul_01";

	public const string BF_REBIRTH = "bf_rebirth";

	public const string BF_UI_REBIRTH = "general_rebirth";

	/// <summary>
	/// ALLY0 is the player turn and ALLY1 the enemy turn. The same 0/1 split is used by the grid
	/// cell and mobile character effects below.
	/// </summary>
	public const string BF_START_TURN_ALLY0 = "ef_playerturn_ui";

	public const string BF_START_TURN_ALLY1 = "ef_enemyturn_ui";

	public const string PARTY_NOTICE = "party_alram_ui";

	// 장수 등용 출현 몬스터 효과
	public const string QUEST_MON_EFFECT = "questmob";

	// 장수등용 우측 손 본
	public const string RIGHT_HAND_BONE = "bone01 r hand lod1";

	// 아이템 겍득시 이펙트
	public const string ITEM_ACQUIRED = "sb_giveitem";

	// 역습 이펙트
	public const string COUNTER_ATTACK = "counterattack";

	// 월드맵 함성 레벨업 이펙트
	public const string EF_LEVELUP = "bf_result_levelup";

	// 부상 이펙트 
	public const string EF_WOEUNDED = "bf_result_wounded";

	// 이동타일 화살표 이펙트
	public const string ARROWHEAD = "sb_arrowhead";

	// 이동타일 화살표 DOWN 이펙트
	public const string ARROWHEAD_DOWN = "sb_arrowhead_down";

	// 협공 연기
	public const string PINCER_ATTACK_ORDER = "build_smoke";

	// 협공 공격 연기
	public const string PINCER_ATTACK_ORDER_LARGE = "build_smoke_01";

	// 이벤트 트리거존
	public const string EVENTTRIGGER_AREA = "event_trigger_place";

	// 버프 아이템 효과
	public const string BUFF_ITEM = "ef_Buff_Item";

	public const string INVEN_WEAPON_EFFECT = "ef_equip_ui";
	public const string INVEN_RAREITEM_EFFECT = "rare_item_ui";

	// 과제 완료!
	public const string TASK_COMPLETE = "ef_task_ui";

	// 주술시전 클릭 시
    public const string GLOBALMAGIC_CLICK = "ef_windearea_ui";

	// 공격범위 및 타겟에 적용될 주술효과
	public const string GLOBALMAGIC_HIT = "ef_windearea_hit_ui";

	// 주술시전 완료 시
	public const string GLOBALMAGIC_COMPLETE = "ef_windearea_skill_ui";

	// 주술이 사용중일때 표시되는 이펙트
	public const string GLOBALMAGIC_ISUSE = "ef_windearea_aura";

	// 주술선택시 크리처 이펙트
	public const string GLOBALMAGICSELECT = "ef_windearea_select_ui";
    
    //전투 코인 상
	public const string BF_COIN_L = "battle_coin_I";
	//전투 코인 중
	public const string BF_COIN_M = "battle_coin_m";
	//전투 코인 하
	public const string BF_COIN_S = "battle_coin_s";

	// 전투 레벨업 
	public const string BF_LEVELUP = "battle_levelup";

	// 대장닷 MVP
	public const string BF_MVP = "bf_master";

	// 크리티컬 공격
	public const string UI_CRITICALATTACK = "bf_fatalattack_ui";

	//크리티컬 맞췄을 경우
	public const string UI_CRITICALHIT = "broadcast_attack";

	//이동타일 이펙트
	public const string BF_MOVE_TARGETGRID_MY = "bf_target_gridcell_ally0";

	//공격타일 이펙트
	public const string BF_MOVE_TARGETGRID_ENEMY = "bf_target_gridcell_ally1";
	
	//드랍 아이템 오픈 시 나오는 Icon
	public const string BF_OPENITEM_UI = "dropicon_ui";

	//입수 한 드랍아이템 클릭 시 나오는 이펙트
	public const string BF_CLICKITEM_UI = "clickitem_ui";
	
	//무소속 장수 표시 이펙트
	public const string EF_STATE_MINE = "ef_state_mine";
	//주둔중인 무소속 장수 이펙트
	public const string EF_STATE_HOMEAFFAIRS = "ef_state_homeaffairs";
	//특정 영지에서 전투중인 무소속 장수 이펙트
	public const string EF_STATE_BATTLE = "ef_state_battle_too";

	/// <summary>
	/// Two separate names for the barracks transform; the second is not derived from the first.
	/// </summary>
	public const string EF_TRANSFORMATION_BARRACKS_1 = "ef_transform_barracks";
	public const string EF_TRANSFORMATION_BARRACKS_2 = "transform_barracks";

	public const string BOOSTERMOB = "boostermob";
	public const string BOOSTERDROPICON_UI = "boosterdropicon_ui";

	public const string TERRITORY_BORDER_001 	= "territory_border_001";
	public const string TERRITORY_BORDER_002 	= "territory_border_002";
	public const string CONCILIATION_IMG 	= "conciliation_img";
	
	//자동전투 포싱 타겟팅
	public const string EF_FORCE_TRAGET = "ef_autobattle_target";

	//장수 등용 성공 시 이펙트(스탬프 이미지)재생
	public const string EF_GENERAL_LEARN_SUCCESS = "ef_general_learn_success";
	/// <summary>
	/// The big variant differs only by the "_big" suffix.
	/// </summary>
	public const string EF_GENERAL_LEARN_SUCCESS_BIG = "ef_general_learn_success_big";

	//출석체크 스탬프(도장) 딸각하는 이펙트
	public const string EF_LOGIN_CHECK_STAMP = "ef_logincheck";

	// 모바일전투 몬스터편성시 캐릭터 이펙트
	public const string BF_MOBILE_CHAR_ALLY0 = "mobile_char_ally0";
	public const string BF_MOBILE_CHAR_ALLY1 = "mobile_char_ally1";	

	// 신규 카드 선택 전투 - 캐릭터 이펙트 리스트
	public const string EF_CARDCHOICE_OPEN = "ef_card_selection_ui";
	public const string EF_CARDCHOICE_SELECT = "ef_card_selection_click_ui";
	public const string EF_SKILL_UI = "ef_skill_ui";
	public const string EF_ENEMY_APPEAR = "ef_secondround_ui";
	public const string EF_BOSS_APPEAR = "ef_bossround_ui";
	//내정
	public const string EF_AFFAIRS_UI = "ef_affairs_ui";

	//로딩씬 이펙트 출력
	public const string EF_LOADING_UI = "ef_loading_ui";

	//장수 등용 '입수' 이펙트
	public const string EF_LEARN_MAIN = "ef_generallearn_main";
}
