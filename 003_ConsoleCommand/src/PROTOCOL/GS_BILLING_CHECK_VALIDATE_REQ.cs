/*
 * Request carrying one int index, IDX, and no other data.
 */
namespace PROTOCOL
{
	public class GS_BILLING_CHECK_VALIDATE_REQ
	{
		public int IDX;
	}
}
