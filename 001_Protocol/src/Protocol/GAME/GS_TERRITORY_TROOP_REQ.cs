/*
 * Holds territory, building and building unique IDs plus a conscription count.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_TROOP_REQ
    {
        public long i64TerritoryID;
        public long i64BuildingID;
        public long i64Building_Unique;
        public long i64ConscriptionCnt;
    };
}
