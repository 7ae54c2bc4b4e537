using System;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
// 1. 배틀 시스템 
////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

public enum eCAST_TYPE
{
	INVALID_CAST_TYPE = -1,

	/// <summary>
	/// Values are implicit from CAST_ACTION = 0, so EVENT is 1 and CAST_CHANGE_MILITARY is 2;
	/// inserting a member shifts every later value exchanged with the server.
	/// </summary>
	CAST_ACTION = 0, // 무브, 공격, 매직
	EVENT,
	CAST_CHANGE_MILITARY,
}

public enum eCAST_ACTION_TYPE
{
	INVALID_CAST_ACTION_TYPE =  -1,

	CAST_ACTION_MOVE = 0,
	CAST_ACTION_ATTACK = 1,
	CAST_ACTION_MAGIC = 2,
}


public enum eCAST_EVENT_TYPE
{
	INVALID_CAST_EVENT_TYPE = -1,

	CAST_EVENT_DUEL = 0,
	CAST_EVENT_RETREAT = 1,
	/// <summary>
	/// CAST_EVENT_CHANGE_MILITARY shares the value 2 with eCAST_TYPE.CAST_CHANGE_MILITARY, but the
	/// two enums are separate types and a cast between them does not check meaning.
	/// </summary>
	CAST_EVENT_CHANGE_MILITARY = 2
}

//
// 대상 타입 : 호출하는 함수 이름 : SERVER_TARGET
//
public enum eBF_MAGIC_TARGET_TYPE
{
	/// <summary>
	/// Ally, enemy and object targets name ServerMagicTargetList, while cell targets name
	/// ServerMagicTargetCell, so adding a member means choosing which of the two it routes to.
	/// </summary>
	BF_MAGIC_TARGET_ALLY	= 0,	// Target.Ally	 :	ServerMagicTargetList	: 아군
	BF_MAGIC_TARGET_ENEMY,			// Target.Enemy	 :	ServerMagicTargetList	:	적군
	BF_MAGIC_TARGET_OBJECT,			// Target.Object :	ServerMagicTargetList	:	투석기, 활쏘기, 방벽 등
	BF_MAGIC_TARGET_CELL,			// Target.Cell	 :	ServerMagicTargetCell	:	장판류
}

public enum eCOMMUNITY_CONSTANT
{
	/// <summary>
	/// A plain constant kept as an enum member; read it with an (int) cast, which gives 23.
	/// </summary>
	MGMG_DAY_QUESTNUM = 23, // 매일 선물을 볼 수 있는 숫자(7, 14, 21 등은 보여지지 않는다)
}

public enum eMAGIC_CANWEPONATB
{
	/// <summary>
	/// Bit flags: a spell usable with sword or bow is SWORD | BOW = 0x02 | 0x10 = 0x12, and NON (0)
	/// means no bit is set. There is no [Flags] attribute, so ToString on a combined value prints
	/// the number.
	/// </summary>
	MAGIC_CANWEPONATB_NON		= 0x00,
	MAGIC_CANWEPONATB_USER		= 0x01,
	MAGIC_CANWEPONATB_SWORD		= 0x02,
	MAGIC_CANWEPONATB_SCIMITAR	= 0x04,
	MAGIC_CANWEPONATB_SPEAR		= 0x08,
	MAGIC_CANWEPONATB_BOW		= 0x10,
	MAGIC_CANWEPONATB_FAN		= 0x20,
}

public enum eBATTLE_STATUS
{
	BATTLE_STATUS_NONE	= 0,
	BATTLE_NORMAL,
	BATTLE_WOUNDED,
	BATTLE_RETREAT
}

