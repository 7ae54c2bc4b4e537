/*
 * Carries a result, territory and plunder territory IDs, command type, object unique and count,
 * cell, character kind, position type, remaining time, a people count and a short action power.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_CONSCRIPTION_START_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public long i64Plunder_TerritoryID;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public int i32ObjectCnt;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64LeftTime;
        public int i32People;
        public short i16ActionPower;
    }
}
