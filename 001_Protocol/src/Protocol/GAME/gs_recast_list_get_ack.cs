/*
 * Carries a room type byte, a page size and an entry count.
 */
namespace PROTOCOL.GAME
{
    public class GS_RECAST_LIST_GET_ACK
    {
        public byte battle_roomtype;
        public int PageSize;
        public int count;
    }
}
