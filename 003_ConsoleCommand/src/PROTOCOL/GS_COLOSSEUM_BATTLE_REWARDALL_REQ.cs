/*
 * Request with no fields; the message type carries everything.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_BATTLE_REWARDALL_REQ
	{
	}
}
