namespace Protocol.Plugin.Define
{
	/// <summary>
	/// What a troop on the world map is sent as (camp, raid, reinforcement, the throne's focus wars, gathering, escort); each a value of its own.
	/// </summary>
	public enum eUNIT_TYPE
	{
		eUNIT_CAMP = 0,
		eUNIT_RAID = 1,
		eUNIT_REINFORCE = 2,
		eUNIT_FOCUS_WAR = 3,
		eUNIT_FOCUS_HELP = 4,
		eUNIT_FOCUS_PEACE = 5,
		eUNIT_FOCUS_RETURN = 6,
		eUNIT_TYPE_GATHERING = 7,
		eUNIT_TYPE_ESCORT = 8,
		eUNIT_FOCUS_BURN = 9,
	}
}
