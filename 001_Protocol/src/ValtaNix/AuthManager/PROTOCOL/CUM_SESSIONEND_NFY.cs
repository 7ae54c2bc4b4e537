namespace ValtaNix.AuthManager.PROTOCOL
{
	/// <summary>
	/// Ends the auth transaction; a head with no body, and no reply comes.
	/// </summary>
	public struct CUM_SESSIONEND_NFY
	{
	}
}
