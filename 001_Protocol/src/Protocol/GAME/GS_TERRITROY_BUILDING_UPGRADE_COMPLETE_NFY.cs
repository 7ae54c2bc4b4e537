/*
 * Holds a cell position and a work position index as two ints.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITROY_BUILDING_UPGRADE_COMPLETE_NFY
    {
        public int cellPos;
        public int workPosIndex;
    }
}
