public enum eBATTLE_ORDER
{
	BO_NONE		= 0,		// 안한다.
	BO_MOVE		= 1,		// 이동이나 대기.
	BO_ATTACK	= 2,		// 이동공격.
	BO_SKILL		= 3,		// 스킬.
	eBATTLE_ORDER_ATTACK_LAND =4,		// 착지공격.
	eBATTLE_ORDER_SEARCH	= 5,		// 아이템 찾기.
	BO_CHANGE_POS	= 6,		// 교체 이동.
	eBATTLE_ORDER_RUNAWAY	= 7,		// 도망 command.
	/// <summary>
	/// Implicit, so it equals 8, one past RUNAWAY (7).
	/// </summary>
	eBATTLE_ORDER_MAX,			// 최대개수.
	None = 9,
	BATTLE_SKILL = 10,
	BO_SKILL_END = 11,
	eBATTLE_SKILL = 12,
	CHANGE_POSITION = 13,
	NONE = 14,
	Move_Cancel = 15,
	BattleSkill = 16,
	BATTLE_END = 17,
	eCHANGE_FRIED = 18,
	eORDER_NONE = 19,
}
