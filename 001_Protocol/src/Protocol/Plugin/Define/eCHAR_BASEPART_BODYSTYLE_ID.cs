namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The body styles a character's base part may hold: 1 to 4, the base one first.
	/// </summary>
	public enum eCHAR_BASEPART_BODYSTYLE_ID
	{
		BASEPART_BODYSTYLE_BASE = 1,
		BASEPART_BODYSTYLE_MAX = 5,
	}
}
