/*
 * Keeps ExpeditionManager in step with the game server. The list packet supplies every expedition,
 * an add or a start changes one and redraws the main expedition window, and a completion answer
 * goes to the reward window. Answers with a nonzero result are dropped without any change.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The expeditions' answers from the game server, handed to ExpeditionManager; a completed
    /// expedition's result goes to the reward window.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// The player's expeditions, as many as the count says after the head.
        /// </summary>
        public static void GS_EXPEDITION_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_EXPEDITION_LIST_NFY packet = kDeserializePacket.GetPacket<GS_EXPEDITION_LIST_NFY>();
            if (packet == null)
            {
                return;
            }
            List<USER_EXPEDITION> infos = new List<USER_EXPEDITION>();
            // Reading stops after count records, at the end of the body, or at the first record
            // that fails; whatever was read replaces the list, e.g. count 4 with 2 records left
            // gives 2.
            for (int i = 0; i < packet.count && kDeserializePacket.RemainSize > 0; i++)
            {
                USER_EXPEDITION info = kDeserializePacket.GetPacket<USER_EXPEDITION>();
                if (info == null)
                {
                    break;
                }
                infos.Add(info);
            }
            NrTSingleton<ExpeditionManager>.Instance.SetExpeditionList(infos);
        }

        public static void GS_EXPEDITION_ADD_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_EXPEDITION_ADD_NFY packet = kDeserializePacket.GetPacket<GS_EXPEDITION_ADD_NFY>();
            if (packet == null)
            {
                return;
            }
            // The new expedition arrives whole in add_info, so nothing is read after the head.
            NrTSingleton<ExpeditionManager>.Instance.AddExpedition(packet.add_info);
            MonoBehaviour_Singleton<UIMgr>.Instance.Refresh(G_ID.EXPEDITION_MAIN_DLG);
        }

        public static void GS_EXPEDITION_START_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_EXPEDITION_START_ACK packet = kDeserializePacket.GetPacket<GS_EXPEDITION_START_ACK>();
            if (packet == null || packet.result != 0)
            {
                return;
            }
            // The start answer names the expedition by expedition_unqiue and sets its
            // complete_time and gid; the window refresh follows so it shows the changed state.
            NrTSingleton<ExpeditionManager>.Instance.StartExpedition(packet.expedition_unqiue, packet.complete_time, packet.gid);
            MonoBehaviour_Singleton<UIMgr>.Instance.Refresh(G_ID.EXPEDITION_MAIN_DLG);
        }

        public static void GS_EXPEDITION_COMPLETE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_EXPEDITION_COMPLETE_ACK packet = kDeserializePacket.GetPacket<GS_EXPEDITION_COMPLETE_ACK>();
            if (packet == null || packet.result != 0)
            {
                return;
            }
            // When the reward window is open it takes the whole packet for its effect and the
            // handler returns at once, so DeleateExpedition runs only when that window is not
            // open.
            ExpeditionReward_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<ExpeditionReward_Dlg>(G_ID.EXPEDITION_REWARD_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.SetRewardEffect(packet);
                return;
            }
            NrTSingleton<ExpeditionManager>.Instance.DeleateExpedition(packet.expedition_unique);
        }
    }
}
