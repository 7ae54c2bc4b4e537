/*
 * Request type with no fields of its own, sent by type.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_REWARDALL_REQ
	{
	}
}
