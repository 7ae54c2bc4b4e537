/*
 * Request naming a stage by unique, index and difficulty, with a count and gold flag.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_SWEEP_REQ
	{
		public short difficulty;
		public short mopupCount;
		public short storyModeIndex;
		public int storyModeUnique;
		public bool useGold;
	}
}
