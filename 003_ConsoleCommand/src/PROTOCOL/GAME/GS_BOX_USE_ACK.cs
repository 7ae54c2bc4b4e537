namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to GS_BOX_USE_REQ: the box and how many were opened, and then the items it changed
	/// (GameItem records to the end of the body).
	/// </summary>
	public class GS_BOX_USE_ACK
	{
		public int m_nResult;
		public long boxUnique;
		public int count;
	}
}