public enum eMAGIC_CODE
{
	/// <summary>
	/// Codes start at 1, so a zeroed field matches no code; the values are fixed explicitly and
	/// must agree with the other side of the connection.
	/// </summary>
	ADD_DAMAGE				= 1,
	ENDURE_DAMAGE			= 2,
	ADD_CMD					= 3,
	ADD_STR					= 4,
	ADD_INT					= 5,
	ADD_POL					= 6,
	ADD_ATTACK				= 7,
	ADD_PHY_DEFENSE			= 8,
	ADD_MAG_DEFENSE			= 9,
	ADD_HIT					= 10,
	ADD_DODGE				= 11,
	ADD_CRITICAL			= 12,
	ADD_MULTI_HIT			= 13,
	DEBUFF_ATTACK			= 14,
	DEBUFF_PHY_DEFENSE		= 15,
	DEBUFF_MAG_DEFENSE		= 16,
	DEBUFF_HIT				= 17,
	DEBUFF_DODGE			= 18,
	DEBUFF_CRITICAL			= 19,
	DEBUFF_MULTI_HIT		= 20,
	ADD_FROM_PHY_DEFENSE	= 21,
	TAKE_MP					= 22,
	ENDURE_TAKE_MP			= 23,
	TAKE_SOLDIER_COUNT		= 24,
	ENDURE_TAKE_SOLDIER_COUNT	= 25,
	INCREASE_SOLDIER_COUNT	= 26,
	QUARTMASTER_HEAL		= 27,	// 군량참모 전용, TurnStart 스킬
	ADD_AGGRO				= 28,
	SILENCE_ON				= 29,	//침묵
	SILENCE_OFF				= 30,
	NOCONTROL_ON			= 31,	//공간 이동 불가
	NOCONTROL_OFF			= 32,
	NOTMOVE_ON				= 33,	//이동 불가
	NOTMOVE_OFF				= 34,
	ADD_ACT_TURN			= 35,
	UNBEATABLE_ON			= 36,	// 무적
	NOTATTACK_ON			= 37,	// 공격 불가
	NPCMODE_ON				= 38,	// 자율적으로 움직인다.
	FORCEMOVE_TO_FROM_ON	= 39,	// 지금 위치로 강제로 끌고 온다.
	/// <summary>
	/// RATE_ variants from 40 to 52 mirror ADD_DAMAGE through ADD_MULTI_HIT and the DEBUFF-free
	/// stat list, each 39 higher than ADD_ counterpart for damage (40 - 1); that offset does not
	/// hold for the whole run, so map codes by name.
	/// </summary>
	RATE_ADD_DAMAGE			= 40,
	RATE_ENDURE_DAMAGE		= 41,
	RATE_ADD_CMD			= 42,
	RATE_ADD_STR			= 43,
	RATE_ADD_INT			= 44,
	RATE_ADD_POL			= 45,
	RATE_ADD_ATTACK			= 46,
	RATE_ADD_PHY_DEFENSE	= 47,
	RATE_ADD_MAG_DEFENSE	= 48,
	RATE_ADD_HIT			= 49,
	RATE_ADD_DODGE			= 50,
	RATE_ADD_CRITICAL		= 51,
	RATE_ADD_MULTI_HIT		= 52,
	CELL_MAGIC				= 53,
	CELL_MAGIC_EFFECT_TYPE	= 54,	// Param1 : (int) eCELL_MAGIC_EFFECT_TYPE
	CELL_MAGIC_MOVEABLE		= 55,	// Param1 : (int) iMovable
	ANGER_MAGIC				= 56,
	ADD_THUNDERDAMAGE		= 57,
	ADD_POISONDAMAGE		= 58,
	AVOID					= 59,
	/// <summary>
	/// MAX_MAGIC_CODE is one past the last code, so a table indexed by code needs 60 slots with
	/// slot 0 unused.
	/// </summary>
	MAX_MAGIC_CODE			= 60,
	ATK_UP = 61,
	EMAGIC_NONE_INSTANCE = 62,
	EMAGIC_NONE_LINE = 63,
	EMAGIC_NONE_MULTI = 64,
	EMAGIC_FIRE_INSTANCE = 65,
	EMAGIC_FIRE_LINE = 66,
	EMAGIC_FIRE_MULTI = 67,
	EMAGIC_WATER_INSTANCE = 68,
	EMAGIC_WATER_LINE = 69,
	EMAGIC_WATER_MULTI = 70,
	EMAGIC_WIND_INSTANCE = 71,
	EMAGIC_WIND_LINE = 72,
	EMAGIC_WIND_MULTI = 73,
	EMAGIC_EARTH_INSTANCE = 74,
	EMAGIC_EARTH_LINE = 75,
	EMAGIC_EARTH_MULTI = 76,
	EMAGIC_HOLLY_INSTANCE = 77,
	EMAGIC_HOLLY_LINE = 78,
	EMAGIC_HOLLY_MULTI = 79,
	EMAGIC_DARKNESS_INSTANCE = 80,
	EMAGIC_DARKNESS_LINE = 81,
	EMAGIC_DARKNESS_MULTI = 82,
	EMAGIC_HOLLY_SUPPORT = 83,
	EMAGIC_DARK_SUPPORT = 84,
	EMAGIC_SUPPORT_NONE = 85,
	EMAGIC_DEBUF_NONE = 86,
	EMAGIC_NONE_INSTANCE_1 = 87,
	EMAGIC_HUNT_FIRE = 88,
	EMAGIC_HUNT_WATER = 89,
	EMAGIC_HUNT_WIND = 90,
	EMAGIC_HUNT_EARTH = 91,
	EMAGIC_HUNT_HOLLY = 92,
	EMAGIC_HUNT_DARKNESS = 93,
	EMAGIC_HOLLY_SUPPORT_ALL = 94,
	EMAGIC_DARK_SUPPORT_ALL = 95,
	EMAGIC_FIRE_LINE_1 = 96,
	EMAGIC_WATER_LINE_1 = 97,
	EMAGIC_WIND_LINE_1 = 98,
	EMAGIC_EARTH_LINE_1 = 99,
	EMAGIC_HOLLY_LINE_1 = 100,
	EMAGIC_DARK_LINE_1 = 101,
	EMAGIC_NONE_BURF_TIMES = 102,
	EMAGIC_DEBUF_TIMES = 103,
	EMAGIC_DARKNESS_LINE_1 = 104,
	EMAGIC_NONE_LINE_1 = 105,
	EMAGIC_FIRE_SUPPORT = 106,
	EMAGIC_WATER_SUPPORT = 107,
	EMAGIC_WIND_SUPPORT = 108,
	EMAGIC_EARTH_SUPPORT = 109,
	EMAGIC_WIND_RETREAT = 110,
	EMAGIC_FIRE_RETREAT = 111,
	EMAGIC_WATER_RETREAT = 112,
	EMAGIC_EARTH_RETREAT = 113,
	EMAGIC_HOLY_RETREAT = 114,
	EMAGIC_DARK_RETREAT = 115,
	EMAGIC_TRIGGER_NORMAL = 116,
	ARMOR = 117,
	IRON_ARMOR = 118,
	SWORD_MASTER = 119,
	POWER = 120,
	ATK_UP_HEROSKILL = 121,
	IRON_BATTERING = 122,
	IRON_BATTERING_HEROSKILL = 123,
	IRON_BATTERING_SKILL = 124,
	STRENGTHEN_ARMOR = 125,
	STRENGTHEN_ARMOR_HEROSKILL = 126,
	RAISING = 127,
	RAISING_HEROSKILL = 128,
	BARRIER = 129,
	BARRIER_HEROSKILL = 130,
	FIRE_KING = 131,
	FIRE_KING_HEROSKILL = 132,
	DEATH_BLOW = 133,
	DEATH_BLOW_HEROSKILL = 134,
	IRON_ARMOR_SKILL = 135,
	IRON_BATTERING_SKILL_FUNC = 136,
	SWORD_MASTER_SKILL_FUNC = 137,
	POWER_SKILL_FUNC = 138,
	ATK_UP_SKILL_FUNC = 139,
	IRON_BATTERING_SKILL_FUNC_ALL = 140,
	STRENGTHEN_ARMOR_SKILL_FUNC = 141,
	RAISING_SKILL_FUNC = 142,
	BARRIER_SKILL_FUNC = 143,
	FIRE_KING_SKILL_FUNC = 144,
	DEATH_BLOW_SKILL_FUNC = 145,
	SOUL_BLOW_SKILL_FUNC = 146,
	NIGHT_OF_HUNT_ARROW_SKILL_FUNC = 147,
	ENCHANT_SHIELD_SKILL_FUNC = 148,
	BANISH_SKILL_FUNC = 149,
	LEE_SIEGE_WEAPON_SKILL_FUNC = 150,
	OCTOPUS_SKILL_FUNC = 151,
	HORIZONTAL_SLASH_SKILL_FUNC = 152,
	SWEET_ARROW_SKILL_FUNC = 153,
	LINE_BLOCK = 154,
	SPLASH_BLOCK = 155,
	SUPER_MAX_RESIST_FUNC = 156,
	eMC_ATTACK = 157,
	eMC_DEFENCE = 158,
	eMC_LEADER = 159,
	eMC_POWER = 160,
	eMC_INTEL = 161,
	eMC_CRITICAL = 162,
	eMC_MAGIC_ATK_DELAY = 163,
	eMC_OPPR_FORCE = 164,
	eMC_SKILL_DOUBLE_ATK = 165,
	eMC_SKILL_SIDE_DAMAGE = 166,
	eMC_SKILL_CRITICAL_UP = 167,
	eMC_SKILL_PROH = 168,
	eMC_SKILL_NOR_ATK_PROH = 169,
	eMC_SKILL_DOUBLE_ATK_PROH = 170,
	eMC_SKILL_RUNAWAY = 171,
	eMC_SKILL_HP_INC = 172,
	eMC_SKILL_SPEED = 173,
	eMC_SKILL_HP_DEC = 174,
	eMC_SKILL_FIXED = 175,
	eMC_SKILL_FORCE_DEC = 176,
	eMC_SKILL_CRITICAL = 177,
	eMC_SKILL_PROT_CRITICAL = 178,
	eMC_SKILL_LEADER_UP = 179,
	eMC_SKILL_LEADER_PROH = 180,
	eMC_SKILL_MORALE_ATK = 181,
	eMC_SKILL_MORALE_RECOVER = 182,
	eMC_ATTACK_1CRITI_INCREASE = 183,
	eMC_ATTACK_2CRITI_INCREASE = 184,
	eMC_SKILL_POWER_DOWN = 185,
	eMC_SKILL_LEADER_UP_PERCENT = 186,
	eMC_SKILL_INTEL_DOWN = 187,
	eMC_SKILL_LEADER_DOWN_PERCENT = 188,
	eMC_SKILL_SP_ATT_D = 189,
	eMC_SKILL_STR_D = 190,
	eMC_SKILL_INT_D = 191,
	eMC_SKILL_CMD_D = 192,
	eMC_SKILL_CRT_D = 193,
	eMC_SKILL_DMG_D = 194,
	eMC_SKILL_DEF_D = 195,
	eMC_SKILL_MDEF_D = 196,
	eMC_SKILL_SKILLCRI_D = 197,
	eMC_SKILL_SKILLATKRATE_D = 198,
	eMC_SKILL_OPFORCE_D = 199,
	eMC_SKILL_RESIST_D = 200,
	eMC_ATTACK_1TIME = 201,
	eMC_ATTACK_2TIME = 202,
	eMC_2TIME_PROB = 203,
	eMC_ACCURACY = 204,
	eMC_POISON = 205,
	eMC_SILENT = 206,
	eMC_PARALYSIS = 207,
	eMC_CONFUSION = 208,
	eMC_HATE = 209,
	eMC_CURSE = 210,
	eMC_POWER_ABSOR = 211,
	eMC_INTEL_ABSOR = 212,
	eMC_DAMAGE_ABOS = 213,
	eMC_DONT_TARGET = 214,
	eMC_SP_ATTACK = 215,
	eMC_SP_INTEL_ABSOR = 216,
	eMC_ATTACK_DIRECT_DAMAGE = 217,
	eMC_ATTACK_BROKEN = 218,
	eMC_DEFENSE_PASSIVE_RATE = 219,
	eMC_FORCE = 220,
	eMC_MGR_TRICK_DAMAGE = 221,
	eMC_MGR_EPIC_USE = 222,
	eMC_MGR_FROZEN_STACK_INIT = 223,
	eMC_MGR_FROZEN_STACK_INC_VAL = 224,
	eMC_MGR_FROZEN_STACK_DEC_RATE = 225,
	eMC_MGR_FROZEN_STACK_DEFENSE_STATE_VAL = 226,
	eMC_MGR_FROZEN_STACK_INIT_TIME = 227,
	eMC_MGR_FROZEN_STACK_INIT_RATE = 228,
	HP = 229,
	HP_PERCENT = 230,
	ATK = 231,
	DEF = 232,
	CRI = 233,
	CRI_UP = 234,
	AVD = 235,
	AVD_UP = 236,
	HIT = 237,
	CRIR = 238,
	CRIR_UP = 239,
	HP_RECV = 240,
	HP_RECV_UP = 241,
	ASPD = 242,
	ASPD_UP = 243,
	MPD = 244,
	MPD_UP = 245,
	MSPD = 246,
	MSPD_UP = 247,
	HEAL_UP = 248,
	HP_PERCENT_UP = 249,
	DEF_UP = 250,
	CRI_UP_UP = 251,
	AVD_UP_UP = 252,
	CRIR_UP_UP = 253,
	HP_RECV_UP_UP = 254,
	ASPD_UP_UP = 255,
	MPD_UP_UP = 256,
	MSPD_UP_UP = 257,
	SECURITY = 258,
	PART_DESTROY = 259,
}

