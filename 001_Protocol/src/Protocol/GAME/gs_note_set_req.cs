/*
 * Holds a note type byte plus territory, item, count, general kind, level, support ID, castle, exp
 * and soldier fields.
 */
namespace PROTOCOL.GAME
{
    public class GS_NOTE_SET_REQ
    {
        public byte byNoteType;
        public long TerritoryID;
        public long ItemUnique;
        public int ItemNum;
        public int GeneralCharKind;
        public int Level;
        public long CharIDSupport;
        public int CastleUnique;
        public long Exp;
        public short SoldierKind;
        public int SoldierNum;
    }
}
