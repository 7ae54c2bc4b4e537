using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The world raid's answers and notices, handed to RaidSystem.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void CS2C_WORLD_RAID_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			CS2C_WORLD_RAID_INFO_ACK packet = kDeserializePacket.GetPacket<CS2C_WORLD_RAID_INFO_ACK>();
			RaidSystem.Instance.SetRaidInfo(packet);
		}

		public static void CS2C_WORLD_RAID_NFY(NkDeserializePacket kDeserializePacket)
		{
			CS2C_WORLD_RAID_NFY packet = kDeserializePacket.GetPacket<CS2C_WORLD_RAID_NFY>();
			if (packet != null)
			{
				RaidSystem.Instance.Notify(packet);
			}
		}

		/// <summary>
		/// A failed ranking only says so; the raid window keeps what it shows.
		/// </summary>
		public static void GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK packet = kDeserializePacket.GetPacket<GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.ResultCode == 0)
			{
				RaidSystem.Instance.SetRankingInfo(packet);
			}
			else
			{
				Main_UI_SystemMessage.ADDMessage("GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK::" + packet.ResultCode, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
			}
		}
	}
}
