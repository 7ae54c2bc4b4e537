using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The medical corps' answers and notice: a cure bought (its end kept in UserData.Medi, which the
	/// corps' window and the territory's cell read), the cured soldiers back (they come with
	/// GS_SOLDIERS_NFY), the cure at work sent on entering.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_MEDI_BUY_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_MEDI_BUY_ACK packet = kDeserializePacket.GetPacket<GS_MEDI_BUY_ACK>();
			if (packet == null || packet.result != 0)
			{
				TsLog.LogWarning("GS_MEDI_BUY_ACK: result {0}", packet == null ? -1 : packet.result);
				return;
			}
			SetMedi(packet.completeTime, packet.totalTime, packet.i64StartBuildingID);
		}

		public static void GS_MEDI_COM_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_MEDI_COM_ACK packet = kDeserializePacket.GetPacket<GS_MEDI_COM_ACK>();
			if (packet == null || packet.result != 0)
			{
				return;
			}
			SetMedi(0L, 0L, 0L);
			DLG_Medicalcorps.DlgRefresh();
		}

		public static void GS_MEDI_DATA_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_MEDI_DATA_NFY packet = kDeserializePacket.GetPacket<GS_MEDI_DATA_NFY>();
			if (packet != null)
			{
				SetMedi(packet.completeTime, packet.totalTime, packet.i64StartBuildingID);
			}
		}

		/// <summary> The cure at work (0: none) and the cell of the building it started from. </summary>
		static void SetMedi(long completeTime, long totalTime, long buildingID)
		{
			UserMedi medi = NrTSingleton<UserData>.Instance.Medi;
			medi.SetCompleteTime(completeTime);
			medi.SetTotalTime(totalTime);
			medi.SetStartBuildingID(buildingID);
			medi.TargetCellPos = DLG_Medicalcorps.GetMediCellPos();
			RefreshTerritoryCell(medi.TargetCellPos);
		}
	}
}
