/*
 * Carries a result code and a building unique number as two public ints.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_BUILDING_FIRSTENTER_ACK
    {
        public int i32Result;
        public int buildingUnique;
    }
}
