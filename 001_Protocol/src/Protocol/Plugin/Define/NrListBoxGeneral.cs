namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A general shown in a list box cell: what NewListItem.SetListItemData keeps as the cell's
	/// shown value for a general column. No file reads a member of it yet.
	/// </summary>
	public class NrListBoxGeneral
	{
	}
}