public enum eBF_SERVER_ERROR_TYPE
{
	SERVER_ERROR_TARGET	= 0,
	SERVER_ERROR_CELL,
}

/// <summary>
/// The byte base type fixes the size at one byte, so values above 255 cannot be added.
/// </summary>
public enum eBF_CHAR_TYPE : byte
{
	BF_CHAR_TYPE_GENERAL = 0,
	BF_CHAR_TYPE_MONSTER = 1
}

/// <summary>
/// Signed byte base type: values must stay within -128 to 127; BF_CHARINFO_REASON_MAX takes 10.
/// </summary>
public enum eBF_CHARINFO_REASON : sbyte
{
	BF_CHARINFO_REASON_INCLIFE	= 0,
	BF_CHARINFO_REASON_INCMANA	= 1,
	BF_CHARINFO_REASON_HIT		= 2,
	BF_CHARINFO_REASON_EXP		= 3,
	BF_CHARINFO_REASON_LEVEL	= 4,
	BF_CHARINFO_REASON_USEITEMRESERVE = 5,
	BF_CHARINFO_REASON_DEAD		= 6,
	BF_CHARINFO_REASON_REBIRTH	= 7,
	BF_CHARINFO_REASON_DELETECHAR = 8,
	BF_CHARINFO_REASON_INCCOMBOPOINT	= 9,
	/// <summary>
	/// MAX is one past the last reason and serves as a count, not as a reason.
	/// </summary>
	BF_CHARINFO_REASON_MAX
}

