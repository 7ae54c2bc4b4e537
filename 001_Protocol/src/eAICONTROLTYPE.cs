public enum eAICONTROLTYPE
{
	eAICONTROLTYPE_LORD,
	eAICONTROLTYPE_SCOREGATE,
	eAICONTROLTYPE_GATEWAY,
	eAICONTROLTYPE_FREE,

	/// <summary>
	/// Equals 4, the count of control types. Keep it last.
	/// </summary>
	eAICONTROLTYPE_MAX
}
