namespace PROTOCOL
{
	/// <summary>
	/// All of a story battle's reward cards taken at once (i32Result an eStoryModeResult); the
	/// items they gave follow the head as Plugin_Item.GameItem records.
	/// </summary>
	public class GS_CHAR_STORYMODE_REWARDALL_ACK
	{
		public int i32Result;
		public int i32ItemCount;
	}
}
