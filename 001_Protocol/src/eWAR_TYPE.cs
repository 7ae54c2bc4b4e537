/// <summary>
/// The game's kinds of war on the world map (Plugin_Common.get_war_type turns a march's unit
/// type into one): a camp, a raid on a city, help, the throne wars, the hideout, escorts, wars
/// with NPCs and alliances.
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
	WAR_TYPE_NPC = 9,
	WAR_TYPE_NPC_AI = 10,
	WAR_TYPE_DIPLY_NPC = 11,
	WAR_TYPE_ALLYBATTLE = 12,
	WAR_TYPE_ALLIED_THRONE_BATTLE = 13,
	WAR_TYPE_EMPIRE_WAR = 14,
	WAR_TYPE_IMMORTAL = 15,
	WAR_TYPE_FORCE_RETURN = 16,
}
