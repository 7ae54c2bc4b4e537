namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eWARP_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eWARP_TYPE
	{
		WARP_TYPE_MOVE = 0,
		WARP_TYPE_AUTOMOVE = 1,
		WT_QUEST = 2,
		eWARP_DUNGEON = 3,
	}
}
