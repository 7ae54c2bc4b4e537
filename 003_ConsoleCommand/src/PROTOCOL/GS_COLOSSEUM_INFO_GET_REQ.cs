/*
 * Request with no fields; the message type is all it sends.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_INFO_GET_REQ
	{
	}
}
