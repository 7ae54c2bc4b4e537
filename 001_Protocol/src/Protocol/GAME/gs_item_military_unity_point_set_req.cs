/*
 * Holds a use count, a castle unique and an item verify object created per instance.
 */
namespace PROTOCOL.GAME
{
    public class GS_ITEM_MILITARY_UNITY_POINT_SET_REQ
    {
        public int use_num;
        public int castle_unique;
        public Plugin_Item.Item_Verify item = new Plugin_Item.Item_Verify();
    }
}
