namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to CG_ITEM_DELETE_REQ, and then the items it changed (GameItem records to the end of
	/// the body).
	/// </summary>
	public class GS_ITEM_DELETE_ACK
	{
		public int m_nResult;
	}
}
