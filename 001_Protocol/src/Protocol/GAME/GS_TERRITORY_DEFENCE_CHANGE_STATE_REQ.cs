/*
 * Holds territory, building and added-building IDs plus current and changed state bytes.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_DEFENCE_CHANGE_STATE_REQ
    {
        public long i64TerritoryID;
        public long i64BuildingID;
        public long i64AddBuilding_Unique;
        public byte ui8State;
        public byte ui8State_Change;
    }
}
