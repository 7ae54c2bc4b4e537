/// <summary>
/// The entries of the inventory's sort/filter drop-down (Inventory_Dlg.SortTypeSet), in list
/// order: by grade, by owner, then only the items of grade one to five; Max counts them. The
/// chosen index is read back as E_DDLSortType, so the two keep the same order.
/// </summary>
public enum E_InvenDDLSortType
{
	GradeType = 0,
	OwnType = 1,
	GradeOneType = 2,
	GradeTwoType = 3,
	GradeThreeType = 4,
	GradeFourType = 5,
	GradeFiveType = 6,
	Max = 7,
}
