/*
 * Same shape as the second growth request: one int IDX.
 */
namespace PROTOCOL
{
	public class GS_GROWTHEVENT_ITEM_ADD_REQ
	{
		public int IDX;
	}
}
