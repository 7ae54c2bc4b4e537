/*
 * Request with no fields, identified by its type alone.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_WEEKLY_REWARD_SET_REQ
	{
	}
}
