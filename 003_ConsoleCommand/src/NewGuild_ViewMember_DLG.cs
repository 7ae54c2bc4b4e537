/*
 * Shows guild members in a scrolling view, sorted by rank and then by military points. Members are
 * added one at a time through AddMember, and MemberUI_Setting sorts the stored list and hands each
 * entry to the scroll view. The view calls SetMemberInfo for each drawn row, which fills in the
 * portrait, the name or job title, the rank, the castle level and the points.
 */
using Protocol;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewGuild_ViewMember_DLG : Form
{
	private UITextButton m_BT_Close;

	private BindScrollView m_NLB_MemberList;

	/// <summary>
	/// Control names of a member row; SetMemberInfo looks these controls up by the same literal
	/// strings, so a renamed control must be changed in both places.
	/// </summary>
	private string DT_MG = "DT_MG";

	private string DT_Portrait = "DT_Portrait";

	private string La_GuildJob = "La_GuildJob";

	private string La_PlayerName = "La_PlayerName";

	private string La_PlayerName_MG = "La_PlayerName_MG";

	private string La_CastleLv = "La_CastleLv";

	private string La_Player_Power = "La_Player_Power";

	private List<NEWGUILD_VIEWMEMBER_INFO> m_ViewMemberList = new List<NEWGUILD_VIEWMEMBER_INFO>();

	public NewGuild_ViewMember_DLG()
	{
	}

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_Close.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.m_NLB_MemberList = base.GetControl<BindScrollView>("NLB_MemberList2");
		this.m_NLB_MemberList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// SetMemberInfo, not SetScrollItem, is the callback that fills each row.
		this.m_NLB_MemberList.OnChange += new Action<LoopBaseItem, object>(this.SetMemberInfo);
	}

	public override void OnInitData()
	{
	}

	/// <summary>
	/// The list is sorted and listed anew on every show; members stay in m_ViewMemberList, and the
	/// list view is cleared first, so showing twice lists each member once.
	/// </summary>
	public override void OnShow()
	{
		this.m_NLB_MemberList.depth = base.container.depth;
		this.MemberUI_Setting();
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

	private void SetScrollItem(LoopBaseItem _item, object _data)
	{
	}

	/// <summary>
	/// Appends without a duplicate check, so the same info added twice is listed twice; the new
	/// member is only drawn on the next MemberUI_Setting.
	/// </summary>
	public void AddMember(NEWGUILD_VIEWMEMBER_INFO _ViewMemberInfo)
	{
		this.m_ViewMemberList.Add(_ViewMemberInfo);
	}

	public void MemberUI_Setting()
	{
		this.m_ViewMemberList.Sort(new Comparison<NEWGUILD_VIEWMEMBER_INFO>(this.Sort_Rank));
		this.m_NLB_MemberList.Clear();
		for (int i = 0; i < this.m_ViewMemberList.Count; i++)
		{
			this.m_NLB_MemberList.AddItem(this.m_ViewMemberList[i]);
		}
		this.m_NLB_MemberList.Repostiion();
	}

	private void SetMemberInfo(LoopBaseItem _item, object _data)
	{
		NEWGUILD_VIEWMEMBER_INFO memberInfo = (NEWGUILD_VIEWMEMBER_INFO)_data;
		string rankText = string.Empty;
		// Members of the player's own guild show the guild's rank name for their rank; members of
		// other guilds show the generic rank text.
		if (memberInfo.m_NEWGUILDMEMBER_INFO.i64GuildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
		{
			rankText = NrTSingleton<NewGuildManager>.Instance.GetGuildRankNameText((NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK)memberInfo.m_NEWGUILDMEMBER_INFO.ui8Rank);
		}
		else
		{
			rankText = NrTSingleton<NewGuildManager>.Instance.GetRankText((int)memberInfo.m_NEWGUILDMEMBER_INFO.ui8Rank);
		}
		string militaryPointText = string.Format("{0:N0}", memberInfo.m_NEWGUILDMEMBER_INFO.i64UserMilitaryPoint);
		string guildMemberCastleLevel;
		// A government level above 0 is shown as a formatted castle level; a level of 0 or less
		// shows a fixed table text instead.
		if (memberInfo.i32Government_lv > 0)
		{
			guildMemberCastleLevel = this.GetGuildMemberCastleLevel(memberInfo.i32Government_lv);
		}
		else
		{
			guildMemberCastleLevel = NrTSingleton<TableText>.Instance.GetTextByInterface("2244");
		}
		string charName = TKString.NEWString(memberInfo.m_NEWGUILDMEMBER_INFO.strCharName);
		short i16JobID = memberInfo.m_NEWGUILDMEMBER_INFO.i16JobID;
		long i64PersonID = memberInfo.m_NEWGUILDMEMBER_INFO.i64PersonID;
		UITexture portraitTexture = _item.Get<UITexture>("DT_Portrait");
		UILabel playerNameLabel = _item.Get<UILabel>("La_PlayerName");
		UILabel powerLabel = _item.Get<UILabel>("La_Player_Power");
		UILabel castleLvLabel = _item.Get<UILabel>("La_CastleLv");
		UILabel guildJobLabel = _item.Get<UILabel>("La_GuildJob");
		UISprite jobGradeSprite = _item.Get<UISprite>("DT_MG");
		UILabel jobNameLabel = _item.Get<UILabel>("La_PlayerName_MG");
		// A member with a job shows the job grade sprite and the job-and-name label, and the plain
		// name label gets a single space. Without a job it is the other way round. Both labels are
		// set in either case, so a reused row keeps no text from its previous member.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(i16JobID, i64PersonID))
		{
			string jobAndCharNameWithColor = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(i64PersonID, charName, i16JobID, false);
			jobGradeSprite.gameObject.SetActive(true);
			playerNameLabel.text = " ";
			jobNameLabel.text = jobAndCharNameWithColor;
			jobGradeSprite.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(i16JobID, i64PersonID);
			jobGradeSprite.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(jobGradeSprite.spriteName);
		}
		else
		{
			jobGradeSprite.gameObject.SetActive(false);
			playerNameLabel.text = charName;
			jobNameLabel.text = " ";
		}
		guildJobLabel.text = rankText;
		castleLvLabel.text = guildMemberCastleLevel;
		powerLabel.text = militaryPointText;
		Texture2D mainTexture = null;
		if (memberInfo.m_NEWGUILDMEMBER_INFO.i32FaceCharKind > 0)
		{
			mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(memberInfo.m_NEWGUILDMEMBER_INFO.i32FaceCharKind, eCHAR_IMG_TYPE.eCHAR_875_1102_EX);
		}
		else
		{
			mainTexture = Common_General.GetNationGeneralPortrait((eCOUNTRY)memberInfo.m_NEWGUILDMEMBER_INFO.byCountry);
		}
		// When no portrait is found, the texture is not assigned and keeps whatever it showed
		// before.
		if (mainTexture != null)
		{
			portraitTexture.mainTexture = mainTexture;
		}
	}

	private string GetGuildMemberCastleLevel(int a_nLevel)
	{
		string castleLevelText = string.Empty;
		string castleLevelFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2500");
		// Replaces the CastleLv parameter of the table's format text with the level as a string.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref castleLevelText, new object[]
		{
			castleLevelFormat,
			"CastleLv",
			a_nLevel.ToString()
		});
		return castleLevelText;
	}

	/// <summary>
	/// Orders by descending ui8Rank, then by descending military points, and returns 0 only when
	/// both match. Rank 3 against rank 1 returns -1, so rank 3 is listed first. List.Sort is not
	/// stable, so equal members may change order between shows.
	/// </summary>
	private int Sort_Rank(NEWGUILD_VIEWMEMBER_INFO a, NEWGUILD_VIEWMEMBER_INFO b)
	{
		if (a.m_NEWGUILDMEMBER_INFO.ui8Rank > b.m_NEWGUILDMEMBER_INFO.ui8Rank)
		{
			return -1;
		}
		if (a.m_NEWGUILDMEMBER_INFO.ui8Rank == b.m_NEWGUILDMEMBER_INFO.ui8Rank)
		{
			if (a.m_NEWGUILDMEMBER_INFO.i64UserMilitaryPoint > b.m_NEWGUILDMEMBER_INFO.i64UserMilitaryPoint)
			{
				return -1;
			}
			if (a.m_NEWGUILDMEMBER_INFO.i64UserMilitaryPoint < b.m_NEWGUILDMEMBER_INFO.i64UserMilitaryPoint)
			{
				return 1;
			}
			return 0;
		}
		else
		{
			return 1;
		}
	}
}
