/// <summary>
/// The layers of the throne building menus (World_Enthrone_CapitalMenu_Dlg,
/// World_Enthrone_CatapultMenu_Dlg), shown one at a time: attack for others, protect while the
/// building is shielded, the owner's layer (defense, occupying army) for the holding guild. Layer
/// 0 is the part always shown.
/// </summary>
public enum ENTHRONE_MENU_TYPE
{
	ENTHRONE_MENU_ATTACK = 1,
	ENTHRONE_MENU_PROTECT = 2,
	ENTHRONE_MENU_OMIT = 3,
}
