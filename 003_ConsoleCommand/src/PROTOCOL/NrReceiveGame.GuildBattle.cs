using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The ally battle gatherings the guild can join, handed to the guild battle window while it
    /// is open.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// The gatherings, as many as the count says after the head.
        /// </summary>
        public static void GS_ALLYBATTLE_GATHER_LIST_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ALLYBATTLE_GATHER_LIST_ACK packet = kDeserializePacket.GetPacket<GS_ALLYBATTLE_GATHER_LIST_ACK>();
            if (packet == null)
            {
                return;
            }
            List<ALLYBATTLE_GATHER_GS> allyBattles = new List<ALLYBATTLE_GATHER_GS>();
            for (int i = 0; i < packet.cnt && kDeserializePacket.RemainSize > 0; i++)
            {
                ALLYBATTLE_GATHER_GS allyBattle = kDeserializePacket.GetPacket<ALLYBATTLE_GATHER_GS>();
                if (allyBattle == null)
                {
                    break;
                }
                allyBattles.Add(allyBattle);
            }
            NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
            if (dlg != null)
            {
                dlg.SetAllyBattleList(allyBattles);
            }
        }

        public static void GS_ALLYBATTLE_GATHER_CHANGE_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_ALLYBATTLE_GATHER_CHANGE_NFY packet = kDeserializePacket.GetPacket<GS_ALLYBATTLE_GATHER_CHANGE_NFY>();
            if (packet == null)
            {
                return;
            }
            NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
            if (dlg != null)
            {
                dlg.ChangeAllyBattle(packet.gather_info);
            }
        }
    }
}
