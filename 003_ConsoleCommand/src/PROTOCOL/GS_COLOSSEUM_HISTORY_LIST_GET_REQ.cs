/*
 * Request without fields; its type alone asks for the list.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_HISTORY_LIST_GET_REQ
	{
	}
}
