/*
 * Holds three longs: territory ID, building ID and the added building unique.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_DEFENCE_BUY_REQ
    {
        public long i64TerritoryID;
        public long i64BuildingID;
        public long i64AddBuilding_Unique;
    }
}
