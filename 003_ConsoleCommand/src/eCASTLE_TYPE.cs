/// <summary>
/// NPC castle types (the NPC castle table's castleType): the capital castle, which the world map
/// also places without the one-cell offset of the others (World_Main_Dlg.Click_Castle, type 3).
/// </summary>
public enum eCASTLE_TYPE
{
	AMALL_CASTLE = 3,
}
