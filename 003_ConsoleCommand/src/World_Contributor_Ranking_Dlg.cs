using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

/// <summary>
/// The contribution ranking of one raid hideout (GS2C_HIDEOUT_TOTAL_CONTRIBUTE_RANKING_GET_ACK):
/// the player's own rank and the contributors in the order the server sent them, each with rank,
/// portrait, name, guild and contribution. Filling it ends the loading spinner the request began.
/// </summary>
public class World_Contributor_Ranking_Dlg : EzForm
{
	/// <summary>
	/// Element indices inside one list row; they must match the row layout.
	/// </summary>
	private enum RankComponent
	{
		RankLabel = 1,
		FaceImage = 2,
		NameLabel = 3,
		GuildLabel = 4,
		ContributionLabel = 5,
	}

	private Label m_La_MyRank;
	private Label m_La_ListEmpty;
	private NewListBox m_NLB_Ranking;

	private long m_HideoutId;

	public long HideoutId
	{
		get { return m_HideoutId; }
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "World/dlg_World_Contributor_Ranking_mobile", (G_ID)WindowID, false);

		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		UnityForms.Button btClose = (UnityForms.Button)GetControl("BT_Close");
		btClose.Click = OnClickClose;

		m_La_MyRank = (Label)GetControl("La_MyRank");
		m_La_ListEmpty = (Label)GetControl("La_ListEmpty");
		m_La_ListEmpty.Visible = false;

		m_NLB_Ranking = (NewListBox)GetControl("NLB_Ranking");
	}

	private void OnClickClose(IUIObject obj)
	{
		Close();
	}

	/// <summary>
	/// Shows the first rankListCount entries of rankList. A rank of 0 or less means the player is
	/// not ranked (text 1479).
	/// </summary>
	public void SetGuildContributorData(long hideoutId, int myRank, int rankListCount, RANK_HIDEOUT_CONTRIBUTE[] rankList)
	{
		m_HideoutId = hideoutId;

		string strMyRank = string.Empty;
		if (myRank <= 0)
		{
			strMyRank = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
		}
		else
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMyRank, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("1956"), "count", myRank });
		}
		m_La_MyRank.Text = strMyRank;

		int count = 0;
		if (rankList != null)
			count = Mathf.Clamp(rankListCount, 0, rankList.Length);

		m_NLB_Ranking.Clear();
		for (int i = 0; i < count; ++i)
		{
			RANK_HIDEOUT_CONTRIBUTE rank = rankList[i];
			if (rank == null)
				continue;

			NewListItem item = new NewListItem(m_NLB_Ranking.ColumnNum, true);
			item.SetListItemData((int)RankComponent.RankLabel, (i + 1).ToString());
			Texture2D tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)rank.RankerFaceImageIndex, eCHAR_IMG_TYPE.PORTRAIT);
			if (tex != null)
			{
				item.SetListItemData((int)RankComponent.FaceImage, tex);
			}
			item.SetListItemData((int)RankComponent.NameLabel, TKString.NEWString(rank.NickName));
			item.SetListItemData((int)RankComponent.GuildLabel, TKString.NEWString(rank.GuildName));
			item.SetListItemData((int)RankComponent.ContributionLabel, Plugin_Common.Number_Format(rank.Contribution));
			m_NLB_Ranking.Add(item);
		}
		m_NLB_Ranking.RepositionItems();
		m_La_ListEmpty.Visible = (count == 0);

		Show();
		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}
}
