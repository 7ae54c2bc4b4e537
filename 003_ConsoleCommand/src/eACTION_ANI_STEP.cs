/// <summary>
/// The step a broadcast battle's action animation is at.
/// </summary>
public enum eACTION_ANI_STEP
{
	NONE = 0,
	ACTION_TURN = 1,
	ACTION_HIT = 2,
	EVENT_DUEL_UPDATE_GENERAL_STATE = 3,
	EVENT_DUEL_RESULT = 4,
	END = 5,
}
