/// <summary>
/// The inventory window's tabs (Inventory_Dlg's TB_ToolBar), by tab index, in the order of its
/// tab texts: the inventory, the equipment and the pieces. The position type shown is the tab
/// index plus one.
/// </summary>
public enum E_InvenTap
{
	Inventory = 0,
	Equipment = 1,
	Piece = 2,
}
