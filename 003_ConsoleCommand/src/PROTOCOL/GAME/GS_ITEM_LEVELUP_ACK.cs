namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to GS_ITEM_LEVELUP_REQ, and then the items it changed (GameItem records to the end
	/// of the body).
	/// </summary>
	public class GS_ITEM_LEVELUP_ACK
	{
		public int m_nResult;
	}
}
