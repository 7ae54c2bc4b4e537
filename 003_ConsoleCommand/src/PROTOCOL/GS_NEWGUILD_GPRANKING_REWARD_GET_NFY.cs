/*
 * Notice with no fields; the type alone is the message.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_GPRANKING_REWARD_GET_NFY
	{
	}
}
