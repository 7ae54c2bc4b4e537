/*
 * Request whose one field is the int index IDX.
 */
namespace PROTOCOL
{
	public class GS_GROWTHEVENT2_ITEM_ADD_REQ
	{
		public int IDX;
	}
}
