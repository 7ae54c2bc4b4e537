/*
 * Request giving a building's ID, unique value and level together.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_UPGRADE_REQ
	{
		public int i32GBLevel;
		public int i32GBUnique;
		public long i64GBID;
	}
}
