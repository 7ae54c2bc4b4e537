public enum eBATTLEAUTOTYPE
{
	/// <summary>
	/// USER is 0, so a default value means local, not NONE (2).
	/// </summary>
	eBATTLEAUTOTYPE_USER = 0,	// 로컬.
	eBATTLEAUTOTYPE_SERVER,		// 서버.
	eBATTLEAUTOTYPE_NONE,		// 없음.

	eBATTLEAUTOTYPE_MAX
}
