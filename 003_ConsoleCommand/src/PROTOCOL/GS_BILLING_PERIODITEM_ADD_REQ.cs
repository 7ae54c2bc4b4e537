/*
 * Request whose only field is an int index, IDX.
 */
namespace PROTOCOL
{
	public class GS_BILLING_PERIODITEM_ADD_REQ
	{
		public int IDX;
	}
}
