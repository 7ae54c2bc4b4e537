/*
 * Empty request; its type is the whole message.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_PIECE_USE_ALL_REQ
	{
	}
}
