/*
 * Carries a result, a territory ID, a building ID array and a state array of two slots each, and a
 * current action power.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_DEFENCE_CHANGE_STATE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public long[] i64BuildingID = new long[2];
        public byte[] ui8State_Cur = new byte[2];
        public long ActionPower_Cur;
    }
}
