/*
 * Notice that carries only the 64-bit ID of one general.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_DELETE_NFY
	{
		public long m_lGeneralID;
	}
}
