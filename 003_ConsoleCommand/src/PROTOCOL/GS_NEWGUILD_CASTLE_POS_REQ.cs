/*
 * Request with no fields; the message type is the whole request.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_CASTLE_POS_REQ
	{
	}
}
