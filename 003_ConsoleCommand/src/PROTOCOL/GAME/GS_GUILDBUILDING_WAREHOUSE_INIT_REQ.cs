/*
 * Request whose only field is the 64-bit ID i64GBID.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_WAREHOUSE_INIT_REQ
	{
		public long i64GBID;
	}
}
