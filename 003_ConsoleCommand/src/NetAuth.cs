/// <summary>
/// Values of the auth server's sign-in answers that the client names.
/// </summary>
public static class NetAuth
{
	/// <summary>
	/// CU_3P2_AUTHKEY_LOGIN_ACK.i32ConfirmCheck: OK is 0, so an answer that sets nothing reads
	/// as OK.
	/// </summary>
	public enum eCONFIRMCHECK
	{
		OK = 0,
	}
}
