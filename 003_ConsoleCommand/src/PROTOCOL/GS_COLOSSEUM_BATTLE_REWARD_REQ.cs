/*
 * Request with no fields, told from the reward-all request by type only.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_BATTLE_REWARD_REQ
	{
	}
}
