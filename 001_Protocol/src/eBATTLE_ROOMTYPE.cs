public enum eBATTLE_ROOMTYPE
{
	eBATTLE_ROOMTYPE_NONE			= 0,
	eBATTLE_ROOMTYPE_NORMAL			= 1,
	eBATTLE_ROOMTYPE_SCENARIO		= 2,
	eBATTLE_ROOMTYPE_PVE			= 3,	// PvE.
	eBATTLE_ROOMTYPE_PVP			= 4,	// PvP
	eBATTLE_ROOMTYPE_PLUNDER		= 5,	// 약탈전
	eBATTLE_ROOMTYPE_COLOSSEUM		= 6,	// 콜로세움
	eBATTLE_ROOMTYPE_BABELTOWER		= 7,	// 전투의 탑 (시험의 탑).
	eBATTLE_ROOMTYPE_MINE			= 8,	// 속성 채집.
	eBATTLE_ROOMTYPE_BATTLE_SIEGE	= 9,

	/// <summary>
	/// Fixed by hand at 10. A room type given 10 must raise this too.
	/// </summary>
	eBATTLE_ROOMTYPE_MAX		= 10,	// 최대치.
}
