/*
 * Carries a result, territory, two object uniques (i32ObjectUniquePre and i32ObjectUnique), cell,
 * character kind, position type and two exp values.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_EXTENSION_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUniquePre;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
    }
}
