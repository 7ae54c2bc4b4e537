/// <summary>
/// The sort or filter the inventory's equipment tab applies (Inventory_Dlg.Get_ItemList and
/// Inven_Equipped_Sort), read from the drop-down's index: sorted by grade or by owner, or only
/// the items of grade one to five. The drop-down is filled in E_InvenDDLSortType's order, which
/// this follows.
/// </summary>
public enum E_DDLSortType
{
	GradeType = 0,
	OwnType = 1,
	GradeOneType = 2,
	GradeTwoType = 3,
	GradeThreeType = 4,
	GradeFourType = 5,
	GradeFiveType = 6,
}
