namespace PROTOCOL
{
    /// <summary>
    /// The chat and guild list answers whose handling the chat manager and the guild windows
    /// keep: a chat line to NrChatManager, the guild chat's last lines (read there, after the
    /// head), a page of the guild list to the guild list window, and a guild's details to the
    /// guild info window, opened on its other-guild page.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void GS_CHAT_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_CHAT_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHAT_ACK>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<NrChatManager>.Instance.OnRecv_GS_CHAT_ACK(packet);
        }

        /// <summary>
        /// The manager keeps the lines without drawing them; an open chat window is filled again.
        /// </summary>
        public static void GS_NEWGUILD_CHAT_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            NrTSingleton<NrChatManager>.Instance.OnRecv_GS_NEWGUILD_CHAT_GET_ACK(kDeserializePacket);
            MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG);
            if (dlg != null)
            {
                dlg.Refresh();
            }
        }

        /// <summary>
        /// The guild records follow the head; the window reads them, so it is handed the packet.
        /// </summary>
        public static void GS_NEWGUILD_LIST_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GS_NEWGUILD_LIST_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GS_NEWGUILD_LIST_ACK>();
            // The list button's lock (BTN_LOCK.GS_NEWGUILD_LIST_REQ) holds until the answer.
            NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
            if (packet == null)
            {
                return;
            }
            NewGuild_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Main_Dlg>();
            if (dlg != null)
            {
                dlg.OnRecv_GS_NEWGUILD_LIST_ACK(packet, kDeserializePacket);
            }
        }

        /// <summary>
        /// Asked from the ranking windows, which showed the spinner; it is taken down here.
        /// </summary>
        public static void GS_NEWGUILD_DETAILINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GS_NEWGUILD_DETAILINFO_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GS_NEWGUILD_DETAILINFO_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet == null)
            {
                return;
            }
            NewGuild_GuildInfo_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG);
            if (dlg != null)
            {
                dlg.Set_LayerType(NewGuild_GuildInfo_Dlg.E_LAYER_TYPE.E_LAYER_OTHERGUILDINFO);
                dlg.OnRecv_GS_NEWGUILD_DETAILINFO_ACK(packet);
            }
        }
    }
}
