/// <summary>
/// The kinds, steps and leader flag of a war (a march on the world map), as WAR_OTHERS_INFO and
/// BATTLE_INFO carry them.
/// </summary>
public static class WarInfo
{
	public enum eWarType
	{
		PERSONAL = 0,
		VILLAGE_DEFENCE,
		RESOURCE_COLLECT,
		HUNT_MONSTER,
		DUNGEON,
		GUILD_DUNGEON,
		WORLD_INVASION,
	}

	/// <summary>
	/// Ready to leave, marching, fighting, gathering, marching back.
	/// </summary>
	public enum eSTATE
	{
		READY = 0,
		MOVE,
		BATTLE,
		COLLECT,
		RETURN,
	}

	public enum eIsLeader
	{
		NO = 0,
		YES = 1,
	}
}
