public enum eBATTLEFIELD_STATE
{
	BATTLEFIELD_STATE_NONE = 0,			// 정보 없음
	BATTLEFIELD_STATE_OPEN = 1,			// OPEN
	BATTLEFIELD_STATE_READY = 2,		// 전투준비.
	BATTLEFIELD_STATE_ACTION = 3,		// 전투중.
	BATTLEFIELD_STATE_WAIT_END = 4,		// 에니메이션을 보여주고 있고 정리중...
	BATTLEFIELD_STATE_END = 5,			// CLOSE.

	/// <summary>
	/// Equals 6, one past END. States 0 to 5 run in life order.
	/// </summary>
	BATTLEFIELD_STATE_MAX
}
