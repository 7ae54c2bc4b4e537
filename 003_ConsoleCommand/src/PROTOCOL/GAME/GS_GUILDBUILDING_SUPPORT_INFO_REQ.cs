/*
 * Request carrying one 64-bit target ID and no other data.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_SUPPORT_INFO_REQ
	{
		public long i64TargetID;
	}
}