public enum eEFFECTTYPE
{
	eEFFECTTYPE_NORMAL = 0,			//일반 이펙트
	eEFFECTTYPE_HEADUP,				//머리 위로 팝업
	eEFFECTTYPE_CAMERA,				//연출
	eEFFECTTYPE_MAX
}


public enum	eEFFECT_TYPE
{
	INSTANT,	// 순간 이펙트
	CHAREFFECT,	// 캐릭터 이펙트
	BULLET		// 총알이 있는 경우
};

public enum eEFFECT_TARGET
{
	GAMEOBJECT = 0,
	POSITION
};

public enum	eEFFECT_POS
{
	NONE = 0,
	CENTER,
	BOTTOM,
	NAME,
	BONE,
};

public enum eBF_ORDER_FAIL_REASON
{
	BF_ORDER_MOVE_FAIL_REASON_NOEMPTYCELL = 0,
	BF_ORDER_MOVE_FAIL_REASON_NOACTIVETURN,
	BF_ORDER_MOVE_FAIL_REASON_ONLYATTACK,
	BF_ORDER_MOVE_FAIL_REASON_OUTAREA,
	BF_ORDER_MOVE_FAIL_REASON_MYCELL,
}

public enum eOverView
{
	eNULL,
	eDrawTexture,
	TEXT,
	eBox,
	eOverView_Text = 4,
}

public enum eBF_ALLY
{
	/// <summary>
	/// NONE is -1 so that 0 stays a real side; eBFA_MAX is 2, the number of sides.
	/// </summary>
	eBFA_NONE = -1,
	eBFA_ALLY		= 0,
	eBFA_ENEMY,
	eBFA_MAX
}

