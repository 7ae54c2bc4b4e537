/// <summary>
/// The marks a character can carry above its head, one of each at most.
/// </summary>
public enum E_HEADUP_LIST
{
	HEADUP_NAME = 0,
	HEADUP_BEHAVIOUR_ICON,
	HEADUP_FLAG,
	HEADUP_MAGIC_ICON,
	HEADUP_OX_O,
	HEADUP_OX_X,
	HEADUP_CHAT,
}
