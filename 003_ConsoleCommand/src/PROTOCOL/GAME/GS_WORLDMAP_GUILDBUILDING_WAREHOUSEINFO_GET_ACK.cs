namespace PROTOCOL.GAME
{
	public class GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK
	{
		// an eRESULT: SUCC done, else why not
		public int i32Result;
		// the warehouse as the world map has it, and what the avatar keeps in it
		public Protocol.Plugin.Define.WORLDMAP_UNIT_INFO stUnitInfo = new Protocol.Plugin.Define.WORLDMAP_UNIT_INFO();
		public Protocol.Plugin.Define.GUILDBUILDING_WAREHOUSE_INFO stWareHouseInfo = new Protocol.Plugin.Define.GUILDBUILDING_WAREHOUSE_INFO();
	}
}
