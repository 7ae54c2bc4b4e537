/// <summary>
/// The ways a scripted effect order makes an effect: CREATE names its holder after the order (so
/// that a later DISTROY finds it) and never ends by itself, BIND names it after the effect.
/// </summary>
public enum E_LOCK
{
	CREATE = 1,
	BIND = 2,
}
