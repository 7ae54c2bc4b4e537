/*
 * Request type without fields, recognised by its type alone.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_DAILY_REWARD_SET_REQ
	{
	}
}