////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
public enum eKEY_COMMAND_STATE
{
	/////////////// For Server
	KEY_COMMAND_NONE = 0,
	/// <summary>
	/// Members from KEY_COMMAND_NONE to GLOBALMAGIC run 0 to 13 for the server; END (14) sits after them, so
	/// new server commands go before END.
	/// </summary>
	LEFTCLICK,
	RIGHTCLICK,
	MAGIC1,
	MAGIC2,
	MAGIC3,
	MAGIC4,
	MAGIC5,
	MOVE,
	ATTACK,
	SKILL,
	MOVE_ATTACK,
	MOVE_SKILL,
	GLOBALMAGIC,
	///////////// For Client
	END,
	KEY_COMMAND_OK = 15,
	KEY_COMMAND_CANCEL = 16,
}

////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

public enum eEVENTITEM_GIVE_R
{
	eEVENTITEM_GIVE_R_OK				= 0,	// 이벤트 아이템 지급 성공
	/// <summary>
	/// Success is 0 and every failure is negative, so a caller can test for result &lt; 0.
	/// </summary>
	eEVENTITEM_GIVE_R_FAIL_NOTSTART		= -1,	// 이벤트 미활성화 상태
	eEVENTITEM_GIVE_R_FAIL_REGIVE		= -2,	// 이벤트 기간이 아니거나 중복으로 통지 되었음
	eEVENTITEM_GIVE_R_FAIL_BUSY			= -3,	// 서비스중 문제 발생(다시 재요청 필요)
	eEVENTITEM_GIVE_R_FAIL_MAIL			= -4,	// 지급 아이템 메일 송부 실패 - DB 에러
}

public enum eEVENT_FUNC_TYPE : byte
{
	/// <summary>
	/// Starts at 1 on a byte base, so 0 is no function; EVENT_FUNC_END is 9, one past the last.
	/// </summary>
	EVENT_FUNC_BUFF = 1, // 출력 버프 설명, 버프 1개
	EVENT_FUNC_ITEM, // 출력 없음	- 아이템 장비 x
	EVENT_FUNC_NOTIFY, // 출력 공지	- 아이템 장비 x
	EVENT_FUNC_ATTENDANCE, // 출력 버프 설명, 버프 1개
	EVENT_FUNC_WAKE, // 출력 버프 설명, 버프 1개
	EVENT_FUNC_LEARNGENERAL_TUTORIAL, // 출력 버프 설명, 버프 1개
	EVENT_FUNC_FIRST_BUY,
	EVENT_FUNC_OX_QUIZ, //OX 퀴즈
	EVENT_FUNC_END
};

public enum eREBATTLESTATE
{
	eREBATTLESTATE_NONE,
	eREBATTLESTATE_START,
	/// <summary>
	/// The MAX member uses a TYPE name but belongs to eREBATTLESTATE, with value 2.
	/// </summary>
	eREBATTLETYPE_MAX
};


public enum eREBIRTHTYPE
{
	eREBIRTHTYPE_USER,
	eREBIRTHTYPE_NOT,
	eREBIRTHTYPE_SERVER,
	eREBIRTHTYPE_MAX,
	DELAY = 4,
	DEFAULT1 = 5,
	WITH_ITEM = 6,
	QUEUE_NOTUSE = 7,
}


public enum eBF_CHARSTATEATB
{
	/// <summary>
	/// Bit flags in a 32-bit int: the highest shown bit is 0x8000000 (bit 27), leaving bits 28 to
	/// 30 before the sign bit. Combine with | and test with (value &amp; flag) != 0; 0x1 | 0x2 =
	/// 0x3 blocks both move and attack.
	/// </summary>
	BF_CHARSTATEATB_DISABLE_NONE			= 0x0,
	BF_CHARSTATEATB_DISABLE_MOVE			= 0x1,		// Move 불가 상태
	BF_CHARSTATEATB_DISABLE_ATTACK			= 0x2,		// Attack 불가 상태
	BF_CHARSTATEATB_DISABLE_HIT				= 0x4,		// Hit 불가 상태
	BF_CHARSTATEATB_DISABLE_TURN			= 0x8,		// 자기 턴에 캐릭터의 Action을 수행할 수 없는 상태
	BF_CHARSTATEATB_IMMORTAL				= 0x10,		// 불사 상태
	BF_CHARSTATEATB_SILENCE					= 0x20,		// 침묵 상태
	BF_CHARSTATEATB_DISABLEROTATE			= 0x40,		// 방향 전환 불가 상태
	BF_CHARSTATEATB_BONUS					= 0x80,		// 보너스를 받았다.
	BF_CHARSTATEATB_DBONUS					= 0x100,	// 데미지 보너스를 받았다.
	BF_CHARSTATEATB_COMMANDER 				= 0x200,	// 총대장 캐릭터
	BF_CHARSTATEATB_INTRUSION 				= 0x400,	// 대전에 난입했다.
	BF_CHARSTATEATB_NPCMODE					= 0x800,	// npc 치고 박고.
	BF_CHARSTATEATB_OBJECT					= 0x1000,	// 오브젝트 상태
	BF_CHARSTATEATB_DISABLEROTATEATTACK		= 0x2000,	// 공격시 방향 전환 불가 상태
	BF_CHARSTATEATB_DISABLE_MAGIC_HIT		= 0x4000,	// Magic공격으로 Hit불가 상태
	BF_CHARSTATEATB_DISABLE_DAMAGE			= 0x8000,	// 데미지를 입지 않는 상태

