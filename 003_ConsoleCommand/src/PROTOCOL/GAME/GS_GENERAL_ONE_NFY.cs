/*
 * Notice holding a single DB_General record, allocated with the notice.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_ONE_NFY
	{
		public NrGeneral.DB_General m_cGeneral = new NrGeneral.DB_General();
	}
}
