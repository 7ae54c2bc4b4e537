public enum eBATTLE_DAMAGEREASON
{
	/// <summary>
	/// Explicit values 0 to 6, unchanged if lines move. A new reason takes 7.
	/// </summary>
	eBATTLE_DAMAGEREASON_NORMAL			= 0,		// 평타.
	eBATTLE_DAMAGEREASON_MAGIC			= 1,		// 스킬.
	eBATTLE_DAMAGEREASON_GOD			= 2,		// 신스킬.
	eBATTLE_DAMAGEREASON_HUNTFAIL		= 3,		// 주술사 평타만 가능.
	eBATTLE_DAMAGEREASON_HUNTSUCCESS	= 4,		// 주술사 강제 드레인.
	eBATTLE_DAMAGEREASON_RING_OUT		= 5,		// 필드 이탈로 인한 데미지.
	eBATTLE_DAMAGEREASON_AVOID			= 6,		// 회피.
}
