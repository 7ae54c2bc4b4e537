/*
 * Holds cell position, building unique and level, soldier kind and count as ints, a working
 * general ID and a byte ui8NowGetSol.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_SOL_UPGRADE_START_REQ
    {
        public int i32Cellpos;
        public int i32Building_Unique;
        public int i32Building_Level;
        public int i32SolKind;
        public int i32Sol_Num;
        public long i64WorkGeneralID;
        public byte ui8NowGetSol;
    };
}
