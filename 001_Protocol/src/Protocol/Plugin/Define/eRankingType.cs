namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eRankingType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eRankingType
	{
		RT_POWER_GUILD = 0,
		RT_POWER_PLAYER = 1,
		RT_KILL_PLAYER = 2,
		RT_CASTLE_PLAYER = 3,
		RT_LEVEL_PLAYER = 4,
		RT_KILL_GUILD = 5,
		RT_PVP_RANK = 6,
	}
}
