/*
 * Holds room type and ally search bytes, page and page size, first and last broadcast IDs, a
 * next-request byte and a 21-slot search name.
 */
namespace PROTOCOL.GAME
{
    public class GS_RECAST_LIST_GET_REQ
    {
        public byte battle_roomtype;
        public byte search_ally;
        public int Page;
        public int PageSize;
        public long FirstBroadCastID;
        public long LastBroadCastID;
        public byte NextRequest;
        public char[] search_name = new char[20 + 1];
    }
}
