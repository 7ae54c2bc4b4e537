using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The world map's scouting: a scout set out (it joins the marches, as a march does, or the
	/// refusal's message shows), and its result come in (its report waits in the mailbox, whose
	/// count of new mails is asked again, as a war report's coming is handled).
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_WAR_SCOUT_START_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_WAR_SCOUT_START_ACK packet = kDeserializePacket.GetPacket<GS_WAR_SCOUT_START_ACK>();
			if (packet.result != 0)
			{
				NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)packet.result, 0, 0, 0);
				return;
			}
			NrTSingleton<WarManager>.Instance.Set(packet.battle_info);
		}

		public static void GS_SCOUT_RESULT_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_SCOUT_RESULT_NFY packet = kDeserializePacket.GetPacket<GS_SCOUT_RESULT_NFY>();
			TsLog.Log("[World] scout of {0}: {1}", TKString.NEWString(packet.target_user_name), packet.result);
			if (packet.result == 0)
				NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
		}
	}
}
