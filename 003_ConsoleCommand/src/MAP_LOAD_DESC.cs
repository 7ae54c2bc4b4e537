/// <summary>
/// What a field stage tells the game server it has finished loading (GS_LOAD_COMPLETED_NFY
/// .Status): the dungeon entered straight. A battle sends its own status, 16.
/// </summary>
public enum MAP_LOAD_DESC : long
{
	MLD_DUNGEON_DIRECT_IN = 1,
}
