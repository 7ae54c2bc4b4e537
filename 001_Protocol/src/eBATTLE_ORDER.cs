public enum eBATTLE_ORDER
{
	eBATTLE_ORDER_NONE		= 0,		// 안한다.
	eBATTLE_ORDER_MOVE		= 1,		// 이동이나 대기.
	eBATTLE_ORDER_ATTACK	= 2,		// 이동공격.
	eBATTLE_ORDER_SKILL		= 3,		// 스킬.
	eBATTLE_ORDER_ATTACK_LAND =4,		// 착지공격.
	eBATTLE_ORDER_SEARCH	= 5,		// 아이템 찾기.
	eBATTLE_ORDER_CHANGEPOS	= 6,		// 교체 이동.
	eBATTLE_ORDER_RUNAWAY	= 7,		// 도망 command.
	/// <summary>
	/// Implicit, so it equals 8, one past RUNAWAY (7).
	/// </summary>
	eBATTLE_ORDER_MAX			// 최대개수.
}
