namespace ValtaNix.AuthServer.PROTOCOL
{
	/// <summary>
	/// Asks which boards (notice, event news) have something new; a head with no body, answered
	/// by SU_Board_PGList_ACK.
	/// </summary>
	public struct SU_Board_PGList_REQ
	{
	}
}
