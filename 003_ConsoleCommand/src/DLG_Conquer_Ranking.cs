/*
 * Shows conquest point rankings for each NPC castle in two lists: castles, built from the NPC
 * guild table, and the ranked players for the selected castle. Picking a castle asks the
 * DLG_Conquer_RankingManager singleton for that castle's list. If the manager has it cached, the
 * list and the player's own rank are drawn at once. Otherwise the manager sends a request and
 * later pushes the result back through SetRankList and SetMyRank. RankData turns a network score
 * record into the fields each rank row needs.
 */
using UnityForms;
using Protocol;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using TsBundle;

public class DLG_Conquer_Ranking : EzForm
{
	/// <summary>
	/// Control names inside each castle list row template.
	/// </summary>
	private class NLB_CASTLES
	{
		public static readonly string LB_CastleName = "La_Castle_Name";
		public static readonly string BT_NpcCastle = "BT_Npc_Castle";
	}

	/// <summary>
	/// Control names inside each rank row template. LB_Rank/DT_Rank and
	/// LB_PlayerName/LB_PlayerNameMG are alternative pairs, and per row only one of each pair
	/// carries content.
	/// </summary>
	private class NLB_RANK
	{
		public static readonly string LB_Rank = "La_Rank";
		public static readonly string LB_PlayerName = "La_PlayerName";
		public static readonly string LB_GuildName = "La_GuildName";
		public static readonly string LB_ConquerPoint = "La_Conquer_Point";
		public static readonly string LB_PlayerNameMG = "La_PlayerName_MG";

		public static readonly string DT_MG = "DT_MG";
		public static readonly string DT_Rank = "DT_Rank1";
		public static readonly string DT_Portrait = "DT_Portrait";
	}

	public class RankData
	{
		public string nick				= string.Empty;
		public short jobID;

		public string guildName			= string.Empty;
		public string guildSubName		= string.Empty;
		public int rank;
		public int userPortrait;
		public int npcGuildID;
		public long charID;
		public long guildID;
		public long conquerPoint;

		public GUILD_FLAG_INFO flag_info = new GUILD_FLAG_INFO();

		/// <summary>
		/// Copies the record and converts the character and guild name buffers to strings. A null
		/// record leaves every field at its default, so rank stays 0 and the names stay empty.
		/// </summary>
		public RankData(PROTOCOL.RANK_USER_NPC_SCORE data, int _rank)
		{
			if (data == null)
				return;

			rank			= _rank;
			jobID			= data.jobID;
			userPortrait	= data.i32PortraitKind;
			npcGuildID		= data.i32NpcGuildID;
			charID			= data.i64CID;
			guildID			= data.i64GuildID;
			conquerPoint	= data.i64ConquerPoint;
			nick			= TKString.NEWString(data.szCharName);
			guildName		= TKString.NEWString(data.szGuildName);
			guildSubName	= TKString.NEWString(data.guildSubName);
			flag_info		= data.flag_info;
		}
	}

	Button					BT_Close;
	Label					LB_MyRank;
	NewListBox				NLB_NpcCastle;
	NewListBox				NLB_ConquerRank;

	/// <summary>
	/// Last list passed to SetRankList or fetched in OnClickConquerRank, which ReUseScroll reads by
	/// index. When it comes from the manager, it is the same list instance the manager caches.
	/// </summary>
	List<RankData>			rankList = null;

