/// <summary>
/// Named button indices for ButtonClickManager's locks; they follow the numbered ones the windows
/// pass directly (1 to 9), so that no two buttons share a lock.
/// </summary>
public enum eBUTTON_CLICK_INDEX
{
	eBCI_UPGRADE_REQUEST = 10
}
