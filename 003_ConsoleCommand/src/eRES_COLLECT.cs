/// <summary>
/// The cell layers (CellControl.SetLayer index, the "Layer_N" objects of CellControl.Cell_Layer)
/// the territory window shows or hides by name: ERES_ALL is layer 0, which Init_Cell passes before
/// it hides layers 1 and up; the menus are the normal and work menu layers; the free button sits
/// on the collect/free/reward layer (CELLSHOW.RESET) and the MGMG pay button on the extra layer.
/// </summary>
public enum eRES_COLLECT
{
	ERES_ALL = 0,
	ERES_MENU = 2,
	ERES_SUBMENU = 3,
	ERES_FREE_TIME = 5,
	ERES_MGMG_PAY = 6,
}
