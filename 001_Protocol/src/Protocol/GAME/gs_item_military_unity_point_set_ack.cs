/*
 * Carries a result, a castle unique, and gained and current point values.
 */
namespace PROTOCOL.GAME
{
    public class GS_ITEM_MILITARY_UNITY_POINT_SET_ACK
    {
        public int result;
        public int castle_unique;
        public int get_point;
        public int now_point;
    }
}
