namespace Protocol.Plugin.Define
{
	/// <summary>
	/// What a troop on the world map is out for (a unit's war type); each member a value of its own.
	/// </summary>
	public enum eWAR_TYPE
	{
		WAR_TYPE_NORMAL = 0,
		WAR_TYPE_CITY = 1,
		WAR_TYPE_HELP = 2,
		WAR_TYPE_THRONE = 3,
		WAR_TYPE_THRONE_HELP = 4,
		WAR_TYPE_THRONE_PEACE = 5,
		WAR_TYPE_THRONE_RETURN = 6,
		WAR_TYPE_HIDEOUT = 7,
		WAR_TYPE_DUEL_ESCORT = 8,
		WAR_TYPE_ALLIED_THRONE_BATTLE = 9,
		WAR_TYPE_EMPIRE_WAR = 10,
		WAR_TYPE_IMMORTAL = 11,
		WAR_TYPE_FORCE_RETURN = 12,
		WAR_TYPE_DIPLY_NPC = 13,
		WAR_TYPE_ALLYBATTLE = 14,
		WAR_TYPE_NPC = 15,
		WAR_TYPE_NPC_AI = 16,
	}
}