	public override void InitializeComponent()
	{
		EzForm mForm = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UI_RESOLUTION, ref mForm, "NpcCastle/DLG_Conquer_Ranking_mobile", (int)G_ID.CONQUER_RANKING_DLG);		
	}

	public override void SetComponent()
	{
		BT_Close			= GetControl("BT_Close") as Button;
		LB_MyRank			= GetControl("La_MyRank02") as Label;
		NLB_NpcCastle		= GetControl("NLB_Conquer_CastleName") as NewListBox;
		NLB_ConquerRank		= GetControl("NLB_Conquer_Point") as NewListBox;

		if (BT_Close != null)			SetCloseButton(BT_Close);

		// Picking a castle runs OnClickConquerRank, which fetches that castle's ranking.
		if (NLB_NpcCastle != null)		NLB_NpcCastle.AddValueChangedDelegate(OnClickConquerRank);
		if (NLB_ConquerRank != null)	
		{
			// With reuse on, the list box recycles rows while scrolling and calls ReUseScroll to
			// refill a row with the entry at that row's index.
			NLB_ConquerRank.SetReUseScrollDelegate(ReUseScroll);
			NLB_ConquerRank.ReUse = true;
		}

		SetNpcCastleList();
	}

	private void SetNpcCastleList()
	{
		if (NLB_NpcCastle == null)
			return;

		// NPC guild table entries are read with keys 1 to GetGuildNum, so GetData receives i + 1.
		// Entries that come back null produce no list item and are skipped.
		for (int i = 0; i < NrTSingleton<NrTableNpcGuildInfo>.Instance.GetGuildNum(); i++)
		{
			NrDataNpcGuildInfo guildInfo	= NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(i + 1);
			NewListItem listItem			= GetNpcCastleListItem(guildInfo);

			if (listItem == null)
				continue;

			NLB_NpcCastle.Add(listItem);
		}

		NLB_NpcCastle.RepositionItems();
		// Starts with the first castle selected.
		NLB_NpcCastle.SetSelectedItem(0);
	}

	NewListItem GetNpcCastleListItem(NrDataNpcGuildInfo guildInfo)
	{
		if (guildInfo == null)
			return null;

		NewListItem listItem	= new NewListItem(NLB_NpcCastle);

		// Fills the castle text template's Npc_Castle parameter with the guild's localized name,
		// looked up by its language type and index.
		string strText			= NrTSingleton<TableText>.Instance.GetTextByInterface("2888");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] { strText, "Npc_Castle", NrTSingleton<TableText>.Instance.GetText(guildInfo.langType, guildInfo.langIdx) });
		listItem.SetListItemData(NLB_CASTLES.LB_CastleName, strText);
		// OnClickConquerRank reads this guild ID back and casts it to int to choose which ranking
		// to fetch.
		listItem.Data			= guildInfo.guildID;

		return listItem;
	}

	private void ReUseScroll( IUIObject obj, int index )
	{
		// Indexes past the end of the list are ignored, so recycled rows with no matching entry
		// keep their old content.
		if (index >= rankList.Count)
			return;

		NLB_ConquerRank.UpdateContents( index, GetPlayerListItem(rankList[index]) );
	}

	public void SetMyRank(int myRank)
	{
		if (LB_MyRank != null)
		{
			string strText = string.Empty;
			// A rank of zero or less, which GetMyRank returns when nothing is cached, shows the
			// unranked text. Otherwise the rank fills the count parameter, e.g. 12 fills it with
			// 12.
			if (myRank <= 0)			strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
			else
			{
				strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1133");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] { strText, "count", myRank });
			}

			LB_MyRank.SetText(strText);
		}
	}

	public void SetRankList(List<RankData> _rankList)
	{
		if (NLB_ConquerRank == null || _rankList == null)
			return;

		// Existing rows are cleared before rebuilding, so a call for another castle replaces the
		// rows rather than appending to them.
		NLB_ConquerRank.Clear();
		rankList			= _rankList;

		for (int i = 0; i < rankList.Count; i++)
		{
			NewListItem listItem	= GetPlayerListItem(rankList[i]);

			if (listItem == null)
				continue;

			NLB_ConquerRank.Add(listItem);
		}

		NLB_ConquerRank.RepositionItems();
	}

	NewListItem GetPlayerListItem(RankData playerInfo)
	{
		if(playerInfo == null)
			return null;

		NewListItem listItem	= new NewListItem(NLB_ConquerRank);
		UnityEngine.Texture2D playerPortrait = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(playerInfo.userPortrait);

		listItem.SetListItemData(NLB_RANK.DT_Portrait, playerPortrait);

		string strGuildName			= GetGuildName(playerInfo.guildID, playerInfo.guildName, playerInfo.guildSubName);
		listItem.SetListItemData(NLB_RANK.LB_GuildName, strGuildName);
		
		// 직업, 개인 이름
		SetUserName(ref listItem, playerInfo.nick, playerInfo.jobID, playerInfo.charID);
		// 순위
		SetRankTexture(ref listItem, playerInfo.rank);

		listItem.SetListItemData(NLB_RANK.LB_ConquerPoint, playerInfo.conquerPoint.ToString());
		return listItem;
	}

	private void SetRankTexture(ref NewListItem item, int rank)
	{
		string rankTextureName	= string.Empty;

		// Only ranks 1 to 3 get an image name; for example, rank 2 looks up "I_2nd".
		if (rank == 1)			rankTextureName = "I_1st";
		else if (rank == 2)		rankTextureName = "I_2nd";
		else if (rank == 3)		rankTextureName = "I_3rd";

		UIBaseInfoLoder rankTexture = null;
		NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(rankTextureName, ref rankTexture);

		// When an image is found, the image column is switched on and the number label off. When
		// the lookup yields null, the number is shown as text instead, e.g. rank 7 shows "7".
		if (rankTexture != null)
		{
			item.SetListItemData(NLB_RANK.DT_Rank, true);
			item.SetListItemData(NLB_RANK.LB_Rank, false);
			item.SetListItemData(NLB_RANK.DT_Rank, rankTexture);
		}
		else
		{
			item.SetListItemData(NLB_RANK.DT_Rank, false);
			item.SetListItemData(NLB_RANK.LB_Rank, true);
			item.SetListItemData(NLB_RANK.LB_Rank, rank.ToString());
		}
	}

	private void SetUserName(ref NewListItem item, string nick, short jobID, long charID)
	{
		string strPlayerName	= nick;
		// Characters with an MG job get a colored job-and-name string in the MG label plus a grade
		// texture, and the plain name label is set to a single space. Other characters get the
		// reverse, with the grade image switched off.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(jobID, charID) == true)
		{
			strPlayerName = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(charID, strPlayerName, jobID, false);
			item.SetListItemData(NLB_RANK.LB_PlayerName, " ");
			item.SetListItemData(NLB_RANK.LB_PlayerNameMG, strPlayerName);

			// MG List Setting
			item.SetListItemData(NLB_RANK.DT_MG, true);
			item.SetListItemData(NLB_RANK.DT_MG, NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobID, charID));
		}
		else
		{
			item.SetListItemData(NLB_RANK.LB_PlayerName, strPlayerName);
			item.SetListItemData(NLB_RANK.LB_PlayerNameMG, " ");
			item.SetListItemData(NLB_RANK.DT_MG, false);
		}
	}

	private string GetGuildName(long guildID, string guildName, string guildSubName)
	{
		// A guild ID above zero with a non-empty name returns that name, prefixed by the sub name
		// in brackets when there is one. For example, sub "LN" and name "Lions" give "[LN] Lions".
		// Any other case uses the no-guild text.
		if (guildID > 0 && guildName != string.Empty)		
		{
			if (guildSubName != string.Empty)
				guildName = string.Format("[{0}] {1}", guildSubName, guildName);
		}
		else
			guildName		= NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		
		return guildName;
	}

	public override void Close()
	{
		base.Close();
	}

	public void OnClickConquerRank(IUIObject obj)
	{
		IUIListObject selectItem = NLB_NpcCastle.GetSelectItem();

		if (selectItem == null)
			return;

		int npcGuildID = 0;
		// The Data cast and the manager calls are wrapped so any exception is logged instead of
		// leaving the UI callback.
		try
		{
			npcGuildID		= (int)((IEZDragDrop)selectItem).Data;
			// A null result means the manager has just sent a request. The list and rank are drawn
			// later, when the manager's SetRankList runs, so nothing is redrawn here.
			rankList		= NrTSingleton<DLG_Conquer_RankingManager>.Instance.GetRankList(npcGuildID);

			if (rankList != null)
			{
				SetRankList(rankList);
				SetMyRank(NrTSingleton<DLG_Conquer_RankingManager>.Instance.GetMyRank(npcGuildID));
			}
		}
		catch (System.Exception e)
		{
			TsLog.LogError(e);
		}
	}
}
