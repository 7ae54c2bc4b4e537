/*
 * Holds the territory ID and building ID as two public longs.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_SUPPORT_MONEY_GET_REQ
    {
        public long i64TerritoryID;
        public long i64BuildingID;
    };
}
