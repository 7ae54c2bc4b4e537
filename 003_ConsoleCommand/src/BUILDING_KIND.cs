/// <summary>
/// Territory building kinds the world windows ask Common_Building_Manager for by name; the world
/// map reads the castle's level under the same 100 (World_Main_Dlg).
/// </summary>
public static class BUILDING_KIND
{
	public const int CASTLE = 100;
}
