/*
 * Request naming a box by unique value, with a count and a selected index.
 */
namespace PROTOCOL
{
	public class GS_BOX_USE_REQ
	{
		public long boxUnique;
		public int count;
		public int selectIndex;
	}
}