	BF_CHARSTATEATB_FORCEMOVETOFROM			= 0x10000,	// 끌고 오는 상태
	BF_CHARSTATEATB_DISABLE_ATTACKRANGE		= 0x20000,	// 사거리 판단 필요 없이 무조건 공격 가능 상태
	BF_CHARSTATEATB_DESTROYOBJECT			= 0x40000,	// 플레이어나 오브젝트 에이전트가 파괴 대상이면 SET.. 투석기 성벽 문들
	BF_CHARSTATEATB_MATCHLESS				= 0x80000,	// 방어중, 방어 구호

	BF_CHARSTATEATB_TREASURE				= 0x100000,	// 보물 상자, 보물 상점이면 SET
	BF_CHARSTATEATB_DISABLE_ERASE			= 0x200000,	// 직전 행동 중인 사실을 서버에 노티후 가방을 비우지 못하는 상태
	BF_CHARSTATEATB_QUARTERMASTER			= 0x400000,	// 군량참모 타입이면 SET
	BF_CHARSTATEATB_HOSTAGE					= 0x800000,	// 인질
	BF_CHARSTATEATB_NODIE					= 0x1000000,// 죽지 않음
	BF_CHARSTATEATB_GUARD_CHAR				= 0x2000000,// 보호중인 캐릭터
	BF_CHARSTATEATB_OWNER					= 0x4000000,// 주인 (보호자)
	BF_CHARSTATEATB_DISABLE_UNITEFFECT		= 0x8000000,	// 토벌대 기타 유닛효과 불가

}

public enum eCHAR_WEAPON_TYPE
{
	NONE = 0,
	/// <summary>
	/// Unlike eMAGIC_CANWEPONATB, this list has no scimitar and is sequential, not bits: SWORD is 1
	/// here but 0x02 there, so convert by name, not by value.
	/// </summary>
	SWORD,
	SPEAR,
	BOW,
	FAN,
	END,
	ARROW = 6,
	eCHAR_WEAPON_TYPE_SWORD = 7,
	eCHAR_WEAPON_TYPE_SPEAR = 8,
	eCHAR_WEAPON_TYPE_ARCHER = 9,
	eCHAR_WEAPON_TYPE_FAN = 10,
	Shield = 11,
	LANCER = 12,
	ARCHER = 13,
	AXE = 14,
};

public enum eHIT_POINTS
{
	eHIT_TOP_LEFT		= 0,
	eHIT_TOP_MIDDLE,
	eHIT_TOP_RIGHT,
	eHIT_MIDDLE_LEFT,
	eHIT_MIDDLE_RIGHT,
	eHIT_BOTTOM_LEFT,
	eHIT_BOTTOM_MIDDLE,
	eHIT_BOTTOM_RIGHT,
	eHIT_MAX,
}

public enum eCLOSEREASON
{
	CLOSEREASON_NONE = 0,
	eCLOSEREASON_EXIT,					//나감.
	eCLOSEREASON_FAST,					//바로 입장 해제
	eCLOSEREASON_MAX,
	CLOSEREASON_REBIRTH = 4,
};

public enum eITEMPOS
{
	/// <summary>
	/// Positions run 0 to 2 and eITEMPOS_MAX = 3 is the slot count for arrays.
	/// </summary>
	eITEMPOS_1 = 0,
	eITEMPOS_2 = 1,
	eITEMPOS_3 = 2,
	eITEMPOS_MAX = 3
}

public enum eCHAR_VOICE_TYPE
{
	NONE = 0,
	NORMAL,
	HEAVY,
	FAT,
	WOMAN,
	FEMALE = 5,
};

public enum eCHAR_IMG_TYPE
{
	NONE = 0,
	SMALL,
	MIDDLE,
	LARGE,
	SPINE,
	A,
	ANIMATION,
	BATTLE,
	BIG,
	BUST,
	CHARCARD_IMG,
	COMMON,
	CROP_IMG,
	DLG,
	ENCYCLOPEDIA_PROFILE,
	EX,
	FACE,
	FACEICON,
	FULL,
	HALF,
	HEADPORTRAIT,
	IMG_85,
	IMG_FACE_S,
	LARGE_IMG,
	LIST,
	NOSE,
	NPC_HEAD,
	NpcProfile,
	ORIGINAL,
	PORTRAIT,
	PORTRAIT_IMG,
	PORTRAIT_PIC,
	RAID_BATTLE,
	REAL,
	REGISTDEFENCE,
	ROUND,
	SIZE_107X116,
	SLOT,
	SMALL_CARD,
	STANDCUTTING,
	STATUS,
	T,
	TYPE_NPC_ROOF,
	card_get_big,
	eCHAR_875_1102_EX,
	eCHAR_IMG_1,
	eCHAR_IMG_3,
	eCHAR_IMG_ICON_30X30,
	eCHAR_IMG_RANKUP,
	eCHAR_IMG_SMALL,
	eCHAR_IMG_TYPE_INVEN,
	eCHAR_IMG_TYPE_MIDDLE,
	eCHAR_IMG_TYPE_PORTRAIT,
	eCHAR_IMG_TYPE_SIZE_46,
	eCHAR_IMG_TYPE_SMALL,
	eCHAR_PORTRAIT,
	eCIT_HEAD_IMG,
	eCharImg_71,
	eIMG_PORTRAIT_MOBILE,
};

