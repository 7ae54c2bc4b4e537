/*
 * Request wrapping one Item_Verify, allocated with the request itself.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_DELETE_REQ
	{
		public Plugin_Item.Item_Verify m_cItemVerify = new Plugin_Item.Item_Verify();
	}
}
