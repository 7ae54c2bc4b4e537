namespace PROTOCOL
{
	/// <summary>
	/// A story battle's reward card taken (i32Result an eStoryModeResult): the reward index of the
	/// card; the items it gave follow the head as Plugin_Item.GameItem records.
	/// </summary>
	public class GS_CHAR_STORYMODE_REWARD_ACK
	{
		public int i32Result;
		public int i32RewardIndex;
		public int i32ItemCount;
	}
}
