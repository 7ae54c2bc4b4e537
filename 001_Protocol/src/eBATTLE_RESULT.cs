public enum eBATTLE_RESULT
{
	eBATTLE_RESULT_NONE				= 0,	// 없음.
	/// <summary>
	/// Only 1 is a win. Values 2 to 6 are all kinds of loss.
	/// </summary>
	WIN				= 1,	// 승리.
	LOSE				= 2,	// 패배.
	eBATTLE_RESULT_LOSE_TIMEOVER	= 3,	// 시간초과로 패배.
	eBATTLE_RESULT_LOSE_ALLDIE		= 4,	// 아군 병력 소실로 패배.
	eBATTLE_RESULT_LOSE_CONDITION	= 5,	// 패배 조건에 의한 패배.
	eBATTLE_RESULT_LOSE_GIVEUP		= 6,	// 패배 조건에 의한 포기 자의적 패배.
	DRAW = 7,

	eBATTLE_RESULT_MAX = 8,
}
