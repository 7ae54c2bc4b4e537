using NEWGUILD;

/// <summary>
/// The guild's members: name behind job, rank, level, contribution and when they were last on
/// (on now, or the days since their last login).
/// </summary>
public class NewGuild_Member_Dlg : Form
{
	private BindScrollView m_NLB_Member;
	private UILabel m_La_MemberNum;

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		m_La_MemberNum = GetControl<UILabel>("La_MemberNum");
		m_NLB_Member = GetControl<BindScrollView>("NLB_Member");
		m_NLB_Member.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Member.OnChange += SetMemberItem;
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
}
