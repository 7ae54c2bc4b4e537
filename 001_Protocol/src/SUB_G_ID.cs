public enum SUB_G_ID : int
{
	NONE, // 0 : none
	SUBDLG_WORLD_ENTHRONE_CAPITAL,				// 1 : 비엔나
	SUBDLG_WORLD_ENTHRONE_STATECASTLE,			// 2 : 잔느
	SUBDLG_WORLD_ENTHRONE_CATAPULT,				// 3 : 마단
	/// <summary>
	/// END is 4, one past the last id. Loops stop before it.
	/// </summary>
	END,
};
