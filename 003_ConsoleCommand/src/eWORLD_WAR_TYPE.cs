/// <summary>
/// The war type a scout is sent with (GS_WAR_SCOUT_START_REQ's battle_info.war_type), by its
/// target; on the values of the marches' war types (eWAR_TYPE).
/// </summary>
public enum eWORLD_WAR_TYPE
{
	/// <summary>A player's castle.</summary>
	eWWT_OCCUPY_CASTLE = global::eWAR_TYPE.WAR_TYPE_CITY,
	/// <summary>A resource field.</summary>
	eWWT_RESOURCE_GROUND = global::eWAR_TYPE.WAR_TYPE_NORMAL,
	/// <summary>A throne building.</summary>
	eWWT_ENTHRONE = global::eWAR_TYPE.WAR_TYPE_THRONE,
	/// <summary>An NPC castle.</summary>
	eWWT_NPC = global::eWAR_TYPE.WAR_TYPE_NPC,
}
