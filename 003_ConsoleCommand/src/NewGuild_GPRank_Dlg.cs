/*
 * Lists guild members ranked by daily, weekly or static contribution, with one tab for each kind.
 * Each tab click and each OnShow go through Set_MemberType, which stores the kind and calls
 * Update_UI. Update_UI copies the manager's member list, sorts it with the matching comparer and
 * adds each member to the scroll view. The scroll view then calls SetNLB_GiveRankItem for each
 * row, which reads m_eMemberType again to pick the score, so the stored kind and the list's sort
 * order must stay in step. A row shows a medal for the top three and a number otherwise, plus a
 * portrait, a name or job name, and the score.
 */
using System;
using System.Collections.Generic;
using NEWGUILD;
using UnityEngine;

public class NewGuild_GPRank_Dlg : Form
{
	public enum E_LAYER_TYPE
	{
		E_LAYER_CONTRIBUTE_DAILY,
		E_LAYER_CONTRIBUTE_WEEKLY,
		E_LAYER_CONTRIBUTE_STATIC,
		E_LAYER_MAX
	}

	public enum E_LISTBOX_TYPE
	{
		DT_RankListBG,
		DT_Rank,
		DT_Rank1,
		La_Rank,
		DT_Portrait,
		La_UserName,
		LA_GuildScore,
		DT_GuildScore,
		LA_UserName_MG,
		DT_MG
	}

	private const int MAX_NLB_LINE = 3;

	private UITextButton m_BT_Close;

	private BindScrollView NLB_GiveRankList;

	private UITabBar m_TB_Tab;

	private UITextButton m_BT_Help;

	/// <summary>
	/// Starts as weekly, but OnShow switches it to daily every time the form is shown.
	/// </summary>
	private NewGuild_GPRank_Dlg.E_LAYER_TYPE m_eMemberType = NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_WEEKLY;

