namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCOUNTRY values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCOUNTRY
	{
		NONE = 0,
		eCOUNTRY_NEUTRALITY = 1,
		eCOUNTRY_SHU = 2,
		eCOUNTRY_WEI = 3,
		eCOUNTRY_WU = 4,
		WEI = 5,
		SHU = 6,
		WU = 7,
		OTHER = 8,
		COUNTRY_WEI = 9,
		COUNTRY_SHOK = 10,
		COUNTRY_OU = 11,
		LEON = 12,
		LUPIN = 13,
		TITAN = 14,
		WOU = 15,
		SHOK = 16,
		OU = 17,
		COUNTRY_A = 18,
		COUNTRY_B = 19,
		MAX = 20,
		_COUNTRY_COUNT = 21,
	}
}
