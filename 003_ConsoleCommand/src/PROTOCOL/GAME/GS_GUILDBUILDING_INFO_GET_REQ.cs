/*
 * Empty request; its type alone is the message.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_INFO_GET_REQ
	{
	}
}
