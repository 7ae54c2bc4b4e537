namespace PROTOCOL
{
	/// <summary>
	/// The answer to GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ: the result (0 taken), the day taken, and
	/// then the items it changed (GameItem records to the end of the body).
	/// </summary>
	public class GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK
	{
		public int i32Result;
		public int selectIndex;
	}
}
