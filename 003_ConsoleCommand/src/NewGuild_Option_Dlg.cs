/// <summary>
/// The guild's settings: whether it takes members without asking and from what level and
/// military points, its message, and the buttons to its rank names and its flag.
/// </summary>
public class NewGuild_Option_Dlg : Form
{
	private UIToggle m_CheckBox_AutoJoin;
	private UILabel m_La_JoinLevel;
	private UILabel m_La_JoinMilitaryPoint;
	private UILabel m_La_Message;

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		base.dataBindContext.Get<UITextButton>("BT_RankName").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Option_Guildinfo_Dlg>(G_ID.NEWGUILD_OPTION_GUILDINFO_DLG, string.Empty);
		base.dataBindContext.Get<UITextButton>("BT_Flag").Click = (UITextButton obj) => MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Flag_Main_DLG>(G_ID.NEWGUILD_FLAG_MAIN_DLG, string.Empty);
		m_CheckBox_AutoJoin = GetControl<UIToggle>("CheckBox_AutoJoin");
		m_La_JoinLevel = GetControl<UILabel>("La_JoinLevel");
		m_La_JoinMilitaryPoint = GetControl<UILabel>("La_JoinMilitaryPoint");
		m_La_Message = GetControl<UILabel>("La_Message");
	}

	public override void OnInitData()
	{
		Update_UI();
	}

	public void Update_UI()
	{
		NewGuildManager guildManager = NrTSingleton<NewGuildManager>.Instance;
		m_CheckBox_AutoJoin.value = guildManager.IsAutoJoin();
		m_La_JoinLevel.text = guildManager.GetJoinLimitLevel().ToString();
		m_La_JoinMilitaryPoint.text = guildManager.GetJoinLimitMilitaryPoint().ToString("n0");
		m_La_Message.text = guildManager.GetGuildMessage();
	}
}
