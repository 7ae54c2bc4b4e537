/*
 * Carries a result, a building ID, and conscription count and total count as longs.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_TROOP_ACK
    {
        public int i32Result;
        public long i64BuildingID;
        public long i64ConscriptionCnt;
        public long i64ConscriptionTotlaCnt;
    }
}
