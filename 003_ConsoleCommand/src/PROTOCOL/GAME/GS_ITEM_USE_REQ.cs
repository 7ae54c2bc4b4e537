/*
 * Request with a pre-allocated Item_Verify, a use count, and target, general and dragonball
 * values.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_USE_REQ
	{
		public Plugin_Item.Item_Verify m_cItem = new Plugin_Item.Item_Verify();
		public long m_lDragonballIndex;
		public long m_lTarget;
		public long m_lTargetGeneralID;
		public int m_nUseItemNum;
	}
}
