/*
 * Request with no fields; sending it is the whole message.
 */
namespace PROTOCOL.GAME
{
	public class GS_CHAR_STORYMODE_SWEEP_A_REWARD_REQ
	{
	}
}
