/// <summary>
/// The depth steps of the pop-up windows. The guild building window (NewGuild_Building_Main_DLG)
/// makes its window id as the step above ePopupDepth_Bottom, so the bottom step lies one below
/// the id that window is opened under (G_ID.NEWGUILD_BUILDING_MAIN_DLG).
/// </summary>
public enum ePopupDepth
{
	ePopupDepth_Bottom = (int)G_ID.NEWGUILD_BUILDING_MAIN_DLG - 1,
}
