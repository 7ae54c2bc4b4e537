/// <summary>
/// What the player's job brings him, shown from the MGMG pay button on the territory: the job's
/// name, its grade picture, its buff and how long the job lasts. OK closes it.
/// </summary>
public class DLG_MsgBox_MGMG_Pay : Form
{
	private UILabel m_La_JobName;
	private UISprite m_DT_JobGrade;
	private UILabel m_La_JobBuff;
	private UILabel m_La_JobTime;
	private int m_JobID;

	public override void OnInitComponent()
	{
		m_La_JobName = GetControl<UILabel>("La_JobName");
		m_DT_JobGrade = GetControl<UISprite>("DT_JobGrade");
		m_La_JobBuff = GetControl<UILabel>("La_JobBuff");
		m_La_JobTime = GetControl<UILabel>("La_JobTime");
		SetCloseButton(GetControl<UITextButton>("BT_OK"));
	}

	public void SetData(int jobID)
	{
		m_JobID = jobID;
		m_La_JobName.text = NrTSingleton<MGMGManager>.Instance.GetJobName(jobID);
		m_DT_JobGrade.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobID);
		m_La_JobBuff.text = NrTSingleton<MGMGManager>.Instance.GetBuffText(jobID);
		MGMG_InfoTable table = NrTSingleton<MGMGManager>.Instance.GetMGMGInfoTable(jobID);
		m_La_JobTime.text = (table == null) ? string.Empty : Plugin_Common.TimeToText_Normal((long)table.buffTime_Day * 24L * 60L * 60L);
	}

	public int GetJobID()
	{
		return m_JobID;
	}
}
