/*
 * Answer with a result, the base general's ID and a DB_General.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_AWAKENING_ACK
	{
		public NrGeneral.DB_General awakeningGeneralInfo = new NrGeneral.DB_General();
		public long baseGeneralID;
		public int resuilt;
	}
}
