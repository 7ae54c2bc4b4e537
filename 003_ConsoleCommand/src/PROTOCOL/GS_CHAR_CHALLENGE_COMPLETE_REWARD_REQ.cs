/*
 * Request carrying a single short, the challenge group.
 */
namespace PROTOCOL
{
	public class GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ
	{
		public short group;
	}
}
