namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The country of a character; each member has a value of its own. Each of the three kingdoms
	/// stands under one name (eCOUNTRY_WEI, eCOUNTRY_SHU, eCOUNTRY_WU), which every caller uses.
	/// </summary>
	public enum eCOUNTRY
	{
		NONE = 0,
		eCOUNTRY_NEUTRALITY = 1,
		eCOUNTRY_SHU = 2,
		eCOUNTRY_WEI = 3,
		eCOUNTRY_WU = 4,
		OTHER = 8,
		LEON = 12,
		LUPIN = 13,
		TITAN = 14,
		COUNTRY_A = 18,
		COUNTRY_B = 19,
		MAX = 20,
		_COUNTRY_COUNT = 21,
	}
}
