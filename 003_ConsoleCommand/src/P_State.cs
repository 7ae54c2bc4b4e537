/// <summary>
/// Character action states, from waiting and idle through attacks, magic, defence, hits, results
/// and death.
/// </summary>
public enum P_State
{
    WAIT,
    TURNEND,
    IDLE,
	MOVE_IDLE,
	SELECT,
	RUN,
	ATTACK,
    CRIT_ATTACK,
	COMBO_ATTACK,
	MAGIC_ATK,
	MAGIC_BUF,
	DEFENCE,
	HIT01,
	WIN01,
	LOSE01,
	DEAD,
	HUNT_ATTACK,
    DEADLY_HIT01,
}
