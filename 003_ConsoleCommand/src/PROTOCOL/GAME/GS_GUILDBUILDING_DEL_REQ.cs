/*
 * Request carrying one 64-bit ID, i64GBID, and nothing else.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_DEL_REQ
	{
		public long i64GBID;
	}
}
