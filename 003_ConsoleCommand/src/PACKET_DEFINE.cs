/// <summary>
/// Values the packets carry that the windows name.
/// </summary>
public class PACKET_DEFINE
{
	/// <summary>
	/// GS_WORLDMAP_FIND_NEAR_MON_REQ.ui8Group: the kind of monster asked for; NORMAL is the 0 a
	/// request that sets nothing carries.
	/// </summary>
	public enum eFIND_NEAR_MOB_GROUP
	{
		NORMAL = 0,
	}

	/// <summary>
	/// GS_WORLDMAP_FIND_NEAR_MON_REQ.ui8GuildAtt_Mob: whether the guild event monsters are asked
	/// for; NONE (0) asks for none of them.
	/// </summary>
	public enum eFIND_NEAR_MOB_GUILDATT
	{
		NONE = 0,
	}
}
