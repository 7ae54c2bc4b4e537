namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of unit on the world map that packets carry; each member has a value of its own.
	/// </summary>
	public enum eWORLDMAP_UNIT_TYPE
	{
		HIDE = 0,
		WUT_MONSTER = 1,
		WUT_ENTHRONE_FLAG = 2,
		WUT_ENTHRONE = 3,
		WUT_ENTHRONE_SUB_1 = 4,
		WUT_ENTHRONE_SUB_2 = 5,
		WUT_NPCCASTLE = 6,
		WUT_TERRITORY = 7,
		WUT_TERRITORY_DOOR = 8,
		WUT_PLAYER = 9,
		TO_ENTERBASE_TILE = 10,
		USER_CASTLE = 11,
		USER_RESOURCE = 12,
		MONSTER = 13,
		DECO = 14,
		ENTHRONE_FLAG = 15,
		ENTHRONE_RED = 16,
		ENTHRONE_BLUE = 17,
		ENTHRONE_YELLOW = 18,
		ENTHRONE_CATAPULT = 19,
		GUILD_CASTLE = 20,
		GUILD_TOWER = 21,
		GUILD_RESOURCE = 22,
		GUILD_WAREHOUSE = 23,
		NPC_CASTLE = 24,
		HIDEOUT = 25,
		ENTRONE_FLAG = 26,
	}
}
