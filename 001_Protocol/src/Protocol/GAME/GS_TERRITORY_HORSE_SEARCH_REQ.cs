/*
 * Holds territory, building and building unique IDs plus a one-byte search type.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_HORSE_SEARCH_REQ
    {

        public long i64TerritoryID;
        public long i64BuildingID;
        public long i64Building_Unique;
        public byte uiSearchType;

    }
}
