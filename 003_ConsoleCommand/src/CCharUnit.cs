using UnityForms;

/// <summary>
/// One character slot of the select screen: the background, name, level and alliance labels,
/// the help text and the select button.
/// </summary>
public class CCharUnit
{
	public DrawTexture m_dtMonachBG;
	public Label m_lbUserName;
	public Label m_lbUserLevel;
	public Label m_lbMonach_Alliance;
	public Label m_lbHelpFont;
	public Button m_btSelect;

	/// <summary>
	/// A slot with a character shows its name and level; an empty one shows the help text.
	/// </summary>
	public void SlotVisible(bool a_bVisible)
	{
		if (m_lbUserName != null)
			m_lbUserName.Visible = a_bVisible;
		if (m_lbUserLevel != null)
			m_lbUserLevel.Visible = a_bVisible;
		if (m_lbMonach_Alliance != null)
			m_lbMonach_Alliance.Visible = a_bVisible;
		if (m_dtMonachBG != null)
			m_dtMonachBG.Visible = a_bVisible;
		if (m_lbHelpFont != null)
			m_lbHelpFont.Visible = !a_bVisible;
	}

	public bool IsSameCharName(string a_strName)
	{
		return m_lbUserName != null && m_lbUserName.Text == a_strName;
	}
}
