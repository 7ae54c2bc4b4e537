/*
 * Same shape as the resource request: a building ID plus a CELL_POS.
 */
namespace PROTOCOL.GAME
{
	public class GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ
	{
		public long i64GBID;
		public CELL_POS stPos = new CELL_POS();
	}
}
