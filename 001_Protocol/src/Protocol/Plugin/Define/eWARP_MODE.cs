namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The warp modes of a dungeon or event map move; GAME.eWARP_MODE is the plain move or refresh of a warp.
	/// </summary>
	public enum eWARP_MODE
	{
		OCCUPY = 0,
		INFINITY_TOWER = 1,
		DEFAULT = 2,
		NEST_MAP_WARP = 3,
		NESTWAR_EVENT_MOVE = 4,
		MAX = 5,
	}
}
