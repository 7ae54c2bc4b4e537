namespace PROTOCOL
{
	/// <summary>
	/// A challenge group's completion reward taken (i32Result 0) or refused: the group and the
	/// completion rewards taken in it now; the items it gave follow the head as
	/// Plugin_Item.GameItem records.
	/// </summary>
	public class GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK
	{
		public int i32Result;
		public short group;
		public int i32RewardedCount;
		public int i32ItemCount;
	}
}
