/*
 * Carries a result code, a building ID and an obtained money amount.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_SUPPORT_MONEY_GET_ACK
    {
        public int i32Result;
        public long i64BuildingID;
        public long i64GetMoney;
    };
}
