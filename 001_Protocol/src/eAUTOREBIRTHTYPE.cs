public enum eAUTOREBIRTHTYPE
{
	/// <summary>
	/// Zero, so a default value means no automatic revival. MAX is 3.
	/// </summary>
	eAUTOREBIRTHTYPE_NONE = 0,	// 자동 부활 없음.
	eAUTOREBIRTHTYPE_1,			// 0턴에서 멈추는 부활.
	eAUTOREBIRTHTYPE_2,			// 50% 체력에서 부활.

	eAUTOREBIRTHTYPE_MAX
}
