namespace ValtaNix.AuthServer.PROTOCOL
{
	/// <summary>
	/// Ends the auth transaction; a head with no body, and no reply comes.
	/// </summary>
	public struct SU_Auth_End_NFY
	{
	}
}
