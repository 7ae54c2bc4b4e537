using Protocol.Plugin.Define;
using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The generals' and soldiers' answers and notices that the code gives no receive function:
	/// the player's soldiers (for its soldier list), a general's evolution skills and souls (which
	/// open the evolution skill list) and the souls exchanged for stones (for that list).
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// The player's soldiers, resent whole: Cnt SOLDIER_INFO records follow the head.
		/// </summary>
		public static void GS_SOLDIERS_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_SOLDIERS_NFY packet = kDeserializePacket.GetPacket<GS_SOLDIERS_NFY>();
			if (packet == null)
			{
				return;
			}
			NrSoldierList soldiers = NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().m_kSoldierList;
			soldiers.Clear();
			for (int i = 0; i < packet.Cnt; i++)
			{
				SOLDIER_INFO soldier = kDeserializePacket.GetPacket<SOLDIER_INFO>();
				if (soldier == null)
				{
					break;
				}
				soldiers.Set(soldier);
			}
		}

		/// <summary>
		/// A general's evolution skills (a level for each id its kind lists) and the souls it keeps:
		/// the evolution skill list opens with them.
		/// </summary>
		public static void GS_GENERAL_EVOLUTION_SKILL_INFO_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_EVOLUTION_SKILL_INFO_ACK packet = kDeserializePacket.GetPacket<GS_GENERAL_EVOLUTION_SKILL_INFO_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.ResultCode != 0 || NrTSingleton<NrCharacterManager>.Instance.GetGeneral(packet.GeneralId) == null)
			{
				Main_UI_SystemMessage.ADDMessage("GS_GENERAL_EVOLUTION_SKILL_INFO_ACK::" + packet.ResultCode, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			General_Evolution_Skill_Dlg dlg = UIMgr.Instance.Open<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Init(packet.GeneralId, packet.MoohonstoneCnt);
				dlg.InitEvolutionSkillList(packet.GeneralId, packet.EvolutionSKills);
			}
		}

		/// <summary>
		/// Souls exchanged for the kingdom's stones: the souls left go to the evolution skill list
		/// and the exchange page closes.
		/// </summary>
		public static void GS2C_GENERAL_MOOHON_EXCHANGE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS2C_GENERAL_MOOHON_EXCHANGE_ACK packet = kDeserializePacket.GetPacket<GS2C_GENERAL_MOOHON_EXCHANGE_ACK>();
			if (packet == null)
			{
				return;
			}
			if (packet.i32Result != 0)
			{
				Main_UI_SystemMessage.ADDMessage("GS2C_GENERAL_MOOHON_EXCHANGE_ACK::" + packet.i32Result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			General_Evolution_Skill_Dlg dlg = UIMgr.Instance.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.RenewalExchange(packet.i32ResultMoohonExp, Common_Item.GetItemNum(700072L));
			}
			UIMgr.Instance.Close(G_ID.SOUL_EXCHANGE_DLG, string.Empty);
		}
	}
}
