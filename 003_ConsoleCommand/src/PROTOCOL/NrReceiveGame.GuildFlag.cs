/*
 * Keeps GuildFlagManager up to date from the game server's guild flag packets and redraws the open
 * flag windows. A flag set, whether on login, by this player's own request or told to the guild,
 * goes to SetGuildFlagInfo; bought parts go to SetGuildBuyFlag by guild id and IDX. The player's
 * own buy and set answers first close the flag message window. On a nonzero result they pass it to
 * NewGuildManager.NewGuildResult and change nothing. RedrawGuildFlagMain is the shared step that
 * redraws the main flag window after a part is bought.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The guild flags' answers from the game server, handed to GuildFlagManager: the flags set,
    /// the parts bought, and the flag windows brought up to date.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void GS_GUILD_LOGIN_FLAG_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_LOGIN_FLAG_NFY packet = kDeserializePacket.GetPacket<GS_GUILD_LOGIN_FLAG_NFY>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagInfo(packet.info);
        }

        /// <summary>
        /// The parts the guild bought, as many as the count says after the head.
        /// </summary>
        public static void GS_GUILD_LOGIN_FLAG_BUYINFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_LOGIN_FLAG_BUYINFO_NFY packet = kDeserializePacket.GetPacket<GS_GUILD_LOGIN_FLAG_BUYINFO_NFY>();
            if (packet == null)
            {
                return;
            }
            List<GUILD_FLAG_BUYINFO> buyInfos = new List<GUILD_FLAG_BUYINFO>();
            // Reading stops at count records, the end of the body, or the first null record; e.g.
            // count 3 with a null second record gives a list of one.
            for (int i = 0; i < packet.count && kDeserializePacket.RemainSize > 0; i++)
            {
                GUILD_FLAG_BUYINFO buyInfo = kDeserializePacket.GetPacket<GUILD_FLAG_BUYINFO>();
                if (buyInfo == null)
                {
                    break;
                }
                buyInfos.Add(buyInfo);
            }
            NrTSingleton<GuildFlagManager>.Instance.SetGuildBuyFlagList(buyInfos);
        }

        public static void GS_GUILD_FLAG_BUY_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_FLAG_BUY_ACK packet = kDeserializePacket.GetPacket<GS_GUILD_FLAG_BUY_ACK>();
            if (packet == null)
            {
                return;
            }
            // The message window is closed before the result check, so it closes on success and on
            // failure alike.
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_FLAG_MSG_DLG, string.Empty);
            if (packet.result != 0)
            {
                NrTSingleton<NewGuildManager>.Instance.NewGuildResult(packet.result);
                return;
            }
            NrTSingleton<GuildFlagManager>.Instance.SetGuildBuyFlag(packet.GuildID, packet.IDX);
            RedrawGuildFlagMain();
        }

        /// <summary>
        /// A part the guild bought (told to every member), with the guild's points after it.
        /// </summary>
        public static void GS_GUILD_FLAGBUY_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_FLAGBUY_NFY packet = kDeserializePacket.GetPacket<GS_GUILD_FLAGBUY_NFY>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<GuildFlagManager>.Instance.SetGuildBuyFlag(packet.guildID, packet.IDX);
            // The part is recorded for any guild, but the fund is set only when guildID is the
            // player's own guild, so another guild's purchase leaves it alone.
            if (packet.guildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
            {
                NrTSingleton<NewGuildManager>.Instance.SetGuildFund(packet.i64GuildFund_Update);
            }
            RedrawGuildFlagMain();
        }

        public static void GS_GUILD_FLAG_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_FLAG_SET_ACK packet = kDeserializePacket.GetPacket<GS_GUILD_FLAG_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_FLAG_MSG_DLG, string.Empty);
            if (packet.result != 0)
            {
                NrTSingleton<NewGuildManager>.Instance.NewGuildResult(packet.result);
                return;
            }
            NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagInfo(packet.info);
            // After a successful set the main flag window is closed, not redrawn as it is after a
            // buy.
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_FLAG_MAIN_DLG, string.Empty);
        }

        public static void GS_GUILD_FLAGCHANGE_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_GUILD_FLAGCHANGE_NFY packet = kDeserializePacket.GetPacket<GS_GUILD_FLAGCHANGE_NFY>();
            if (packet == null)
            {
                return;
            }
            // The change told to the guild uses the same SetGuildFlagInfo as the login packet and
            // the set answer.
            NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagInfo(packet.info);
        }

        /// <summary>
        /// Redraws the main flag window only when UIMgr returns one, so nothing happens while it is
        /// closed.
        /// </summary>
        private static void RedrawGuildFlagMain()
        {
            NewGuild_Flag_Main_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Flag_Main_DLG>(G_ID.NEWGUILD_FLAG_MAIN_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.ReDraw();
            }
        }
    }
}
