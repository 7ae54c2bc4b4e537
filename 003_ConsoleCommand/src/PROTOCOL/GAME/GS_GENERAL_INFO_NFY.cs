/*
 * Notice pairing a general's ID with its pre-allocated T_General data.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_INFO_NFY
	{
		public NrGeneral.T_General m_cGeneral = new NrGeneral.T_General();
		public long m_lGeneralID;
	}
}
