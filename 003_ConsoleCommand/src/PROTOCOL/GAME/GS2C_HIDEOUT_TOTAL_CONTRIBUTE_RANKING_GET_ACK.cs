/*
 * Hideout contribution ranking answer: a 150-slot RankList whose slots are all built by the
 * constructor, so none starts null, with RankListCount, MyRank and a result code beside it.
 */
namespace PROTOCOL.GAME
{
	public class GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK
	{
		public long HideoutId;
		public int MyRank;
		public Protocol.Plugin.Define.RANK_HIDEOUT_CONTRIBUTE[] RankList = new Protocol.Plugin.Define.RANK_HIDEOUT_CONTRIBUTE[150];
		public int RankListCount;
		public int ResultCode;

		public GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK()
		{
			for (int i = 0; i < RankList.Length; i++)
				RankList[i] = new Protocol.Plugin.Define.RANK_HIDEOUT_CONTRIBUTE();
		}
	}
}
