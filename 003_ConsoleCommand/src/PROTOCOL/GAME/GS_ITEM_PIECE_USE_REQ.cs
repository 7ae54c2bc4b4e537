/*
 * Request pairing a use count with a 64-bit unique value.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_PIECE_USE_REQ
	{
		public int m_ItemUseNum;
		public long m_ItemUseUnique;
	}
}