public enum eCHAR_DETAIL_INFO : int
{
	/// <summary>
	/// The detail keys are implicit up to TERRITORY_EXPANSION_4 (value 9), then jump to END = 16,
	/// so 10 to 15 are unnamed but still inside the 0 to 20 range below MAX = 21.
	/// </summary>
	eCHAR_DETAIL_INFO_AUTOBATTLECOUNT_NORMAL = 0,
	eCHAR_DETAIL_INFO_AUTOBATTLECOUNT_CASH,
	eCHAR_DETAIL_INFO_DAY_PLAYTIME,
	eCHAR_DETAIL_INFO_TUTORIAL,
	eCHAR_DETAIL_INFO_KILL_MON_LEVEL, // 이벤트 참조
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_START,									//영토확장 시작
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_1,
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_2,
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_3,
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_4,
	eCHAR_DETAIL_INFO_TERRITORY_EXPANSION_END 	= 16,					      //영토확장 끝
	eCHAR_DETAIL_INFO_GENERAL_ACTIVE = 17, // 이벤트 참조
	eCHAR_DETAIL_INFO_WAIT_SOLDIER_UP_10_PERCENT = 18,
	eCHRR_DETAIL_INFO_PLUNDER_NO_SOLDIER_LOSS = 19, // 출진금지시 수비병력 0으로
	eCHAR_DETAIL_INFO_GET_GOVERMENT_5_LEVELUP_MAIL = 20, // 관직 5레벨 승진 때 획득하는 우편을 이미 받았는지를 체크
	/// <summary>
	/// MAX = 21 bounds only the low block; the 9000-range keys lie above it, so loops up to MAX
	/// never reach them.
	/// </summary>
	MAX = 21,

	GACHA_DISCOUNT_TIME = 9000,							// 가차 할인 종료 시간
	TASK_GRADE = 9001,										// 문파등급
	eCHAR_DETAIL_INFO_FRIEND_DEL_COUNT = 9002,		// 긴급지원을 위한 삭제 인원 카운트
	eCHAR_DETAIL_INFO_EVENTTRIGGER = 9003,							// 이벤트 트리거
	eCHAR_DETAIL_INFO_GO_TO_WAR = 9004, // 긴급 토벌 출격 거점 아이디
	eCHAR_DETAIL_INFO_RECRUIT_POINT = 9005, // 인재 영입 포인트
	eCHAR_DETAIL_INFO_PLUNDER_DEFENSE_OBJ = 9006, // 수비진형 정보
	eCHAR_DETAIL_INFO_PROTECT_TIME = 9007, // 보호 제한 시간
	eCHAR_DETAIL_INFO_PLUNDER_DAILYCOUNT = 9008, // 약탈 가능 횟수
	eCHAR_DETAIL_INFO_MATCHPOINT = 9009, // 오늘의 대전 가능 횟수

	eCHAR_DETAIL_INFO_SUPPORT_GOLD_RECEIVE_TIME = 9010, // 군자금 수령 시간
	eCHAR_DETAIL_INFO_FREE_HORSE_SEARCH = 9011, // 비둘기 무료 구매 시간
	eCHAR_DETAIL_INFO_PAY_HORSE_SEARCH = 9012, // 비둘기 유료 구매 시간
	GACHA_CHANGE_DISCOUNT_TIME = 9013,
	MIN = -1,
}

public enum eLIFESKILLTYPE
{
	eLIFESKILLTYPE_COLLECT 			= 1,	// 채집
	eLIFESKILLTYPE_CAPTURE 			= 2,	// 잡기
	eLIFESKILLTYPE_FISHING			= 3,	// 낚시
	eLIFESKILLTYPE_END				= 4,
}

public enum eCOMMON_NOTIFY_MESSAGE_TYPE : byte
{
	/// <summary>
	/// Byte base type: the implicit values go from 0 to eIMGTYPE = 17, and inserting a member
	/// renumbers everything after it.
	/// </summary>
	eNORMAL = 0,
	eEXPEDITION_REWARD,
	eGET_SOLDIER,
	eGET_BUILD_COMPLETE,
	eGET_COLLECTION,
	eCHALLENGE_REWARD,
	eWAR_BATTLE_RESULT,
	eCHALLENGE_REWARD_DOUBLE,
	eONLY_TEXT_MESSAGE,
	eMAILBOX_APPENDING_GET,
	eBUILDING_IMAGE_MSG,		// 잡기, 낚시 같이 건물 이미지를 사용하기 때문에 추가 시킴
	eGOONZU_SKILL_ERROR_1,											// 미니게임 QTE계산 오류 창
	eGOONZU_SKILL_ERROR_2,											// 미니게임 QTE 계산 오류 창 - 강화된 창
	eGOONZU_SKILL_ERROR_3,											// 미니게임 QTE 계산 오류 창 - 잡기(봉산)
	eDAILY_REWARD_SINGLE,
	eTHIEF_REWARD, 													// 국경 출진 보상 알림 메시지
	eRESEARCHCOMPLETE,												// 연구 완료 알림 메시지
	eIMGTYPE
}

