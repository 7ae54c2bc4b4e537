/// <summary>
/// The kind of a march on the world map (a war's war_type): support of an attack or of a guild
/// building, an alliance battle, work at a facility or a warehouse, a throne collection.
/// </summary>
public enum eWORLDMAP_WAR_TYPE
{
	ATTACK_SUPPORT = 0,
	ALLYBATTLE = 1,
	GUILD_BUILDING_SUPPORT = 2,
	GOLD_PRODUCTION_FACILITY = 3,
	WAREHOUSE_PRODUCTION_FACILITY = 4,
	WAREHOUSE_SUPPORT = 5,
	ENTHRONE_COLLECT = 6,
}
