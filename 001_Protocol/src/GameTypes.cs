/*
 * Declares enumerations for chat, duels, push settings, battlefield teams and auto modes, cursor,
 * grid, effect, NPC talk and weapon types, plus a static class nesting enums for empty packets,
 * guides, hideout state and item exchange categories. None of them holds state or logic. Several
 * carry an END, COUNT or MAX marker, and some add values after it.
 */
using System;

/// <summary>
/// Backed by a byte, so every value must stay within 0 to 255. E_CHAT_END at 8 sits among the
/// values, with CHAT_TYPE_ERROR placed after it.
/// </summary>
public enum CHAT_TYPE : byte
{
	CHAT_TYPE_NORMAL = 0,
	CHAT_TYPE_GUILD = 1,
	CHAT_TYPE_WORLD = 2,
	CHAT_TYPE_NOTICE = 3,
	CHAT_TYPE_NEWGUILD_ALARM = 4,
	E_CHAT_GUILD_WORLD = 5,
	CHAT_TYPE_ALARM = 6,
	CHAT_TYPE_SYSTEMPOPUP = 7,
	E_CHAT_END = 8,
	/// <summary>
	/// A failed chat's message; shown on every tab.
	/// </summary>
	CHAT_TYPE_ERROR = 9,
}

/// <summary>
/// COUNT equals the number of sides, so ATTACKER and DEFENDER can index an array of length COUNT.
/// </summary>
public enum DUEL
{
	ATTACKER = 0,
	DEFENDER = 1,
	COUNT = 2,
}

/// <summary>
/// Off bits combine by OR: Talk_Off_General | Game_Off_Event is 4097. All_On has no bits set.
/// All_Off is long.MaxValue, which is every bit but the sign bit, so it contains every Off flag.
/// </summary>
[Flags]
public enum EPushSetting : long
{
	All_On = 0L,
	Talk_Off_General = 1L,
	Talk_Off_Guild = 2L,
	Game_Off_Event = 4096L,
	Game_Off_Plunder = 8192L,
	Game_Off_MHunt = 16384L,
	Game_Off_Territory = 32768L,
	All_Off = 9223372036854775807L,
}

public enum E_BF_ALLY_TEAM_TYPE
{
	MY_ALLY = 0,
	ENEMY_ALLY = 1,
	NPC_ALLY = 2,
	GUARD_CHAR_ALLY = 3,
	MY = 4,
	TEAM = 5,
	OPPONENT = 6,
	BF_ALLY_TEAM_OBSERVER = 7,
	BF_ALLY_TEAM_O = 8,
	BF_ALLY_TEAM_N = 9,
	BF_ALLY_TEAM_P = 10,
}

public enum E_BF_AUTO_TYPE : byte
{
	OFF = 0,
	ON = 1,
	END = 2,
	ATB_ON = 3,
	E_BF_AUTO_TYPE_FORCE = 4,
	BAT_AUTO_NORMAL = 5,
	NONE = 6,
	ATB_NONE = 7,
	E_BF_AUTO_TYPE_CANCEL = 8,
	BAT_AUTO_OFF = 9,
	BF_AUTO_NULL = 10,
	BF_AUTO_EXC = 11,
	AUTO_TYPE_NONE = 12,
}

public enum E_CURSOR_STATE
{
	NONE = 0,
	NORMAL = 1,
	ATTACK = 2,
	NOTCLICK = 3,
	LOADING = 4,
	PORTAL = 5,
	TBS_MOVE = 6,
	TBS_MAGIC = 7,
	BUILDMORE = 8,
	DEMOLISH = 9,
	TAKE = 10,
	GIVE = 11,
	CONSCRIPTION = 12,
	WORLD_MAP_UI = 13,
	NPC = 14,
}

public enum E_EFECT_ATTACH_TYPE
{
	ATTACH_ME = 0,
	ME = 1,
	ATTACH_TARGET = 2,
	TARGET = 3,
	ME_R_HAND = 4,
	END = 5,
}

