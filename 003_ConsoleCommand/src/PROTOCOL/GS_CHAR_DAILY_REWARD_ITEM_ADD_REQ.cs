/*
 * Request carrying only the selected index of a daily reward.
 */
namespace PROTOCOL
{
	public class GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ
	{
		public int selectIndex;
	}
}
