using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The forge's answer to a reinforcement: the item records after its head go to Common_Item,
	/// the reinforcing window shows the item as it is now, and the levels before and after are
	/// told in the words the rank-up result uses (2836 raised or lowered, 2837 kept); a refusal in
	/// the notice the merge window's reinforcing gives when it cannot be paid (2448).
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_ITEM_REINFORCE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_ITEM_REINFORCE_ACK packet = kDeserializePacket.GetPacket<GS_ITEM_REINFORCE_ACK>();
			if (packet == null)
			{
				return;
			}
			SetChangedItems(kDeserializePacket);
			if (packet.m_nResult == 0)
			{
				Forge_Reinforce_Dlg forge = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Forge_Reinforce_Dlg>(G_ID.FORGE_REINFORCE_DLG);
				if (forge != null)
				{
					forge.SetTargetItem(Common_Item.GetItem(packet.m_NewItem.m_byPosType, packet.m_NewItem.m_lID));
				}
				string text = string.Empty;
				if (packet.m_CurReinforce == packet.m_ExReinforece)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text, NrTSingleton<TableText>.Instance.GetTextByInterface("2837"), "NowRank", packet.m_CurReinforce);
				}
				else
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text, NrTSingleton<TableText>.Instance.GetTextByInterface("2836"), "CurrRank", packet.m_ExReinforece, "NowRank", packet.m_CurReinforce);
				}
				Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			}
			else
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			}
			InvenRefreshLock.Unlock();
		}
	}
}
