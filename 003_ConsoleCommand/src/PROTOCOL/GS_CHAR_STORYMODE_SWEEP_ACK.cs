namespace PROTOCOL
{
	/// <summary>
	/// A cleared mission swept a number of times at once (i32Result an eSTORYMODE_SWEEP_RESULT):
	/// the reward table indexes given and how many times each (an index of -1 gave nothing); the
	/// items they gave follow the head as Plugin_Item.GameItem records.
	/// </summary>
	public class GS_CHAR_STORYMODE_SWEEP_ACK
	{
		public int i32Result;
		public short[] rewardIndexes = new short[6];
		public int[] rewardCounts = new int[6];
		public int i32ItemCount;
	}
}
