/// <summary>
/// One row of the guild emblem designer's flag list (NewGuild_Flag_Main_DLG): MAX_LIST_COUNT (4)
/// flag or pattern slots, which SetFlagInfo shows and hides as layers 0 to 3, then the outline.
/// </summary>
public class NewGuild_Flag_ListItem
{
	/// <summary>
	/// Layer numbers (Layer_N) past the four slot layers: EDGE_LOCK, the outline (edge) layer the
	/// designer shows while its outline check box is on.
	/// </summary>
	public enum LIST_ITEM_LAYER
	{
		EDGE_LOCK = 4,
	}
}
