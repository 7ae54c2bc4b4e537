public enum eATTACK_MODE
{
	eMODE_RANGED,						// 원거리
	eMODE_NEAR,							// 근거리
	eMODE_ONE,							// 유니크

	/// <summary>
	/// Equals 3, the count of modes. New modes go above it.
	/// </summary>
	eMODE_MAX,
}