	/// <summary>
	/// Working copy of the manager's list; it is sorted in place, so the manager's own list keeps
	/// its order.
	/// </summary>
	private List<NewGuildMember> m_MemberList = new List<NewGuildMember>();

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_TB_Tab = base.GetControl<UITabBar>("TB_Tab");
		// Tab indices 0, 1 and 2 are daily, weekly and static, matching the callbacks bound in
		// Bind_Event.
		this.m_TB_Tab.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1543");
		this.m_TB_Tab.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1544");
		this.m_TB_Tab.GetTabInfo(2u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1545");
		this.m_BT_Help = base.GetControl<UITextButton>("Button_Help");
		this.m_BT_Help.Click = new Action<UITextButton>(this.OnClick_Help);
		this.NLB_GiveRankList = base.GetControl<BindScrollView>("NLB_GiveRankList");
		this.NLB_GiveRankList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// Row callback: receives the item being filled together with the member object that was
		// passed to AddItem.
		this.NLB_GiveRankList.OnChange += new Action<LoopBaseItem, object>(this.SetNLB_GiveRankItem);
		this.Bind_Event();
		this.m_TB_Tab.UpdateTabMenu();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Keeps the list at the form's current depth before the list is rebuilt.
		this.NLB_GiveRankList.depth = base.container.depth;
		// Every show rebuilds the daily ranking, whatever tab was used last time.
		this.Set_MemberType(NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_DAILY);
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	private void Bind_Event()
	{
		this.m_BT_Close.Click += new Action<UITextButton>(this.OnClick_Close);
		this.m_TB_Tab.GetTabInfo(0u).callback = new Action<uint>(this.OnClick_Tab_Ranking_Daily);
		this.m_TB_Tab.GetTabInfo(1u).callback = new Action<uint>(this.OnClick_Tab_Ranking_Weekly);
		this.m_TB_Tab.GetTabInfo(2u).callback = new Action<uint>(this.OnClick_Tab_Ranking_Static);
		// Selects tab 0 so the highlighted tab matches the daily list that OnShow builds.
		this.m_TB_Tab.selectIndex = 0u;
	}

	private void OnClick_Close(UITextButton obj)
	{
		base.Close();
	}

	private void OnClick_Help(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_AccGuildReward_DLG>(G_ID.NEWGUILD_ACCGUILDREWARD_DLG, string.Empty);
	}

	private void OnClick_Tab_Ranking_Weekly(uint _idx)
	{
		TsLog.LogError("OnClick_Tab_Member", new object[0]);
		this.Set_MemberType(NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_WEEKLY);
	}

	private void OnClick_Tab_Ranking_Daily(uint _idx)
	{
		TsLog.LogError("OnClick_Tab_Member_Detail", new object[0]);
		this.Set_MemberType(NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_DAILY);
	}

	private void OnClick_Tab_Ranking_Static(uint _idx)
	{
		TsLog.LogError("OnClick_Tab_Applicant", new object[0]);
		this.Set_MemberType(NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_STATIC);
	}

	public void Set_MemberType(NewGuild_GPRank_Dlg.E_LAYER_TYPE a_eType)
	{
		this.m_eMemberType = a_eType;
		this.Update_UI();
	}

	public void Update_UI()
	{
		// E_LAYER_MAX or any other value matches no case and leaves the list as it is.
		switch (this.m_eMemberType)
		{
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_DAILY:
			this.Update_UI_Ranking_Daily();
			break;
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_WEEKLY:
			this.Update_UI_Ranking_Weekly();
			break;
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_STATIC:
			this.Update_UI_Ranking_Static();
			break;
		}
	}

	private void SetNLB_GiveRankItem(LoopBaseItem _item, object _data)
	{
		// index is the row's zero-based place in the sorted list, so the rank is index + 1; e.g.
		// the third row gets rank 3 and the I_3rd medal.
		int index = _item.index;
		NewGuildMember newGuildMember = (NewGuildMember)_data;
		int point = 0;
		switch (this.m_eMemberType)
		{
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_DAILY:
			point = newGuildMember.GetDailyContribute();
			break;
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_WEEKLY:
			point = newGuildMember.GetWeeklyContribute();
			break;
		case NewGuild_GPRank_Dlg.E_LAYER_TYPE.E_LAYER_CONTRIBUTE_STATIC:
			point = newGuildMember.GetStaticContribute();
			break;
		}
		// All three kinds share SetInfo_Daily; only the point value passed in differs.
		this.SetInfo_Daily(ref _item, ref newGuildMember, index + 1, point);
	}

	private void Update_UI_Ranking_Daily()
	{
		this.NLB_GiveRankList.Clear();
		this.m_MemberList.Clear();
		List<NewGuildMember> memberList = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
		// With no members the method stops here, and the list stays empty after the Clear calls
		// above.
		if (memberList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < memberList.Count; i++)
		{
			this.m_MemberList.Add(memberList[i]);
		}
		// Sorting must finish before AddItem, since row order in the view sets each member's rank.
		this.m_MemberList.Sort(new Comparison<NewGuildMember>(this.Sort_Rank_Daily));
		for (int j = 0; j < this.m_MemberList.Count; j++)
		{
			this.NLB_GiveRankList.AddItem(this.m_MemberList[j]);
		}
		// Lays out the rows only after every item has been added.
		this.NLB_GiveRankList.Repostiion();
	}

	private void Update_UI_Ranking_Weekly()
	{
		this.NLB_GiveRankList.Clear();
		this.m_MemberList.Clear();
		List<NewGuildMember> memberList = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
		if (memberList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < memberList.Count; i++)
		{
			this.m_MemberList.Add(memberList[i]);
		}
		// Same flow as the daily list; only the comparer differs.
		this.m_MemberList.Sort(new Comparison<NewGuildMember>(this.Sort_Rank_Weekly));
		for (int j = 0; j < this.m_MemberList.Count; j++)
		{
			this.NLB_GiveRankList.AddItem(this.m_MemberList[j]);
		}
		this.NLB_GiveRankList.Repostiion();
	}

	private void Update_UI_Ranking_Static()
	{
		this.NLB_GiveRankList.Clear();
		this.m_MemberList.Clear();
		List<NewGuildMember> memberList = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
		if (memberList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < memberList.Count; i++)
		{
			this.m_MemberList.Add(memberList[i]);
		}
		// Same flow as the daily list; only the comparer differs.
		this.m_MemberList.Sort(new Comparison<NewGuildMember>(this.Sort_Rank_Static));
		for (int j = 0; j < this.m_MemberList.Count; j++)
		{
			this.NLB_GiveRankList.AddItem(this.m_MemberList[j]);
		}
		this.NLB_GiveRankList.Repostiion();
	}

	private void SetInfo_Daily(ref LoopBaseItem _item, ref NewGuildMember a_member_data, int a_nRank, int a_point)
	{
		this._SetInfo_RankInfo(ref _item, a_nRank);
		Texture2D faceTexture = this._GetFaceInfo(a_member_data);
		// When no portrait is found, the row's portrait texture is left unchanged.
		if (faceTexture != null)
		{
			_item.Get<UITexture>("DT_Portrait").mainTexture = faceTexture;
		}
		UILabel jobNameLabel = _item.Get<UILabel>("La_UserName_MG");
		UILabel nameLabel = _item.Get<UILabel>("La_UserName");
		UISprite jobGradeSprite = _item.Get<UISprite>("DT_MG");
		// N0 adds thousands separators, e.g. 1234567 becomes 1,234,567 under an English culture.
		string scoreText = string.Format("{0:N0}", a_point);
		short jobID = a_member_data.GetJobID();
		// Members with a job get the colored job-and-name text plus a grade sprite; the others get
		// only the plain name. The unused label is blanked so that only one name shows.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(jobID, a_member_data.GetPersonID()))
		{
			string jobNameText = string.Format("{0}", a_member_data.GetCharJobAndNameWithColor(false));
			jobNameLabel.text = jobNameText;
			nameLabel.text = string.Empty;
			jobGradeSprite.gameObject.SetActive(true);
			jobGradeSprite.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobID, a_member_data.GetPersonID());
		}
		else
		{
			string nameText = string.Format("{0}", a_member_data.GetCharName());
			jobNameLabel.text = string.Empty;
			nameLabel.text = nameText;
			jobGradeSprite.gameObject.SetActive(false);
		}
		_item.Get<UILabel>("LA_GuildScore").text = scoreText;
	}

