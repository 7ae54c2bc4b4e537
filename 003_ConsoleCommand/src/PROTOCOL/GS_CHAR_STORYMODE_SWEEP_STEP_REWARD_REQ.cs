/*
 * Request naming a stage by unique, index and difficulty only.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_SWEEP_STEP_REWARD_REQ
	{
		public short difficulty;
		public short storyModeIndex;
		public int storyModeUnique;
	}
}
