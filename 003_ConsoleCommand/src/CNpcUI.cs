/// <summary>
/// How one NPC kind shows in the field's NPC button (NearNpcSelectUI_DLG): the icon texture shown
/// while the NPC has a quest to give. An empty icon means the default (wanted) icon.
/// </summary>
public class CNpcUI
{
	private int m_i32NpcKind = 0;
	private string m_strIcon = string.Empty;

	public CNpcUI(int i32NpcKind, string strIcon)
	{
		m_i32NpcKind = i32NpcKind;
		m_strIcon = (strIcon == null) ? string.Empty : strIcon;
	}

	public int GetNpcKind()
	{
		return m_i32NpcKind;
	}

	public string GetIcon()
	{
		return m_strIcon;
	}
}
