/*
 * Applies guild building answers from the game server to GuildBuildingManager. Each answer is
 * dropped when its head is null, and when i32Result is not eRESULT.SUCC only the result goes to
 * SetFailedResult. A full info answer rebuilds the manager from scratch, a build answer adds one
 * building and the new guild fund, and both end with Update_UI. A warehouse answer instead opens a
 * menu on the world map window.
 */
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The guild buildings' answers from the game server, handed to GuildBuildingManager: the
	/// guild's buildings and buffs, a building put up, and a warehouse's menu on the world map.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_GUILDBUILDING_INFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GUILDBUILDING_INFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_GUILDBUILDING_INFO_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			GuildBuildingManager manager = NrTSingleton<GuildBuildingManager>.Instance;
			if (packet.i32Result != (int)eRESULT.SUCC)
			{
				manager.SetFailedResult(packet.i32Result);
				return;
			}
			// Clear comes first so the buildings read next replace the old ones rather than add to
			// them; i32GuildBuildingNum records follow the head.
			manager.Clear();
			manager.SetBuffValue(packet.i64BuffValue);
			for (int i = 0; i < packet.i32GuildBuildingNum; i++)
			{
				manager.SetGuildBuilding(kDeserializePacket.GetPacket<GUILDBUILDING_INFO>());
			}
			manager.Update_UI();
		}

		public static void GS_GUILDBUILDING_BUILD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GUILDBUILDING_BUILD_ACK packet = kDeserializePacket.GetPacket<GS_GUILDBUILDING_BUILD_ACK>();
			if (packet == null)
			{
				return;
			}
			GuildBuildingManager manager = NrTSingleton<GuildBuildingManager>.Instance;
			if (packet.i32Result != (int)eRESULT.SUCC)
			{
				manager.SetFailedResult(packet.i32Result);
				return;
			}
			manager.SetGuildBuilding(packet.stGBInfo);
			NrTSingleton<NewGuildManager>.Instance.SetGuildFund(packet.i64GuildFund);
			manager.Update_UI();
		}

		public static void GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			// The loading spinner is hidden before the result check, so it goes away on failure
			// too.
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet.i32Result != (int)eRESULT.SUCC)
			{
				NrTSingleton<GuildBuildingManager>.Instance.SetFailedResult(packet.i32Result);
				return;
			}
			World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
			if (dlg != null)
			{
				dlg.ShowWareHouseMenu(packet.stUnitInfo, packet.stWareHouseInfo);
			}
		}
	}
}
