/*
 * Carries a result, a general ID, and before and after position bytes.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_G_POS_SET_ACK
    {
        public int i32Result;
        public long i64GeneralID;
        public byte ui8G_Befor_Pos;
        public byte ui8G_After_Pos;
    };
}
