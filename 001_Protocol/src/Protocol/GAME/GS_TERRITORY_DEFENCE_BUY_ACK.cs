/*
 * Carries a result code, territory and building IDs, the added building's ID, unique, type, level,
 * cooldown and state, and a money amount.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_DEFENCE_BUY_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public long i64BuildingID;
        public long i64AddBuildingID;
        public long i64AddBuildingUnique;
        public byte ui8AddBuildingType;
        public byte ui8AddBuildingLevel;
        public long i64AddCoolTime;
        public byte ui8AddState;
        public long i64GetMoney;
    }
}
