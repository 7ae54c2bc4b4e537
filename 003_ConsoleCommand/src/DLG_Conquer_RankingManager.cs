/*
 * Caches conquest ranking lists and the local player's rank per NPC guild ID, and feeds them to
 * the ranking dialog. GetRankList returns a cached list, or sends GS_NPCSCORE_REQ and returns null
 * on a miss or once the shared refresh time has passed. SetRankList stores a received list and
 * redraws the dialog if it is open.
 */
using System.Collections.Generic;
using Protocol;

public class DLG_Conquer_RankingManager : NrTSingleton<DLG_Conquer_RankingManager>
{
    Dictionary<int, List<DLG_Conquer_Ranking.RankData>> rankList			= new Dictionary<int, List<DLG_Conquer_Ranking.RankData>>();
	Dictionary<int, int>								myRanks				= new Dictionary<int, int>();

	/// <summary>
	/// One expiry value in ticks shared by every guild ID, reset by each SetRankList call.
	/// </summary>
	long refreshTime		= 0;

	private DLG_Conquer_RankingManager(){}
	public void Clear(){}
	public bool Initialize(){return true;}

	public void SetRankList(int npcGuildID, List<DLG_Conquer_Ranking.RankData> _rankList, int myRank, long remainRefreshTime)
	{
		if(rankList.ContainsKey(npcGuildID) == true)
			rankList[npcGuildID].Clear();

		rankList[npcGuildID]				= _rankList;
		myRanks[npcGuildID]					= myRank;
		refreshTime							= Plugin_Common.LossSecond_To_Ticks(remainRefreshTime);

		DLG_Conquer_Ranking pDlg			= NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.CONQUER_RANKING_DLG) as DLG_Conquer_Ranking;
		if (pDlg != null)
		{
			pDlg.SetRankList(rankList[npcGuildID]);
			pDlg.SetMyRank(myRank);
		}
	}

	public List<DLG_Conquer_Ranking.RankData> GetRankList(int npcGuildID)
	{
		if (rankList.ContainsKey(npcGuildID) == true)
		{
			// Once the refresh time has passed, the cached lists of every guild are dropped, not
			// just this one's, and a fresh request is sent.
			if (Plugin_Common.Is_End_Time(refreshTime) == true)
				rankList.Clear();
			else
				return rankList[npcGuildID];
		}

		PROTOCOL.GAME.GS_NPCSCORE_REQ sendPacket	= new PROTOCOL.GAME.GS_NPCSCORE_REQ();
		sendPacket.npcGuildID						= npcGuildID;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NPCSCORE_REQ, sendPacket);

		return null;
	}

	public int GetMyRank(int npcGuildID)
	{
		if (myRanks.ContainsKey(npcGuildID) == true)
			return myRanks[npcGuildID];

		return 0;
	}
}
