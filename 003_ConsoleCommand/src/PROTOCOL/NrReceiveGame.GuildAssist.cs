/*
 * Reads guild assist records, in one or more parts, and gives them to NewGuildAssistManager.
 * ReadAssistInfos is shared by the own-list and other-list answers: each head gives the record
 * count, and i32DivideCount equal to zero is passed on as a flag with the part. A single-record
 * update changes the manager's entry and the open window's row directly.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The guild members' calls for resources, handed to NewGuildAssistManager; the assist window,
    /// when open, shows the other members' calls once their last part has come.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// Reads up to count records from the body after the head, stopping early when the body is
        /// used up or a record comes back null; a count of 0 or less gives an empty list.
        /// </summary>
        private static List<NEWGUILD_ASSIST_INFO> ReadAssistInfos(NkDeserializePacket kDeserializePacket, int count)
        {
            List<NEWGUILD_ASSIST_INFO> infos = new List<NEWGUILD_ASSIST_INFO>();
            for (int i = 0; i < count && kDeserializePacket.RemainSize > 0; i++)
            {
                NEWGUILD_ASSIST_INFO info = kDeserializePacket.GetPacket<NEWGUILD_ASSIST_INFO>();
                if (info == null)
                {
                    break;
                }
                infos.Add(info);
            }
            return infos;
        }

        public static void GS_NEWGUILD_ASSIST_INFO_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_ASSIST_INFO_LIST_NFY packet = kDeserializePacket.GetPacket<GS_NEWGUILD_ASSIST_INFO_LIST_NFY>();
            if (packet == null)
            {
                return;
            }
            List<NEWGUILD_ASSIST_INFO> infos = ReadAssistInfos(kDeserializePacket, packet.i32Count);
            // The own list also carries i32OtherAssistCount, which is handed on with the records.
            NrTSingleton<NewGuildAssistManager>.Instance.SetMyInfoList(infos, packet.i32DivideCount == 0, packet.i32OtherAssistCount);
        }

        public static void GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            List<NEWGUILD_ASSIST_INFO> infos = ReadAssistInfos(kDeserializePacket, packet.i32Count);
            NrTSingleton<NewGuildAssistManager>.Instance.SetOtherInfoList(infos, packet.i32DivideCount == 0);
            // A ui8IsEnd of zero means more parts follow, so the window is redrawn only from the
            // last part. It uses every record the manager now holds through GetOtherInfoList, not
            // only this part's.
            if (packet.ui8IsEnd == 0)
            {
                return;
            }
            DLG_Guild_Assist_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Guild_Assist_Info>(G_ID.DLG_GUILD_ASSIST_INFO);
            if (dlg != null)
            {
                // InitAssistNlb empties the rows before they are added again, one per record;
                // SetAssistNlb comes last, after all rows are in.
                dlg.InitAssistNlb();
                foreach (NEWGUILD_ASSIST_INFO info in NrTSingleton<NewGuildAssistManager>.Instance.GetOtherInfoList())
                {
                    dlg.AddAssistNlb(info);
                }
                dlg.SetAssistNlb();
            }
        }

        public static void GS_NEWGUILD_ASSIST_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_NEWGUILD_ASSIST_INFO_NFY packet = kDeserializePacket.GetPacket<GS_NEWGUILD_ASSIST_INFO_NFY>();
            if (packet == null)
            {
                return;
            }
            // The manager is updated before the window so both hold the same record.
            NrTSingleton<NewGuildAssistManager>.Instance.UpdateInfo(packet.info);
            DLG_Guild_Assist_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Guild_Assist_Info>(G_ID.DLG_GUILD_ASSIST_INFO);
            if (dlg != null)
            {
                dlg.UpdateAssistNlb(packet.info);
            }
        }
    }
}
