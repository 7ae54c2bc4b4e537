namespace PROTOCOL
{
	/// <summary>
	/// A goal's reward taken (i32Result 0) or refused: the goal, its progress as it now is, and the
	/// items the reward gave, which follow the head as Plugin_Item.GameItem records.
	/// </summary>
	public class GS_CHAR_CHALLENGE_REWARD_ACK
	{
		public int i32Result;
		public int unique;
		public short order;
		public Challenge_Info info = new Challenge_Info();
		public int i32ItemCount;
	}
}
