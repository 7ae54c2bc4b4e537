/*
 * Carries result, territory, object, cell, character kind and position fields, two exp values, and
 * soldier kind with counts i32SoldierCnt and i32SoldierCntAdd.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_CONSCRIPTION_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
        public short i16SoldierKind;
        public int i32SoldierCnt;
        public int i32SoldierCntAdd;
    }
}
