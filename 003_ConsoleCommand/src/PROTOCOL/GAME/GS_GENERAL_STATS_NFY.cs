/*
 * Notice pairing a general's ID with a pre-allocated T_General_Stats.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_STATS_NFY
	{
		public NrGeneral.T_General_Stats m_cStats = new NrGeneral.T_General_Stats();
		public long m_lGeneralID;
	}
}
