/*
 * Field-less request; its type is all there is to it.
 */
namespace PROTOCOL
{
	public class GS_OPENEVENT_ITEM_ADD_REQ
	{
	}
}
