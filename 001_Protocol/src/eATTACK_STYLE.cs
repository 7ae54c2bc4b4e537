public enum eATTACK_STYLE
{
	/// <summary>
	/// Plain values, not flags. 3 is its own style, though 3 equals 2 | 1.
	/// </summary>
	ATTACK_STYLE_NORMAL			= 0,		// 일반 공격.
	ATTACK_STYLE_CRITICAL			= 1,		// 크리티컬.
	ATTACK_STYLE_MULTI_HIT		= 2,		// 멀티 히트.
	ATTACK_STYLE_MULTI_CRITICAL	= 3,		// 멀티 히트 크리 티컬.
	ATTACK_STYLE_DODGE			= 4,		// 회피.		
	ATTACK_STYLE_HUNT			= 5,		// 주술 공격.
	ATTACK_STYLE_CELL			= 6,		// 장판형 공격.
}
