/// <summary>
/// What the general list window is opened for (Common_GeneralList_Dlg): picking one general,
/// showing the list, or marking generals to learn from. A click on a row is read by the value.
/// </summary>
public enum E_SHOW_TYPE : byte
{
	E_GENERAL_SELECT = 1,
	E_GENERAL_LIST = 2,
	E_GENERAL_LEARN = 3
}
