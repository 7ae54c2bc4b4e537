using NEWGUILD;

/// <summary>
/// The guild's members: name behind job, rank, level, contribution and when they were last on
/// (on now, or the days since their last login); below them, for the master and sub-master, the
/// characters who applied, each taken in or turned away (GS_NEWGUILD_MEMBER_JOIN_REQ).
/// </summary>
public class NewGuild_Member_Dlg : Form
{
	private BindScrollView m_NLB_Member;
	private BindScrollView m_NLB_Applicant;
	private UILabel m_La_MemberNum;

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		m_La_MemberNum = GetControl<UILabel>("La_MemberNum");
		m_NLB_Member = GetControl<BindScrollView>("NLB_Member");
		m_NLB_Member.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Member.OnChange += SetMemberItem;
		m_NLB_Applicant = GetControl<BindScrollView>("NLB_Applicant");
		m_NLB_Applicant.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Applicant.OnChange += SetApplicantItem;
	}

	public override void OnInitData()
	{
		Update_UI();
	}

	public void Update_UI()
	{
		NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
		m_La_MemberNum.text = string.Format("{0}/{1}", guildManager.GetMemberCount(), guildManager.GetMaxMemberNum());
		m_NLB_Member.Clear();
		foreach (NewGuildMember member in guildManager.GetMemberList())
		{
			m_NLB_Member.AddItem(member);
		}
		m_NLB_Member.Repostiion();
		// GetApplicantCount is 0 for the ranks below sub-master, who see no applicants.
		m_NLB_Applicant.Clear();
		if (guildManager.GetApplicantCount() > 0)
		{
			foreach (NewGuildApplicant applicant in guildManager.GetApplicantList())
			{
				m_NLB_Applicant.AddItem(applicant);
			}
		}
		m_NLB_Applicant.Repostiion();
	}

	private void SetMemberItem(LoopBaseItem item, object data)
	{
		NewGuildMember member = (NewGuildMember)data;
		NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
		item.Get<UILabel>("La_Name").text = member.GetCharJobAndNameWithColor(true);
		item.Get<UILabel>("La_Rank").text = guildManager.GetGuildRankNameText(member.GetRank());
		item.Get<UILabel>("La_Level").text = member.GetLevel().ToString();
		item.Get<UILabel>("La_Contribute").text = member.GetContribute().ToString("n0");
		item.Get<UILabel>("La_Login").text = member.IsConnected() ? string.Empty : guildManager.GetLoginDate(member.GetLoginDate());
		item.Get<UISprite>("DT_Online").gameObject.SetActive(member.IsConnected());
	}

	private void SetApplicantItem(LoopBaseItem item, object data)
	{
		NewGuildApplicant applicant = (NewGuildApplicant)data;
		item.Get<UILabel>("La_Name").text = applicant.GetCharName();
		item.Get<UILabel>("La_Level").text = applicant.GetLevel().ToString();
		item.Get<UITextButton>("BT_Accept", applicant, OnClickAccept);
		item.Get<UITextButton>("BT_Refuse", applicant, OnClickRefuse);
	}

	private void OnClickAccept(UITextButton obj)
	{
		Send_GS_NEWGUILD_MEMBER_JOIN_REQ((NewGuildApplicant)obj.data, true);
	}

	private void OnClickRefuse(UITextButton obj)
	{
		Send_GS_NEWGUILD_MEMBER_JOIN_REQ((NewGuildApplicant)obj.data, false);
	}

	/// <summary>
	/// The applicant is kept as the one whose answer is awaited (NewGuildManager.RemoveApplicant
	/// matches the reply to it).
	/// </summary>
	private void Send_GS_NEWGUILD_MEMBER_JOIN_REQ(NewGuildApplicant applicant, bool join)
	{
		NrTSingleton<NewGuildManager>.Instance.SetRequestingApplicantUserId(applicant.GetPersonID());
		PROTOCOL.GS_NEWGUILD_MEMBER_JOIN_REQ packet = new PROTOCOL.GS_NEWGUILD_MEMBER_JOIN_REQ();
		packet.i64PersonID = applicant.GetPersonID();
		packet.byIsJoin = (byte)(join ? 1 : 0);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_MEMBER_JOIN_REQ, packet);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}
}
