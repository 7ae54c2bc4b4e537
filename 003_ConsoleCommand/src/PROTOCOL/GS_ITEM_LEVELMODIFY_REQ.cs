/*
 * Request wrapping one pre-allocated Item_Verify, m_LevelUpItem, and nothing else.
 */
namespace PROTOCOL
{
	public class GS_ITEM_LEVELMODIFY_REQ
	{
		public Plugin_Item.Item_Verify m_LevelUpItem = new Plugin_Item.Item_Verify();
	}
}