	private void _SetInfo_RankInfo(ref LoopBaseItem _item, int a_nRank)
	{
		// Rank 0 or less leaves the rank widgets untouched; callers pass index + 1, so ranks start
		// at 1.
		if (a_nRank <= 0)
		{
			return;
		}
		UISprite rankBg = _item.Get<UISprite>("DT_Rank");
		UISprite medalSprite = _item.Get<UISprite>("DT_Rank1");
		UILabel rankLabel = _item.Get<UILabel>("La_Rank");
		rankBg.gameObject.SetActive(true);
		// Ranks 1 to 3 show a medal sprite and hide the number; rank 4 and above hide the medal
		// and print the number.
		switch (a_nRank)
		{
		case 1:
			medalSprite.gameObject.SetActive(true);
			rankLabel.gameObject.SetActive(false);
			medalSprite.spriteName = "I_1st";
			break;
		case 2:
			medalSprite.gameObject.SetActive(true);
			rankLabel.gameObject.SetActive(false);
			medalSprite.spriteName = "I_2nd";
			break;
		case 3:
			medalSprite.gameObject.SetActive(true);
			rankLabel.gameObject.SetActive(false);
			medalSprite.spriteName = "I_3rd";
			break;
		default:
			medalSprite.gameObject.SetActive(false);
			rankLabel.gameObject.SetActive(true);
			rankLabel.text = a_nRank.ToString();
			break;
		}
	}

	private Texture2D _GetFaceInfo(NewGuildMember a_member_data)
	{
		Texture2D result = null;
		int faceCharKind = a_member_data.GetFaceCharKind();
		// A positive face kind picks that character's portrait; zero or a negative value falls
		// back to a portrait chosen by the member's country.
		if (faceCharKind > 0)
		{
			result = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(faceCharKind, eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_INVEN);
		}
		else
		{
			result = Common_General.GetNationGeneralPortrait(a_member_data.GetCountry());
		}
		return result;
	}

	/// <summary>
	/// Higher daily contribution sorts first; on a tie the earlier join date sorts first, and equal
	/// dates compare as 0. E.g. 500 comes before 300, and two members at 300 are ordered by join
	/// date.
	/// </summary>
	private int Sort_Rank_Daily(NewGuildMember a, NewGuildMember b)
	{
		if (a.GetDailyContribute() > b.GetDailyContribute())
		{
			return -1;
		}
		if (a.GetDailyContribute() != b.GetDailyContribute())
		{
			return 1;
		}
		if (a.GetJoinDate() < b.GetJoinDate())
		{
			return -1;
		}
		return (a.GetJoinDate() > b.GetJoinDate()) ? 1 : 0;
	}

	/// <summary>
	/// Same ordering as the daily comparer, using weekly contribution.
	/// </summary>
	private int Sort_Rank_Weekly(NewGuildMember a, NewGuildMember b)
	{
		if (a.GetWeeklyContribute() > b.GetWeeklyContribute())
		{
			return -1;
		}
		if (a.GetWeeklyContribute() != b.GetWeeklyContribute())
		{
			return 1;
		}
		if (a.GetJoinDate() < b.GetJoinDate())
		{
			return -1;
		}
		return (a.GetJoinDate() > b.GetJoinDate()) ? 1 : 0;
	}

	/// <summary>
	/// Same ordering as the daily comparer, using static contribution.
	/// </summary>
	private int Sort_Rank_Static(NewGuildMember a, NewGuildMember b)
	{
		if (a.GetStaticContribute() > b.GetStaticContribute())
		{
			return -1;
		}
		if (a.GetStaticContribute() != b.GetStaticContribute())
		{
			return 1;
		}
		if (a.GetJoinDate() < b.GetJoinDate())
		{
			return -1;
		}
		return (a.GetJoinDate() > b.GetJoinDate()) ? 1 : 0;
	}

	/// <summary>
	/// Builds the level text by putting the level into the UserLv parameter of interface text 1673.
	/// The result starts empty and is filled by ReplaceParam.
	/// </summary>
	private string GetGuildMemberLevel(int a_nLevel)
	{
		string levelText = string.Empty;
		string levelFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1673");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref levelText, new object[]
		{
			levelFormat,
			"UserLv",
			a_nLevel.ToString()
		});
		return levelText;
	}
}
