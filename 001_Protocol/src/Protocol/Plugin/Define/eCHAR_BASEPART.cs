namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCHAR_BASEPART values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCHAR_BASEPART
	{
		BASEPART_HAIR = 0,
		BASEPART_FACE = 1,
		BASEPART_BODYSTYLE = 2,
		eCBP_BODYSTYLE = 3,
		CHAR_BODY = 4,
		BASEPART_BODY = 5,
		BODYSTYLE = 6,
		STANCE = 7,
		BASEPART_COUNT = 8,
	}
}
