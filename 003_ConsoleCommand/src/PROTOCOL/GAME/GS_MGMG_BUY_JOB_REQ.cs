/*
 * Request giving a job ID and the seller kind as a short.
 */
namespace PROTOCOL.GAME
{
	public class GS_MGMG_BUY_JOB_REQ
	{
		public int jobID;
		public short sellerKind;
	}
}
