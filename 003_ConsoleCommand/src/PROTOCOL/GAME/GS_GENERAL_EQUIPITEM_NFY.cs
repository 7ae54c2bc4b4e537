/*
 * Notice pairing a general's ID with an int count, m_nCount.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_EQUIPITEM_NFY
	{
		public long m_lGeneralID;
		public int m_nCount;
	}
}
