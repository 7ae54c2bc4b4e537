/// <summary>
/// The flow of the world raid as the raid info carries it (CS2C_WORLD_RAID_INFO_ACK.i8State):
/// waiting for the next boss, the boss out, the raid over.
/// </summary>
public enum eRAID_STATE
{
	NONE = 0,
	BEGIN = 1,
	END = 2,
}
