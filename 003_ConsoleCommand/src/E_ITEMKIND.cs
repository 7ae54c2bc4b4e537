/// <summary>
/// Item uniques of the resources the altar window (dlg_altar) counts in the player's items: rice,
/// wood, copper and iron (600001 to 600031, the uniques Plugin_Item.GetPosType gives their own
/// bags), steel, the fifth of that row (600041), and the diamond, the gold item 700001.
/// </summary>
public enum E_ITEMKIND : long
{
	ITEMKIND_RES_RICE = 600001,
	ITEMKIND_RES_WOOD = 600011,
	ITEMKIND_RES_COPPER = 600021,
	ITEMKIND_RES_IRON = 600031,
	ITEMKIND_RES_STEEL = 600041,
	ITEMKIND_DIAMOND = 700001,
}
