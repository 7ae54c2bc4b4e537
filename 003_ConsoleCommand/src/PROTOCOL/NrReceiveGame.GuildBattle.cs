using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The ally battle gatherings the guild can join, handed to the guild battle window while it
    /// is open; a gathering set, the guild's count of them (GuildWarManager, for the badge), a
    /// gathering's troops for the military info window that asked, and the guild suggested to a
    /// player in no guild (NewGuildManager).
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

        /// <summary>
        /// A gathering set from the march window: the guild has one more; a refused one shows the
        /// code's message of its result.
        /// </summary>
        public static void GS_ALLYBATTLE_GATHER_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ALLYBATTLE_GATHER_SET_ACK packet = kDeserializePacket.GetPacket<GS_ALLYBATTLE_GATHER_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.result != 0)
            {
                NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)packet.result, 0, 0, 0);
                return;
            }
            NrTSingleton<GuildWarManager>.Instance.AllyBattle_GatherCountAdd(1);
        }

        public static void GS_ALLYBATTLE_GATHER_COUNT_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ALLYBATTLE_GATHER_COUNT_ACK packet = kDeserializePacket.GetPacket<GS_ALLYBATTLE_GATHER_COUNT_ACK>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<GuildWarManager>.Instance.SetAllyBattle_Gather_Count(packet.count);
        }

        /// <summary>
        /// A gathering's troops, a page at a time: the first page starts the military info window's
        /// list, the last shows it with its join row.
        /// </summary>
        public static void GS_ALLYBATTLE_GATHER_MEMBER_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ALLYBATTLE_GATHER_MEMBER_ACK packet = kDeserializePacket.GetPacket<GS_ALLYBATTLE_GATHER_MEMBER_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
            if (packet == null || dlg == null)
            {
                return;
            }
            if (packet.divideCnt == 0)
            {
                dlg.InitSupportNlb();
            }
            dlg.SetMaxSolNum(packet.maxSolNum);
            for (int i = 0; i < packet.cnt; i++)
            {
                dlg.AddSupportNlb(kDeserializePacket.GetPacket<BATTLE_INFO>());
            }
            if (packet.isEnd == 1)
            {
                dlg.SetSupportNlb();
            }
        }

        public static void GS_NEWGUILD_SUGGESTION_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_SUGGESTION_INFO_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_SUGGESTION_INFO_ACK>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<NewGuildManager>.Instance.SetSuggestionInfo(packet.SuggestionInfo);
        }
    }
}
