/*
 * Feeds mailbox answers from the game server into MailBoxManager, which receives most answer heads
 * whole. The list answer reads MAILBOX_INFO records to the end of the body and also fills the
 * community window's receive list when that form exists. The count answer reads up to i32MailCount
 * MAILBOX_COUNT_INFO records. Delete-all and read-all both end in SetCategoryDone with the result:
 * the first names the category from the packet, and the second uses the one the manager is
 * listing. The send and limit answers both update the send limit.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;

namespace PROTOCOL
{
    /// <summary>
    /// The mailbox's answers from the game server, handed to MailBoxManager. A list or count
    /// answer carries its records after its head, as many as the body holds.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void GS_MAILBOX_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_MAILBOX_LIST_GET_ACK packet = kDeserializePacket.GetPacket<GS_MAILBOX_LIST_GET_ACK>();
            if (packet == null)
            {
                return;
            }
            List<MAILBOX_INFO> mails = new List<MAILBOX_INFO>();
            // No count is read from the head, so records are taken until RemainSize reaches zero
            // or one fails to read; an empty body gives an empty list that is still passed on.
            while (kDeserializePacket.RemainSize > 0)
            {
                MAILBOX_INFO info = kDeserializePacket.GetPacket<MAILBOX_INFO>();
                if (info == null)
                {
                    break;
                }
                mails.Add(info);
            }
            // The head goes in with the records, so the manager has both; the same list then
            // reaches the community window as an array.
            NrTSingleton<MailBoxManager>.Instance.SetMailBoxList(packet, mails);
            // The community window asks for its friend requests with the same request.
            CommunityUI_DLG community = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.COMMUNITY_DLG) as CommunityUI_DLG;
            if (community != null)
            {
                community.Set_ReceiveList(mails.ToArray());
            }
        }

        public static void GS_NEW_MAILBOX_COUNT_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_COUNT_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_COUNT_ACK>();
            if (packet == null)
            {
                return;
            }
            List<MAILBOX_COUNT_INFO> counts = new List<MAILBOX_COUNT_INFO>();
            // The loop ends at i32MailCount records, the end of the body or the first null record,
            // whichever comes first; e.g. i32MailCount 10 with 4 records in the body gives 4.
            for (int i = 0; i < packet.i32MailCount && kDeserializePacket.RemainSize > 0; i++)
            {
                MAILBOX_COUNT_INFO info = kDeserializePacket.GetPacket<MAILBOX_COUNT_INFO>();
                if (info == null)
                {
                    break;
                }
                counts.Add(info);
            }
            NrTSingleton<MailBoxManager>.Instance.SetMailCount(packet, counts);
        }

        public static void GS_NEW_MAILBOX_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_GET_ACK>();
            if (packet != null)
            {
                NrTSingleton<MailBoxManager>.Instance.SetMailInfo(packet);
            }
        }

        public static void GS_MAILBOX_APPENDING_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_MAILBOX_APPENDING_GET_ACK packet = kDeserializePacket.GetPacket<GS_MAILBOX_APPENDING_GET_ACK>();
            if (packet != null)
            {
                NrTSingleton<MailBoxManager>.Instance.SetAppendingGet(packet);
            }
        }

        public static void GS_NEW_MAILBOX_DELETE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_DELETE_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_DELETE_ACK>();
            if (packet != null)
            {
                NrTSingleton<MailBoxManager>.Instance.SetDeleteMail(packet);
            }
        }

        public static void GS_NEW_MAILBOX_DELETE_ALL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_DELETE_ALL_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_DELETE_ALL_ACK>();
            if (packet != null)
            {
                // The category arrives as a plain int and is cast to eMAIL_CATEGORY_TYPE; the
                // read-all answer carries none, so it uses Get_ListCategory instead.
                NrTSingleton<MailBoxManager>.Instance.SetCategoryDone(packet.i32Result, (Protocol.Plugin.Define.eMAIL_CATEGORY_TYPE)packet.i32MailCategoryType);
            }
        }

        public static void GS_NEW_MAILBOX_READ_ALL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_READ_ALL_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_READ_ALL_ACK>();
            if (packet != null)
            {
                NrTSingleton<MailBoxManager>.Instance.SetCategoryDone(packet.i32Result, NrTSingleton<MailBoxManager>.Instance.Get_ListCategory());
            }
        }

        public static void GS_NEW_MAILBOX_LIMIT_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_LIMIT_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_LIMIT_GET_ACK>();
            if (packet != null)
            {
                // The limit answer stores the send count and limit time just as the send answer
                // does.
                NrTSingleton<MailBoxManager>.Instance.SetSendLimit(packet.i32SendMailCount, packet.i64LimitTime);
            }
        }

        public static void GS_NEW_MAILBOX_SEND_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_NEW_MAILBOX_SEND_ACK packet = kDeserializePacket.GetPacket<GS_NEW_MAILBOX_SEND_ACK>();
            if (packet == null)
            {
                return;
            }
            // A failed send shows the notify text keyed by the result number as a negative system
            // message; the send count and limit time are stored either way.
            if (packet.i32result != 0)
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify(packet.i32result.ToString()), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            }
            NrTSingleton<MailBoxManager>.Instance.SetSendLimit(packet.i32SendMailCount, packet.i64LimitTime);
        }
    }
}
