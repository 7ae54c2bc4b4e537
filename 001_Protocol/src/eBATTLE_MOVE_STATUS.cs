public enum eBATTLE_MOVE_STATUS
{
	eBATTLE_MOVE_STATUS_NORMAL		= 0,		// 일반 움직임.
	eBATTLE_MOVE_STATUS_STOP		= 1,		// 정지.
	eBATTLE_MOVE_STATUS_RENEWPOS	= 2,		// 교체 리뉴얼 움직임.
	eBATTLE_MOVE_STATUS_WAIT		= 3,		// 교체 리뉴얼 전 일반 움직임.
	eBATTLE_MOVE_STATUS_CHANGEPOS	= 4,		// 교체 이동.

	/// <summary>
	/// Equals 5, one past CHANGEPOS (4). Values 0 to 4 are explicit.
	/// </summary>
	eBATTLE_MOVE_STATUS_MAX,
}
