/*
 * Request giving a story mode unique, a difficulty and a reward unique.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_ALLCLEAR_REQ
	{
		public short difficulty;
		public int rewardUnique;
		public int storyModeUnique;
	}
}
