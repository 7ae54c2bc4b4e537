/// <summary>
/// How an effect of the effect table travels: it stays (INSTANCE), flies straight, or flies in an
/// arc, turned along its path or not.
/// </summary>
public enum E_EFECT_TACK
{
	INSTANCE = 0,
	STRAIGHT = 1,
	CURVE = 2,
	CURVE_ROTATE = 3,
}
