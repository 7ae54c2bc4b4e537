/*
 * Result codes for story mode sweeps and story mode actions, plus a type that separates mission
 * results from all-clear results.
 */
using PROTOCOL.MESSAGE.ID;

namespace PROTOCOL
{
	/// <summary>
	/// Sweep failures are negative and OK is zero; ETC_ERROR sits at -99, apart from the unbroken
	/// -8 to -1 range.
	/// </summary>
	enum eSTORYMODE_SWEEP_RESULT
	{
		ETC_ERROR			    = -99,
		ALREADY_GET_FREE        = -8,
		REWARD_NUM_OVER         = -7,
        CHECK_INVENTORY         = -6,
        CHECK_VALDATEC               = -5,  //NDT오류
		ETC_DB_ERROR			= -4,
		NOT_ENOUGH_ACTIONPOWER  = -3,  //출전력부족
		NOT_ENOUGH_GOLD         = -2,  //골드부족
		NOT_ENOUGH_RANK         = -1,  //플레이어 숙련도부족
		OK					    = 0,
	}

    /// <summary>
    /// Failures fill -15 through -1 without gaps, and SUCCESS is zero.
    /// </summary>
    public enum eStoryModeResult
    {
        BATTLE_OVER_TIME = -15,
        NOT_VALID_GENERAL = -14,
        NOT_FINISHED_YET = -13,
        ALREADY_GET = -12,
        NOT_ENOUGH_GOLD = -11,
        CHECK_PREV_DIFFICULTY = -10,
        FAILED_ETC = -9,
        REWARD_DB_FAILED = -8,
        CHECK_REWARD_CONDITION = -7,
        CHECK_VALDATEC_VALUE = -6,
        CHECK_REWARD_VALDATEC_VALUE = -5,
        CHECK_PREVIOUS_MISSION = -4,
        CHECK_REMAIN_COUNT = -3,
        CHECK_GENERAL = -2,
        CHECK_INVENTORY = -1,
        SUCCESS = 0,
    }

    enum eStoryModeResultType
    {
        MISSION = 0,
        ALLCLEAR = 1,
    }
}
