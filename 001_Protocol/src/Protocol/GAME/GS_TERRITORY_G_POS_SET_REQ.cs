/*
 * Holds a general ID and its before and after position bytes.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_G_POS_SET_REQ
    {
        public long i64GeneralID;
        public byte ui8G_Befor_Pos;
        public byte ui8G_After_Pos;
    };
}
