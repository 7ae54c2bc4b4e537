/// <summary>
/// Groups the four controls of one ongoing-quest entry so SetShow can hide or show them together,
/// which needs all four assigned.
/// </summary>
public class QUEST_ONGOING_CONTROL
{
	public UnityForms.Label m_Label_Code;

	public UnityForms.Button m_Button_Go;

	public UnityForms.Button m_Button_Delete;

	public UnityForms.DrawTexture m_DrawTexture_CodeBG;

	public void SetShow(bool bShow)
	{
		this.m_Label_Code.Visible = bShow;
		this.m_Button_Go.Visible = bShow;
		this.m_Button_Delete.Visible = bShow;
		this.m_DrawTexture_CodeBG.Visible = bShow;
	}
}
