/// <summary>
/// The player's guild: its name, master, members, fund, military points and message, the badge
/// counting its battles and applicants, and the buttons to its other windows.
/// </summary>
public class NewGuild_Main_MyGuild_Dlg : Form
{
	/// <summary>
	/// UpdateComponent writes to these label and texture fields, so it needs OnInitComponent to
	/// have run first. Before that they are still null.
	/// </summary>
	private UILabel m_La_GuildName;
	private UILabel m_La_Master;
	private UILabel m_La_MemberNum;
	private UILabel m_La_Fund;
	private UILabel m_La_MilitaryPoint;
	private UILabel m_La_Message;
	private UILabel m_La_Badge;
	private UITexture m_DT_Flag;

	public override void OnInitComponent()
	{
		// Each button handler ignores its argument. Member, Skill, Option and Battle open their
		// own window through UIMgr with an empty string argument.
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		base.dataBindContext.Get<UITextButton>("BT_Member").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Member_Dlg>(G_ID.NEWGUILD_MEMBER_DLG, string.Empty);
		base.dataBindContext.Get<UITextButton>("BT_Skill").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Skill_Dlg>(G_ID.NEWGUILD_SKILL_DLG, string.Empty);
		base.dataBindContext.Get<UITextButton>("BT_Option").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Option_Dlg>(G_ID.NEWGUILD_OPTION_DLG, string.Empty);
		base.dataBindContext.Get<UITextButton>("BT_Battle").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG, string.Empty);
		// Building shows its form first and sends the building info request after that. Support
		// opens no form here and only sends its request with true.
		base.dataBindContext.Get<UITextButton>("BT_Building").Click = (UITextButton obj) => { NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.NEWGUILD_BUILDING_MAIN_DLG); NrTSingleton<GuildBuildingManager>.Instance.Send_GS_GUILDBUILDING_INFO_GET_REQ(); };
		base.dataBindContext.Get<UITextButton>("BT_Support").Click = (UITextButton obj) => NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(true);
		m_La_GuildName = GetControl<UILabel>("La_GuildName");
		m_La_Master = GetControl<UILabel>("La_Master");
		m_La_MemberNum = GetControl<UILabel>("La_MemberNum");
		m_La_Fund = GetControl<UILabel>("La_Fund");
		m_La_MilitaryPoint = GetControl<UILabel>("La_MilitaryPoint");
		m_La_Message = GetControl<UILabel>("La_Message");
		m_La_Badge = GetControl<UILabel>("La_Badge");
		m_DT_Flag = GetControl<UITexture>("DT_Flag");
	}

	/// <summary>
	/// OnInitData fills every label from the guild manager. UpdateComponent is public, so it can
	/// also be called later to refresh the window.
	/// </summary>
	public override void OnInitData()
	{
		UpdateComponent();
	}

	public void UpdateComponent()
	{
		NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
		string subName = guildManager.GetSubGuildName();
		// A sub name "A" and guild name "B" give "[A] B". A null or empty sub name shows the guild
		// name alone.
		m_La_GuildName.text = string.IsNullOrEmpty(subName) ? guildManager.GetGuildName() : string.Format("[{0}] {1}", subName, guildManager.GetGuildName());
		m_La_Master.text = guildManager.GetMasterName();
		// Shown as count over capacity, for example 12 members of 30 gives "12/30".
		m_La_MemberNum.text = string.Format("{0}/{1}", guildManager.GetMemberCount(), guildManager.GetMaxMemberNum());
		// The "n0" format adds group separators and drops decimals in the current culture. For
		// example, 1234567 becomes "1,234,567" under en-US.
		m_La_Fund.text = guildManager.GetGuildFund().ToString("n0");
		m_La_MilitaryPoint.text = guildManager.GetGuildMilitaryPoint().ToString("n0");
		m_La_Message.text = guildManager.GetGuildMessage();
		// When the guild's own flag cannot be put on m_DT_Flag, the basic texture goes on the same
		// control, so the slot still shows a picture.
		if (!NrTSingleton<GuildFlagManager>.Instance.GetGuilFlagTexture(guildManager.GetGuildID(), m_DT_Flag))
		{
			NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(m_DT_Flag);
		}
		ShowGuildBadge();
	}

	/// <summary>
	/// The badge counts the guild's battles and, for its master and sub-master, its applicants;
	/// hidden at zero.
	/// </summary>
	public void ShowGuildBadge()
	{
		// The two counts are simply added here, with no role check in this method. For example, 2
		// battles and 3 applicants show "5". The text is written even when the label is then
		// hidden.
		int count = NrTSingleton<GuildWarManager>.Instance.GetGuildWarCount() + NrTSingleton<NewGuildManager>.Instance.GetApplicantCount();
		m_La_Badge.text = count.ToString();
		m_La_Badge.gameObject.SetActive(count > 0);
	}
}
