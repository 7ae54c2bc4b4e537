/*
 * Another field-less request; the type is the entire message.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_REWARD_REQ
	{
	}
}
