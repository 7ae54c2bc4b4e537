namespace PROTOCOL
{
	/// <summary>
	/// The answer to GS_BILLING_SERVERNAME_REQ: the game server's key, which a purchase names to the
	/// billing server.
	/// </summary>
	public class GS_BILLING_SERVERNAME_ACK
	{
		public char[] ServerName = new char[64];
	}
}
