public enum eBATTLE_DEADREASON
{
	/// <summary>
	/// Explicit values 0 to 6. The default, 0, is an ordinary death.
	/// </summary>
	BD_NORMAL		= 0,		// 일반 사망.
	eBATTLE_DEADREASON_HUNT			= 1,		// 드레인 사망.
	eBATTLE_DEADREASON_NOEFFECT		= 2,		// 마법 사망 없음.
	eBATTLE_DEADREASON_RINGOUT		= 3,		// 링 아웃.
	BD_CAPTURE = 4,
	BD_PVP = 5,
	BD_ESCAPE = 6,
}
