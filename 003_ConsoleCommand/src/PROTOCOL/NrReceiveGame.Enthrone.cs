using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using UnityForms;

namespace PROTOCOL
{
    /// <summary>
    /// The throne's answers from the game server: who reigns (DLG_Enthrone_Main), the throne buffs
    /// and who holds them (DLG_Enthrone_Buff), the throne rewards and who got them
    /// (DLG_Enthrone_Reward), and the gifts the throne holder gave through DLG_Select_SearchType or
    /// DLG_SelectTarget_Guild. A window that is not open is not loaded for them.
    /// </summary>
    internal partial class NrReceiveGame
    {
        private static void ShowEnthroneResult(string name, int result)
        {
            Main_UI_SystemMessage.ADDMessage(name + "::" + result, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
        }

        /// <summary>
        /// The reign of the throne building the main window asked for; takes down the spinner
        /// SendOccupationGet showed.
        /// </summary>
        public static void GS_ENTHRONE_OCCUPATION_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_OCCUPATION_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_OCCUPATION_GET_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet == null)
            {
                return;
            }
            DLG_Enthrone_Main dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Enthrone_Main>();
            if (dlg != null)
            {
                dlg.SetOccupation(packet);
            }
        }

        /// <summary>
        /// The emperor's seat was given: the main window asks again who reigns.
        /// </summary>
        public static void GS_ENTHRONE_KING_GIVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_KING_GIVE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_KING_GIVE_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0)
            {
                ShowEnthroneResult("GS_ENTHRONE_KING_GIVE_ACK", packet.result);
                return;
            }
            DLG_Enthrone_Main dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Enthrone_Main>();
            if (dlg != null && dlg.GetBuildingKind() == packet.buildingKind)
            {
                dlg.SendOccupationGet();
            }
        }

        /// <summary>
        /// The building's buffs, as many as the count says after the head, with the king who gives
        /// them.
        /// </summary>
        public static void GS_ENTHRONE_BUFF_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_BUFF_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_BUFF_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            DLG_Enthrone_Buff dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_BUFF_DLG) as DLG_Enthrone_Buff;
            if (dlg == null)
            {
                return;
            }
            dlg.InitEnthroneBuff(packet.kingCharID);
            for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
            {
                ENTHRONE_BUFF info = kDeserializePacket.GetPacket<ENTHRONE_BUFF>();
                if (info == null)
                {
                    break;
                }
                dlg.AddEnthroneBuff(info);
            }
            dlg.SetEnthroneBuff();
        }

        /// <summary>
        /// A buff was given: its new holder is kept and, when the buff window is open, its row
        /// redrawn.
        /// </summary>
        public static void GS_ENTHRONE_BUFF_GIVE_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_BUFF_GIVE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_BUFF_GIVE_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0)
            {
                ShowEnthroneResult("GS_ENTHRONE_BUFF_GIVE_ACK", packet.result);
                return;
            }
            DLG_Enthrone_Buff.SetTargetBuff(packet.buffIdx, packet.targetCharID, packet.targetName, packet.targetGuildID, packet.guildName, packet.targetPortrait, packet.changeCoolTime);
            DLG_Enthrone_Buff dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_BUFF_DLG) as DLG_Enthrone_Buff;
            if (dlg != null)
            {
                dlg.RefreshTargetBuffUI(packet.buffIdx);
            }
        }

        /// <summary>
        /// A buff was taken back: it is free again.
        /// </summary>
        public static void GS_ENTHRONE_BUFF_TAKE_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_BUFF_TAKE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_BUFF_TAKE_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0)
            {
                ShowEnthroneResult("GS_ENTHRONE_BUFF_TAKE_ACK", packet.result);
                return;
            }
            DLG_Enthrone_Buff.RemoveTargetBuff(packet.targetBuffIdx);
            DLG_Enthrone_Buff dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_BUFF_DLG) as DLG_Enthrone_Buff;
            if (dlg != null)
            {
                dlg.RefreshTargetBuffUI(packet.targetBuffIdx);
            }
        }

        /// <summary>
        /// The building's rewards, as many as the count says after the head, each in the slot its
        /// index maps to; takes down the spinner the reward window showed.
        /// </summary>
        public static void GS_ENTHRONE_REWARD_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_REWARD_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_REWARD_GET_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet == null)
            {
                return;
            }
            DLG_Enthrone_Reward dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_REWARD_DLG) as DLG_Enthrone_Reward;
            if (dlg == null)
            {
                return;
            }
            dlg.InitEnthroneReward(packet.kingCharID);
            for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
            {
                ENTHRONE_REWARD info = kDeserializePacket.GetPacket<ENTHRONE_REWARD>();
                if (info == null)
                {
                    break;
                }
                dlg.AddEnthroneReward(info, dlg.uiIdx(info.rewardIdx));
            }
            dlg.SetEnthroneReward();
        }

        /// <summary>
        /// Who has got the building's rewards, as many as the count says after the head.
        /// </summary>
        public static void GS_ENTHRONE_REWARD_TARGET_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_REWARD_TARGET_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_REWARD_TARGET_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            DLG_Enthrone_Reward dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_REWARD_DLG) as DLG_Enthrone_Reward;
            if (dlg == null)
            {
                return;
            }
            dlg.InitRewardTarget();
            for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
            {
                ENTHRONE_REWARD_TARGET info = kDeserializePacket.GetPacket<ENTHRONE_REWARD_TARGET>();
                if (info == null)
                {
                    break;
                }
                dlg.AddRewardTarget(info);
            }
        }

        /// <summary>
        /// A reward was given: one use of it is counted and its target kept, so the target is not
        /// offered it again.
        /// </summary>
        public static void GS_ENTHRONE_REWARD_GIVE_ITEM_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_ENTHRONE_REWARD_GIVE_ITEM_GET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_ENTHRONE_REWARD_GIVE_ITEM_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0)
            {
                ShowEnthroneResult("GS_ENTHRONE_REWARD_GIVE_ITEM_GET_ACK", packet.result);
                return;
            }
            DLG_Enthrone_Reward dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ENTHRONE_REWARD_DLG) as DLG_Enthrone_Reward;
            if (dlg == null)
            {
                return;
            }
            dlg.SubEnthroneRewardNum(packet.targetRewardIdx);
            ENTHRONE_REWARD_TARGET target = new ENTHRONE_REWARD_TARGET();
            target.charID = packet.targetCharID;
            target.rewardIdx = packet.targetRewardIdx;
            dlg.AddRewardTarget(target);
        }

        /// <summary>
        /// The flags set on the map, as many as the count after the head: the cell manager keeps
        /// them, and the flag window that asked shows them on its minimap.
        /// </summary>
        public static void GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK>();
            if (packet == null)
            {
                return;
            }
            for (int i = 0; i < packet.i32Count && kDeserializePacket.RemainSize > 0; i++)
            {
                WORLDMAP_UNIT_INFO info = kDeserializePacket.GetPacket<WORLDMAP_UNIT_INFO>();
                if (info == null)
                {
                    break;
                }
                NrTSingleton<WorldCellManager>.Instance.AddUnitList(info, false);
            }
            DLG_World_Flag_SetMenu dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.WORLD_FLAG_SET_MENU) as DLG_World_Flag_SetMenu;
            if (dlg != null)
            {
                dlg.ShowMinimap();
            }
        }

        /// <summary>
        /// The flag was set: the world map adds and draws it, with its effect.
        /// </summary>
        public static void GS_WORLD_ENTHRONE_FLAG_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_SET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.i32Result != 0)
            {
                ShowEnthroneResult("GS_WORLD_ENTHRONE_FLAG_SET_ACK", packet.i32Result);
                return;
            }
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.ChangeUnitInfo(packet.flag_info);
                dlg.SetEnthroneFlagDeployEffect(packet.flag_info.unit_id);
            }
        }

        /// <summary>
        /// The flag was demolished: the world map plays its effect and leaves it.
        /// </summary>
        public static void GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.i32Result != 0)
            {
                ShowEnthroneResult("GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK", packet.i32Result);
                return;
            }
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.SetEnthroneFlagDemolishEffect(packet.i64EnthroneFlagID);
                dlg.RemoveEnthroneFlag(packet.i64EnthroneFlagID);
            }
        }
    }
}
