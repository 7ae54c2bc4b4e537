/// <summary>
/// Why a battle unit is moving: to a grid direction (and arrived there), forward to a target, or
/// back to its place.
/// </summary>
public enum E_MOVE_KIND
{
	eMk_None = 0,
	eMk_Direction,
	eMk_DirectionEnd,
	eMk_Forward,
	eMk_ComeBack,
}
