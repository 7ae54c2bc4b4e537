/*
 * Level-up request: the item to raise, a fixed 15-slot m_UseItem array whose slots the constructor
 * fills so none is null, and the count m_UseItemNum.
 */
namespace PROTOCOL
{
	public class GS_ITEM_LEVELUP_REQ
	{
		public Plugin_Item.Item_Verify m_LevelUpItem = new Plugin_Item.Item_Verify();
		public Plugin_Item.Item_Verify[] m_UseItem = new Plugin_Item.Item_Verify[15];
		public int m_UseItemNum;

		public GS_ITEM_LEVELUP_REQ()
		{
			for (int i = 0; i < m_UseItem.Length; i++)
				m_UseItem[i] = new Plugin_Item.Item_Verify();
		}
	}
}
