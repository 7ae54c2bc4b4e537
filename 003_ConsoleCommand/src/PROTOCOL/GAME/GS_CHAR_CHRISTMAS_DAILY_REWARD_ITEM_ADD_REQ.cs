/*
 * Request carrying only the index of the chosen daily reward.
 */
namespace PROTOCOL.GAME
{
	public class GS_CHAR_CHRISTMAS_DAILY_REWARD_ITEM_ADD_REQ
	{
		public int selectIndex;
	}
}
