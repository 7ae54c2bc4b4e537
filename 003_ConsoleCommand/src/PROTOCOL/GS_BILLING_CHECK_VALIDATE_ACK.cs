namespace PROTOCOL
{
	/// <summary>
	/// The answer to GS_BILLING_CHECK_VALIDATE_REQ: whether the product (IDX) may be bought now
	/// (Result 0), before the billing server is asked for it.
	/// </summary>
	public class GS_BILLING_CHECK_VALIDATE_ACK
	{
		public int Result;
		public int IDX;
	}
}
