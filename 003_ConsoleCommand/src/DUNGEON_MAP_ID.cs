/// <summary>
/// Dungeon ids (DUNGEON.DUN_ID) the world map checks by name. The whimsical forest is dungeon 7,
/// as its warp log ("7,2,0") shows.
/// </summary>
public enum DUNGEON_MAP_ID
{
	WHIMSICAL_FOREST = 7,
}
