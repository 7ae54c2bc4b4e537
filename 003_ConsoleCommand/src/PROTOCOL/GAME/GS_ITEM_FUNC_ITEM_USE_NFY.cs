/*
 * Notice with a function ID, item kind and count, and a target ID and value.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_FUNC_ITEM_USE_NFY
	{
		public int funcID;
		public long itemKind;
		public int itemNum;
		public long targetID;
		public long targetValue;
	}
}
