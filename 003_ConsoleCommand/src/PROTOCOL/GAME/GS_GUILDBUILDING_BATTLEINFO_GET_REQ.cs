/*
 * Request carrying one target ID as a 64-bit integer.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_BATTLEINFO_GET_REQ
	{
		public long i64TargetID;
	}
}
