/*
 * Declares result codes, message display modes and user state kinds as enums; SUCCESS is zero and
 * every listed failure code is negative, so a value below zero marks failure.
 */
namespace PROTOCOL
{
	/// <summary>
	/// Failure codes run without gaps from -1 to -28, with DB_FAILED set apart at -99.
	/// </summary>
	enum eMGMGResult {
		DB_FAILED						= -99,
		RESULT_QUEST_RELEASE_SOON		= -28,
		INVALID_QUEST_CATEGORY			= -27,
		INVALID_ACCEPT_QUEST			= -26,
		ALREADY_ACCEPT_QUEST			= -25,
		NOT_ENOUGH_FRIENDSHIP			= -24,
		INVALID_SELLER					= -23,
		NOT_ENOUGH_ITEM					= -22,
		JOB_NOT_MATCH					= -21,
		UNREGISTERED_JOB_PAY_REQUEST	= -20,
		NOT_ENOUGH_GOLD					= -19,
		GUILD_ID_IS_NOT_VALID			= -18,
		CASTLE_ID_IS_NOT_VALID			= -17,
		MONSTER_ID_IS_NOT_VALID			= -16,
		CANT_FIND_GAMESERVER			= -15,
		CANT_FIND_PLAYER				= -14,
		TRY_REMOVE_NOT_REGISTED			= -13,
		FRIENDSHIP_IS_NOT_REGISTED		= -12,
		QUEST_TARGET_FAILED				= -11,
		NOT_ENOGHT_TODAY_COUNT			= -10,
		NOT_ENOGHT_QUEST_COUNT			= -9,
		CHECK_QUEST_VALDATEC					= -8,
		BATTLE_MONSTER_VALDATEC_FAILED		= -7,
		FIND_SERVER_FAILED				= -6,
		FIND_USER_FAILED				= -5,
		NOT_ENOUGH_JOB_CONDITION		= -4,
		NOT_ENOUGH_JOB_COUNT			= -3,
		ALREADY_BUY_JOB					= -2,
		ETC								= -1,
		SUCCESS							= 0
	}
	
	/// <summary>
	/// Chooses where a message is shown; value 2 combines the message box of value 0 with the
	/// system chat of value 1.
	/// </summary>
	enum eMSGTYPE
	{
		eMSGTYPE_MSGEBOX        = 0,    //MSGEBOX로 메시지 전달
		eMSGTYPE_SYSTEMCHAT     = 1,    //시스템 채팅
		eMSGTYPE_MSGBOXANDSYSCHAT = 2,    //시스템 채팅과 메세지박스
		eMESSAGETYPE_SYSTEMNOTIFY = 3
	}

	/// <summary>
	/// Kinds of per-user state, with NONE at zero meaning no kind.
	/// </summary>
	public enum eMGMG_USER_STATE_TYPE
	{
		NONE = 0,
		QUESTCOMPLETE = 1,
		MONSTERCOUNT = 2,
		KILLPOINT = 3,
		RESOURCE = 4,
		DAILYINIT_TIME = 5, // daily quest 초기화시간
		RECHARGE_HOUR = 6,
		RECHARGE_COUNT = 7
	}
}
