namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The kinds of unit on the world map that packets carry (WORLDMAP_UNIT_INFO.unit_type). The
	/// numbers are those the code tests without a name: 0 a monster and 1 a castle (Select_Sol_Dlg's
	/// action power), 2 a resource tile, 5 to 7 the throne's buildings (their explore rewards), 10
	/// a throne flag (WorldCellManager's flag lists), 13 and 14 the guild's resource and warehouse,
	/// 16 a hideout (CS2C_WORLD_HIDEOUT_INFO_NFY). The WUT_ names and HIDE are the same kinds under
	/// the names other callers use.
	/// </summary>
	public enum eWORLDMAP_UNIT_TYPE
	{
		MONSTER = 0,
		USER_CASTLE = 1,
		USER_RESOURCE = 2,
		ENTHRONE_CATAPULT = 3,
		TO_ENTERBASE_TILE = 4,
		ENTHRONE_RED = 5,
		ENTHRONE_BLUE = 6,
		ENTHRONE_YELLOW = 7,
		NPC_CASTLE = 8,
		DECO = 9,
		ENTHRONE_FLAG = 10,
		GUILD_CASTLE = 11,
		GUILD_TOWER = 12,
		GUILD_RESOURCE = 13,
		GUILD_WAREHOUSE = 14,
		WUT_TERRITORY = 15,
		HIDEOUT = 16,
		WUT_TERRITORY_DOOR = 17,

		WUT_MONSTER = MONSTER,
		WUT_PLAYER = USER_CASTLE,
		WUT_ENTHRONE = ENTHRONE_RED,
		WUT_ENTHRONE_SUB_1 = ENTHRONE_BLUE,
		WUT_ENTHRONE_SUB_2 = ENTHRONE_YELLOW,
		WUT_NPCCASTLE = NPC_CASTLE,
		WUT_ENTHRONE_FLAG = ENTHRONE_FLAG,
		ENTRONE_FLAG = ENTHRONE_FLAG,
		HIDE = HIDEOUT,
	}
}
