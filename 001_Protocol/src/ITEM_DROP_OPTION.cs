/// <summary>
/// How a group drop item is shown; NORMAL is a plain listing.
/// </summary>
public enum ITEM_DROP_OPTION
{
	NORMAL = 0,
}
