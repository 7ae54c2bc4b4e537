namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to GS_ITEM_LEVELMODIFY_REQ, and then the item whose level its experience gives
	/// (GameItem records to the end of the body).
	/// </summary>
	public class GS_ITEM_LEVELMODIFY_ACK
	{
		public int m_nResult;
	}
}
