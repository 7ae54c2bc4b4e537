using Protocol.Plugin.Define;
using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The avatar's own data the game server sends on entering: its buildings (for
	/// Common_Building_Manager), the buildings it has entered once, and its items (for Common_Item).
	/// Each list is its head and then its records.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The territory's buildings, Cnt Building records after the head; they replace the ones
		/// kept, and the territory's update starts once they are loaded.
		/// </summary>
		public static void GS_TERRITORY_INFO_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_INFO_NFY packet = kDeserializePacket.GetPacket<GS_TERRITORY_INFO_NFY>();
			if (packet == null || packet.Result != 0)
			{
				return;
			}
			Common_Building_Manager.Clear();
			for (int i = 0; i < packet.Cnt; i++)
			{
				Building building = kDeserializePacket.GetPacket<Building>();
				if (building == null)
				{
					break;
				}
				Common_Building_Manager.Set_UserBuilding(i, building);
			}
			Common_Building_Manager.UpdateUserBuildingMaximumSoldierCount();
			Common_Building_Manager.IsBuildLoaded = true;
		}

		/// <summary>
		/// The buildings entered once already, Cnt BUILDING_FIRSTENTER records after the head.
		/// </summary>
		public static void GS_BUILDING_FIRSTENTER_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BUILDING_FIRSTENTER_NFY packet = kDeserializePacket.GetPacket<GS_BUILDING_FIRSTENTER_NFY>();
			if (packet == null)
			{
				return;
			}
			for (int i = 0; i < packet.Cnt; i++)
			{
				BUILDING_FIRSTENTER building = kDeserializePacket.GetPacket<BUILDING_FIRSTENTER>();
				if (building == null)
				{
					break;
				}
				Common_Building_Manager.Add_UserFirstBuilding(building);
			}
		}

		/// <summary>
		/// The server has kept that the building was entered once.
		/// </summary>
		public static void GS_TERRITORY_BUILDING_FIRSTENTER_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_BUILDING_FIRSTENTER_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_BUILDING_FIRSTENTER_ACK>();
			if (packet != null && packet.i32Result == 0)
			{
				Common_Building_Manager.Add_UserFirstBuilding(packet.buildingUnique);
			}
		}

		/// <summary>
		/// The avatar's items, resent whole: the items kept are dropped, then each GameItem record
		/// that follows the head, as many as the body holds, goes to its bag.
		/// </summary>
		public static void GS_ITEM_RELOAD_USER_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_RELOAD_USER_NFY packet = kDeserializePacket.GetPacket<GS_ITEM_RELOAD_USER_NFY>();
			if (packet == null || packet.result != 0)
			{
				return;
			}
			Common_Item.ClearItem();
			while (kDeserializePacket.RemainSize > 0)
			{
				Plugin_Item.GameItem item = kDeserializePacket.GetPacket<Plugin_Item.GameItem>();
				if (item == null)
				{
					break;
				}
				Common_Item.SetItem(item);
			}
		}
	}
}
