/*
 * Holds a cell position and a building unique as two ints.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_WORK_CANCEL_REQ
    {
        public int i32Cellpos;
        public int i32Building_Unique;
    };
}
