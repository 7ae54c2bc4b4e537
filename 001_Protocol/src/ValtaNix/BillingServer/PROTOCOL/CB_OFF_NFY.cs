namespace ValtaNix.BillingServer.PROTOCOL
{
	/// <summary>
	/// Tells the billing server the client is leaving; a head with no body, and no reply comes.
	/// </summary>
	public struct CB_OFF_NFY
	{
	}
}
