namespace PROTOCOL
{
	/// <summary>
	/// The player's stories (UserStoryModeInfo): a StoryMode_User_Info record for each story
	/// played follows the head.
	/// </summary>
	public class GS_CHAR_STORYMODE_INFO_NFY
	{
		public int i32Count;
	}
}
