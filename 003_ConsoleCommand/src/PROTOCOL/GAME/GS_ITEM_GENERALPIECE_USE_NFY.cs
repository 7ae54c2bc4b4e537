/*
 * Notice pairing a use count with a 64-bit unique value.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_GENERALPIECE_USE_NFY
	{
		public int m_ItemUseNum;
		public long m_ItemUseUnique;
	}
}
