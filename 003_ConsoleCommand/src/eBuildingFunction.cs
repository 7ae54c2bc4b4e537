/// <summary>
/// Building function types (Territory_Total_Manager.Get_FunctionType) the territory menus tell
/// apart: 19 is the medical corps (DLG_Build_Detail shows its info, OnOpenDlg plays its sound).
/// </summary>
public enum eBuildingFunction
{
	MAKEUP_HOSPITAL = 19,
}
