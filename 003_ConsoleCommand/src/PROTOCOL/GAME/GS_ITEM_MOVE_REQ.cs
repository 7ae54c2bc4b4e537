/*
 * Request naming a source and a destination Item_Verify, both pre-allocated, plus a long value.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_MOVE_REQ
	{
		public Plugin_Item.Item_Verify m_cDesItem = new Plugin_Item.Item_Verify();
		public Plugin_Item.Item_Verify m_cSrcItem = new Plugin_Item.Item_Verify();
		public long m_lValue;
	}
}
