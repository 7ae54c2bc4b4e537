/// <summary>
/// ButtonClickManager lock indices named after the request a button sends; they follow
/// eBUTTON_CLICK_INDEX, so that no two buttons share a lock.
/// </summary>
public enum BTN_LOCK
{
	GS_NEWGUILD_LIST_REQ = 11
}
