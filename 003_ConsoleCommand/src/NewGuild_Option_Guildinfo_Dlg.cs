using NEWGUILD;

/// <summary>
/// The names of the guild's ranks, newbie to master: the guild's own name for a rank, else the
/// rank's default name.
/// </summary>
public class NewGuild_Option_Guildinfo_Dlg : Form
{
	private UILabel[] m_La_RankName = new UILabel[NewGuildDefine.NEWGUILD_RANK_MAX];

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		for (int i = 0; i < m_La_RankName.Length; i++)
		{
			m_La_RankName[i] = GetControl<UILabel>(string.Format("La_RankName{0}", i + 1));
		}
	}

	public override void OnInitData()
	{
		Update_RankName();
	}

	/// <summary>
	/// Label i shows rank i + 1 (1 newbie ... 5 master).
	/// </summary>
	public void Update_RankName()
	{
		for (int i = 0; i < m_La_RankName.Length; i++)
		{
			m_La_RankName[i].text = NrTSingleton<NewGuildManager>.Instance.GetGuildRankNameText((NewGuildDefine.eNEWGUILD_MEMBER_RANK)(i + 1));
		}
	}
}
