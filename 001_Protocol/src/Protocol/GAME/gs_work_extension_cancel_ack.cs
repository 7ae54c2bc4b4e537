/*
 * Carries a result, territory ID, object unique, build cell byte, character kind and general
 * position type.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_EXTENSION_CANCEL_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
    }
}
