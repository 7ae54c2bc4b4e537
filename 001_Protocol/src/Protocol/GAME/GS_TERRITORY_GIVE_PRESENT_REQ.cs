/*
 * Holds a building ID and an item verify object created with each instance.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_GIVE_PRESENT_REQ
    {
        public long i64BuildingID;
        public Plugin_Item.Item_Verify m_cHorseItem = new Plugin_Item.Item_Verify();
    }
}
