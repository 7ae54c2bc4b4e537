using System.Collections.Generic;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// Answers whose handling the asking side keeps: the world map's resource menu (the target
    /// tile's occupant, before an attack), the hero's evolution skill list (the reset), the second
    /// password's confirm window (the code sent), the trader (an offer bought), and the battle (the
    /// lord's AI order and the forced targets).
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// Takes down the spinner the resource menu showed when it asked.
        /// </summary>
        public static void GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet == null)
            {
                return;
            }
            World_ResourceMenu_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_ResourceMenu_Dlg>(G_ID.WORLD_RESOURCEMENU_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.ReceiveResourceInfo_Server(packet);
            }
        }

        /// <summary>
        /// The evolution skills were reset: every slot drops to level 0 and the souls left are shown.
        /// </summary>
        public static void GS_GENERAL_EVOLUTION_INIT_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_GENERAL_EVOLUTION_INIT_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_EVOLUTION_INIT_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.ResultCode != 0)
            {
                Main_UI_SystemMessage.ADDMessage("GS_GENERAL_EVOLUTION_INIT_ACK::" + packet.ResultCode, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
                return;
            }
            General_Evolution_Skill_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.RenewalReset(packet.EvolutionCount);
            }
        }

        /// <summary>
        /// The code for the second password was sent to the phone: the confirm window (loaded under
        /// any of its ids) starts its countdown.
        /// </summary>
        public static void WS_SECONDPASS_ACCREDIT_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.WORLD.WS_SECONDPASS_ACCREDIT_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.WORLD.WS_SECONDPASS_ACCREDIT_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.Result != 0)
            {
                Main_UI_SystemMessage.ADDMessage("WS_SECONDPASS_ACCREDIT_ACK::" + packet.Result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
                return;
            }
            G_ID[] ids = new G_ID[] { G_ID.CERTI_DLG, G_ID.DLG_SECONDPASS_CONFIRM, G_ID.DLG_SencondPass_Confirm };
            for (int i = 0; i < ids.Length; i++)
            {
                DLG_SencondPass_Confirm dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(ids[i]) as DLG_SencondPass_Confirm;
                if (dlg != null)
                {
                    dlg.StartTime();
                    return;
                }
            }
        }

        /// <summary>
        /// An offer of the trader was bought: the offers as they stand after it go to TradeManager,
        /// whose after-buy flag the trade window polls.
        /// </summary>
        public static void GS_CHAR_TRADE_ITEM_ADD_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0 || packet.data == null)
            {
                Main_UI_SystemMessage.ADDMessage("GS_CHAR_TRADE_ITEM_ADD_ACK::" + packet.result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
                return;
            }
            PROTOCOL.GS_CHAR_TRADE_SET_NFY data = packet.data;
            TradeManager.SetDataAfterBuy(data.listSettingTime, data.refreshCount, data.refreshCost, data.itemUnique, data.itemNum, data.needItem_Unique, data.needItem_Num, data.view_Cash, data.isSpecial, data.slotColor);
        }

        public static void GS_BATTLE_AICONTROLTYPE_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_BATTLE_AICONTROLTYPE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_BATTLE_AICONTROLTYPE_ACK>();
            if (packet == null || Battle.GetClient() == null)
            {
                return;
            }
            Battle.GetClient().ChangeAIControlType(packet);
        }

        /// <summary>
        /// The forced targets follow the head, as many as its count; a short body counts only
        /// those that came.
        /// </summary>
        public static void GS_BATTLE_FORCETARGET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_BATTLE_FORCETARGET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_BATTLE_FORCETARGET_ACK>();
            if (packet == null)
            {
                return;
            }
            List<FORCETARGET_INFO> infos = new List<FORCETARGET_INFO>();
            for (int i = 0; i < packet.i16Count && kDeserializePacket.RemainSize > 0; i++)
            {
                FORCETARGET_INFO info = kDeserializePacket.GetPacket<FORCETARGET_INFO>();
                if (info == null)
                {
                    break;
                }
                infos.Add(info);
            }
            if (packet.i16Count > infos.Count)
            {
                packet.i16Count = (short)infos.Count;
            }
            if (Battle.GetClient() != null)
            {
                Battle.GetClient().SetForceTarget(packet, infos.ToArray());
            }
        }
    }
}