public enum E_GRID_TYPE
{
	NORMAL = 0,
	MOVE = 1,
	ATTACK = 2,
	/// <summary>
	/// From FOCUS on, each value is a single bit above ATTACK, so it can be OR-ed with NORMAL, MOVE
	/// or ATTACK without clashing: ATTACK | FOCUS is 18. The enum has no [Flags] attribute.
	/// </summary>
	FOCUS = 16,
	MAGIC = 32,
	MAGICSELECT = 64,
	OVER = 256,
	UNOVER = 512,
}

public enum E_NPC_TALK_STEP
{
	E_NPC_TALK_STEP_START = 0,
	E_NPC_TALK_STEP_MENU = 1,
	E_NPC_TALK_STEP_TALK = 2,
	E_NPC_TALK_STEP_PREACCEPT = 3,
	E_NPC_TALK_STEP_ACCEPT = 4,
	E_NPC_TALK_STEP_PRECOMPETE = 5,
	E_NPC_TALK_STEP_COMPETE = 6,
	E_NPC_TALK_STEP_REWARD = 7,
	E_NPC_TALK_STEP_NONE = 8,
	E_NPC_TALK_STEP_SUB_QUEST_FIN = 9,
	E_NPC_TALK_STEP_END = 10,
}

public enum E_WEAPON_TYPE : byte
{
	none = 0,
	sword = 1,
	scimitar = 2,
	spear = 3,
	bow = 4,
	fan = 5,
	END = 6,
	/// <summary>
	/// Values from 100 form a separate run past END. SWORD and SPEAR here are not sword and spear:
	/// 104 against 1, and 105 against 3.
	/// </summary>
	catapult = 100,
	sigeTank = 101,
	helion = 102,
	Shield = 103,
	SWORD = 104,
	SPEAR = 105,
	HAMMER = 106,
	ARROW = 107,
	WAND = 108,
}

public static class GAME_Type
{
	public enum E_EMPTY_PACKET
	{
		E_EMPTY_PACKET_NONE = 0,
		E_EMPTY_PACKET_USER_DUNGEON_CLEAR = 1,
		E_EMPTY_PACKET_USER_DUNGEON_NUM_CLEAR = 2,
		E_EMPTY_PACKET_GENERAL = 3,
		E_EMPTY_PACKET_ITEM = 4,
		E_EMPTY_PACKET_CREATE_ITEM = 5,
		E_EMPTY_PACKET_TROOP_TUTORIAL = 6,
		E_EMPTY_PACKET_MAX = 7,
		// Names the callers (the tutorial arrow's territory steps) use beside the ones above; each a value of its own.
		TUTORIAL_TERRITORY_GET = 8,
		TUTORIAL_MAKE = 9,
	}

	public enum E_GAME_GUIDE
	{
		E_GAME_GUIDE_NONE = 0,
		E_GAME_GUIDE_GENERAL_RECRUIT = 1,
		E_GAME_GUIDE_ACTION_POW = 2,
		E_GAME_GUIDE_MAKE = 3,
		E_GAME_GUIDE_LEVEL_UP_MAKE = 4,
		E_GAME_GUIDE_ITEM_SELL_MONEY = 5,
		E_GAME_GUIDE_ITEM_COUNT = 6,
		E_GAME_GUIDE_ITEM_RECOMMEND = 7,
		E_GAME_GUIDE_TRESURE_RECOMMEND = 8,
		E_GAME_GUIDE_END = 9,
		// The guides that open a growth window when the helper closes, past the count above.
		ABILITYUP = 10,
		LEVELUP = 11,
		SOLDIER_ENCHANT = 12,
		ITEM_ENCHANT = 13,
	}

	public enum eHIDEOUT_INFO_STATE
	{
		HIDEOUT_INFO_STATE_NONE = 0,
		HIDEOUT_INFO_STATE_CREATE = 1,
		HIDEOUT_INFO_STATE_UPDATE = 2,
		HIDEOUT_INFO_STATE_REMOVE = 3,
	}

	public enum eITEM_EXCHANGE_CATEGORY_TYPE
	{
		eITEM_EXCHANGE_CATEGORY_NORMAL = 0,
		eITEM_EXCHANGE_CATEGORY_EQUIPMENT = 1,
		eIETM_EXCHANGE_CATEGORY_LIMITED_TIME = 2,
		ATTSTONE = 3,
		eITEM_EXCHANGE_CATEGORY_TYPE_MAX = 4,
	}
}
