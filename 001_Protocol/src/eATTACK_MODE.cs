public enum eATTACK_MODE
{
	eMODE_RANGED,						// 원거리
	eMODE_NEAR,							// 근거리
	eMODE_ONE,							// 유니크
	E_SLASH_LEFT_TO_RIGHT,
	E_SLASH_RIGHT_TO_LEFT,
	E_TOUCH,
	E_NONE,

	/// <summary>
	/// Equals 7, the count of modes. New modes go above it.
	/// </summary>
	eMODE_MAX,
}
