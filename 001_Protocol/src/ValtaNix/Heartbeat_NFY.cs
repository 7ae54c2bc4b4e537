namespace ValtaNix
{
	/// <summary>
	/// The keep-alive notice of the ValtaNix protocols: a head with no body.
	/// </summary>
	public struct Heartbeat_NFY
	{
	}
}
