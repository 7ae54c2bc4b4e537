/*
 * Turns the game server's bookmark packets into calls on the BookMarkManager singleton: a full
 * list replaces the kept bookmarks, and a set, modify or delete answer changes one of them. Each
 * handler reads its head with GetPacket on the shared NkDeserializePacket. It drops the packet
 * when the head is null or, for an answer, when result is nonzero. Every handler ends by calling
 * RefreshList so the shown list follows each change.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The world map bookmarks' answers from the game server, handed to BookMarkManager. The list
    /// carries its bookmarks after its head, as many as its count says.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void GS_BOOKMARK_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_BOOKMARK_LIST_NFY packet = kDeserializePacket.GetPacket<GS_BOOKMARK_LIST_NFY>();
            if (packet == null)
            {
                return;
            }
            List<USER_BOOKMARK> bookMarks = new List<USER_BOOKMARK>();
            // The loop stops at whichever comes first: count records read, the body running out,
            // or a record failing to read. For example, count 5 with only 3 records left yields a
            // list of 3, which is still handed on.
            for (int i = 0; i < packet.count && kDeserializePacket.RemainSize > 0; i++)
            {
                USER_BOOKMARK bookMark = kDeserializePacket.GetPacket<USER_BOOKMARK>();
                if (bookMark == null)
                {
                    break;
                }
                bookMarks.Add(bookMark);
            }
            // SetBookMarkList comes before RefreshList so the refresh sees the new list; with
            // count 0 an empty list is still passed.
            NrTSingleton<BookMarkManager>.Instance.SetBookMarkList(bookMarks);
            NrTSingleton<BookMarkManager>.Instance.RefreshList();
        }

        public static void GS_BOOKMARK_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BOOKMARK_SET_ACK packet = kDeserializePacket.GetPacket<GS_BOOKMARK_SET_ACK>();
            if (packet == null || packet.result != 0)
            {
                return;
            }
            // A successful set answer echoes the new bookmark's fields in its head, so the record
            // is built from them here rather than read from the body.
            USER_BOOKMARK bookMark = new USER_BOOKMARK();
            bookMark.bookMarkType = packet.bookMarkType;
            bookMark.posX = packet.posX;
            bookMark.posY = packet.posY;
            bookMark.unitType = packet.unitType;
            bookMark.resourceType = packet.resourceType;
            bookMark.bookMarkName = packet.bookMarkName;
            NrTSingleton<BookMarkManager>.Instance.AddBookMark(bookMark);
            NrTSingleton<BookMarkManager>.Instance.RefreshList();
        }

        public static void GS_BOOKMARK_MODIFY_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BOOKMARK_MODIFY_ACK packet = kDeserializePacket.GetPacket<GS_BOOKMARK_MODIFY_ACK>();
            if (packet == null || packet.result != 0)
            {
                return;
            }
            // The bookmark is found by its posX and posY; modify then passes the new type and
            // name, while delete needs only the position.
            NrTSingleton<BookMarkManager>.Instance.ModifyBookMark(packet.posX, packet.posY, packet.bookMarkType, packet.bookMarkName);
            NrTSingleton<BookMarkManager>.Instance.RefreshList();
        }

        public static void GS_BOOKMARK_DEL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BOOKMARK_DEL_ACK packet = kDeserializePacket.GetPacket<GS_BOOKMARK_DEL_ACK>();
            if (packet == null || packet.result != 0)
            {
                return;
            }
            NrTSingleton<BookMarkManager>.Instance.DelBookMark(packet.posX, packet.posY);
            NrTSingleton<BookMarkManager>.Instance.RefreshList();
        }
    }
}
