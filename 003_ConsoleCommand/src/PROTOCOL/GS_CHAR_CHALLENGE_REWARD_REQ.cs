/*
 * Request pairing a challenge unique value with a short order.
 */
namespace PROTOCOL
{
	public class GS_CHAR_CHALLENGE_REWARD_REQ
	{
		public short order;
		public int unique;
	}
}
