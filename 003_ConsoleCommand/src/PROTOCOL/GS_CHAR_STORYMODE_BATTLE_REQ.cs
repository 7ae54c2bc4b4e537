/*
 * Request naming a stage by unique, index and difficulty, with five general IDs.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_BATTLE_REQ
	{
		public short difficulty;
		public long[] gid = new long[5];
		public short index;
		public int unique;
	}
}