public enum eGS_GOONZUBODYSTYLE_GET_MODE : byte
{
	/// <summary>
	/// Starts at 1, so 0 is not a valid mode.
	/// </summary>
	eGOONZUBODYSTYLE_GET_AOS = 1,
	eGOONZUBODYSTYLE_GET_GUILDBATTLEDETAIL,
}

public enum eCOMMON_NOTIFY_IMAGE_TYPE : byte
{
	eSOL_TEXTURE = 0,
	ePORTRAIT_SMALL = 1,
	eITEM_TEXTURE = 2,
}

public enum eENHANCETYPE
{
	eENHANCETYPE_GENERALENHANCE = 0,
	eENHANCETYPE_COMMANDENHANCE = 1,
	eENHANCETYPE_SOLENHANCE = 2,
	eENHANCETYPE_JUGGLE = 3,
	eENHANCETYPE_MAKEUNIT = 4,
	eENHANCETYPE_MAX = 5
}

public enum eENHANCEMAGICTYPE
{
	eENHANCEMAGICTYPE_GENERAL = 0,
	eENHANCEMAGICTYPE_ALL = 1,
	eENHANCEMAGICTYPE_EXCEPTGENERAL = 2,
	eENHANCEMAGICTYPE_MAX = 3
}

public enum eCAMERASETTING_STEP
{
	eCAMERASETTING_STEP_NONE	= 0,
	eCAMERASETTING_STEP_1		= 1,
	eCAMERASETTING_STEP_2		= 2
}

public enum eINDUN_TYPE
{
	eINDUN_TYPE_NONE = 0,
	eINDUN_TYPE_SOLO,
	eINDUN_TYPE_PARTY,
	eINDUN_TYPE_GUILD,
	eINDUN_TYPE_ALL,
	eINDUN_TYPE_MAX
}

public enum eINDUN_STATE
{
	eINDUN_STATE_NONE = 0,
	eINDUN_STATE_OPEN,
	eINDUN_STATE_READY,
	eINDUN_STATE_ACTION,
	eINDUN_STATE_RESULT,
	eINDUN_STATE_CLOSE,
	eINDUN_STATE_MAX
}

public enum eINDUN_CLOSE_REASON
{
	eINDUN_CLOSE_REASON_NONE = 0,
	eINDUN_CLOSE_REASON_GIVEUP,
	eINDUN_CLOSE_REASON_TIMEOVER,
	eINDUN_CLOSE_REASON_FAILWAR,
	eINDUN_CLOSE_REASON_MAX
}

public enum eINDUN_CHARSTATEATB
{
	INDUN_CHARSTATEATB_NONE = 0,
	INDUN_CHARSTATEATB_ACTION_LOOP
}

//
// 배틀 대륙 시스템 관련
//

public enum eBATTLE_SIEGE_STATE
{
	STATE_DISABLE,
	STATE_CLOSED,
	STATE_EMPTY,
	STATE_OCCUPY,
	STATE_BATTLE,
	STATE_WAIT,
}

////////////////////////////////////////
////용기되찾기스테이지스킬 시스템 차용
 
public enum eBATTLE_TURN_STATE
{
    eBATTLE_TURN_STATE_ENABLE = 0,
    eBATTLE_TURN_STATE_DISABLE,
    eBATTLE_TURN_STATE_MAX,
    ACTIVE,
    PLAYER_TURN,
    PLAYER_TURN_END,
}

public enum eBATTLE_SKILL_INPUT_INDEX
{
    /// <summary>
    /// EMPTY is -1 and the real indexes start at 1, so 0 is unused; MAX is 5.
    /// </summary>
    eBATTLE_SKILL_INPUT_INDEX_EMPTY = -1,
    eBATTLE_SKILL_INPUT_INDEX_1 = 1,
    eBATTLE_SKILL_INPUT_INDEX_2,
    eBATTLE_SKILL_INPUT_INDEX_3,
    eBATTLE_SKILL_INPUT_INDEX_4,
    eBATTLE_SKILL_INPUT_INDEX_MAX
}

////////////////////////////////////////

public enum eKNOCKBACK_RESULT
{
	/// <summary>
	/// Explicit values 0 to 2; only KNOCKBACK_OK means the target moved, and RING_OUT is a separate
	/// outcome.
	/// </summary>
	KNOCKBACK_FAIL		= 0,
	KNOCKBACK_OK		= 1,
	KNOCKBACK_RING_OUT	= 2
}

///////////////// For Server
public enum eClientState
{
	/// <summary>
	/// The states are listed in order; GAME_WAIT and GAME_WAITRESULT follow STATE_GAME, so a comparison
	/// such as state &gt;= STATE_GAME relies on that order.
	/// </summary>
	STATE_NONE		= 0,
	WAIT,
	PREPARE,
	READY,
	STATE_GAME,
	GAME_WAIT,		// 웨이팅을 걸어놨을 때
	GAME_WAITRESULT,// 종료신호를 받고 결과를 기다릴 때 ..
	STATE_EXIT,
	StageClear = 8,
	GameDramaLoad = 9,
}
