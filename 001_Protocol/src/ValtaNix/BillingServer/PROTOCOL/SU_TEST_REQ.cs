namespace ValtaNix.BillingServer.PROTOCOL
{
	/// <summary>
	/// A test request to the billing server; a head with no body, answered by SU_TEST_ACK.
	/// </summary>
	public struct SU_TEST_REQ
	{
	}
}
