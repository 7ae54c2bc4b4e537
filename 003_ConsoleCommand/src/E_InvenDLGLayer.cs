/// <summary>
/// The layers of the inventory window (Inventory_Dlg), as their numbers go to Form.SetShowLayer
/// (Layer_N of its view): the item list, the sort/filter drop-down of the equipment tab, and the
/// piece tab's auto-merge button (hidden with SetShowLayer(3, false) when the window is made).
/// </summary>
public enum E_InvenDLGLayer
{
	List = 1,
	ItemSortFilter = 2,
	AutoMerge = 3,
}
