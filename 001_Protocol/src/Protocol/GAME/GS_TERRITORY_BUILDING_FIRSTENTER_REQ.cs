/*
 * Holds a single public int building unique number, which is zero until set.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_BUILDING_FIRSTENTER_REQ
    {
        public int buildingUnique;
    }
}
