/*
 * Request type with no fields at all, sent by type alone.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_SUPPLY_USE_REQ
	{
	}
}
