namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCHAR_BODYSTYLE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCHAR_BODYSTYLE
	{
		eCBS_FEMALE = 0,
		HONAM_SAMJANG = 1,
		HERO_GUIDO = 2,
		TANEUM_CHINDO = 3,
		MIIN_GOBEAK = 4,
		BODYSTYLE_ARES_A = 5,
		BODYSTYLE_ARES_B = 6,
	}
}
