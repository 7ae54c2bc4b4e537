using System;
using System.Collections.Generic;

using UnityForms;

using PROTOCOL;
using PROTOCOL.GAME;

/// <summary>
/// The military unity window: the player's castle score goals with the score reached and each
/// castle's state (from MilitaryUnitySystem), the player's rank, and the unity ranking, whose rows
/// come in one by one (AddRankData) and are drawn once the last has come
/// (CompleteLoadRankingData).
/// </summary>
public class DLG_MilitaryUnity : EzForm
{
	private UnityForms.ListBox m_ListBox_Goal;
	private UnityForms.ListBox m_ListBox_Rank;
	private UnityForms.Label m_Label_MyRank;
	private UnityForms.Label m_Label_MyPoint;

	private List<MILITARYRANKINGINFO> m_RankList = new List<MILITARYRANKINGINFO>();
	private bool m_bRankLoading = false;

	public override void InitializeComponent()
	{
		UIBaseFileManager kFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm kForm = this;
		kFileManager.LoadFileAll(eUIOsType.UIOS_MOBILE, ref kForm, "DLG_MilitaryUnity_mobile", G_ID.MILITARY_UNITE, true);
		Draggable = false;
		SetScreenCenter();
	}

	public override void SetComponent()
	{
		m_ListBox_Goal = GetControl("ListBox_Goal") as UnityForms.ListBox;
		if (m_ListBox_Goal != null)
		{
			m_ListBox_Goal.ColumnNum = 3;
			m_ListBox_Goal.SetColumnRect(0, 0, 0, 155, 28, SpriteText.Anchor_Pos.Left, 15.0f);
			m_ListBox_Goal.SetColumnRect(1, 160, 0, 200, 28, SpriteText.Anchor_Pos.Left, 14.0f);
			m_ListBox_Goal.SetColumnRect(2, 365, 0, 120, 28, SpriteText.Anchor_Pos.Left, 14.0f);
			m_ListBox_Goal.UseColumnRect = true;
			m_ListBox_Goal.LineHeight = 28;
		}

		m_ListBox_Rank = GetControl("ListBox_Rank") as UnityForms.ListBox;
		if (m_ListBox_Rank != null)
		{
			m_ListBox_Rank.ColumnNum = 3;
			m_ListBox_Rank.SetColumnRect(0, 0, 0, 50, 28, SpriteText.Anchor_Pos.Left, 15.0f);
			m_ListBox_Rank.SetColumnRect(1, 55, 0, 200, 28, SpriteText.Anchor_Pos.Left, 14.0f);
			m_ListBox_Rank.SetColumnRect(2, 260, 0, 150, 28, SpriteText.Anchor_Pos.Left, 14.0f);
			m_ListBox_Rank.UseColumnRect = true;
			m_ListBox_Rank.LineHeight = 28;
		}

		m_Label_MyRank = GetControl("Label_MyRank") as UnityForms.Label;
		m_Label_MyPoint = GetControl("Label_MyPoint") as UnityForms.Label;

		DrawList();
	}

	/// <summary>
	/// Draws the goals again from MilitaryUnitySystem (after it has been updated and sorted), with
	/// the player's rank and total score.
	/// </summary>
	public void DrawList()
	{
		MilitaryUnitySystem system = NrTSingleton<MilitaryUnitySystem>.Instance;

		if (m_Label_MyRank != null)
			m_Label_MyRank.SetText((system.MY_RANK > 0) ? system.MY_RANK.ToString() : "-");
		if (m_Label_MyPoint != null)
			m_Label_MyPoint.SetText(ANNUALIZED.Convert(system.GetMyTotalPoint()));

		if (m_ListBox_Goal == null)
		{
			return;
		}

		m_ListBox_Goal.Clear();
		for (int i = 0; i < system.GetMyMilitaryUnityCount(); ++i)
		{
			MYMILITARYUNITY kMilitaryUnity = system.GetMyMilitaryUnityList(i);
			if (kMilitaryUnity == null)
				continue;

			DUNGEON cell = DUNGEON_Manager.Get_Instance().Get_Castle(kMilitaryUnity.m_i32CastleUnique);
			if (cell == null)
				continue;

			ListItem kItem = new ListItem();
			kItem.SetColumnStr(0, NrTSingleton<TableText>.Instance.GetText(cell.LANG_TYPE, cell.LANG_IDX), NrTSingleton<CTextParser>.Instance.GetTextColor("1202"));
			kItem.SetColumnStr(1, string.Format("{0}/{1}", ANNUALIZED.Convert(kMilitaryUnity.m_i64Point), ANNUALIZED.Convert(kMilitaryUnity.m_i64ConQuestPoint)));
			kItem.SetColumnStr(2, system.GetConquestStateString(kMilitaryUnity.m_i32CastleUnique));
			kItem.Key = kMilitaryUnity;
			m_ListBox_Goal.Add(kItem);
		}
		m_ListBox_Goal.RepositionItems();
	}

	/// <summary>
	/// One ranking row; the first row of a new answer starts the ranking over.
	/// </summary>
	public void AddRankData(MILITARYRANKINGINFO a_kRankInfo)
	{
		if (a_kRankInfo == null)
			return;

		if (!m_bRankLoading)
		{
			m_RankList.Clear();
			m_bRankLoading = true;
		}
		m_RankList.Add(a_kRankInfo);
	}

	/// <summary>
	/// The ranking answer is complete: draws its rows in the order they came (rank 1 first) and
	/// the player's rank.
	/// </summary>
	public void CompleteLoadRankingData()
	{
		if (!m_bRankLoading)
		{
			// An answer with no rows: the ranking is empty.
			m_RankList.Clear();
		}
		m_bRankLoading = false;

		if (m_Label_MyRank != null)
		{
			short myRank = NrTSingleton<MilitaryUnitySystem>.Instance.MY_RANK;
			m_Label_MyRank.SetText((myRank > 0) ? myRank.ToString() : "-");
		}

		if (m_ListBox_Rank == null)
			return;

		m_ListBox_Rank.Clear();
		for (int i = 0; i < m_RankList.Count; ++i)
		{
			ListItem kItem = new ListItem();
			kItem.SetColumnStr(0, (i + 1).ToString());
			kItem.SetColumnStr(1, TKString.NEWString(m_RankList[i].szCharName));
			kItem.SetColumnStr(2, ANNUALIZED.Convert(m_RankList[i].i64MilitaryUnityPoint));
			kItem.Key = m_RankList[i];
			m_ListBox_Rank.Add(kItem);
		}
		m_ListBox_Rank.RepositionItems();
	}
}
