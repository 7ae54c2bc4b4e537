/*
 * Carries a result, building ID, search type byte, a detail value and an obtained item unique.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_HORSE_SEARCH_ACK
    {
        public int i32Result;
        public long i64BuildingID;
        public byte uiSearchType;
        public long i64DetailValue;
        public long i64GetItemUnique;
    };
}
