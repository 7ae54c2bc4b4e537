using System.Collections.Generic;

/// <summary>
/// Keeps the NPC button looks (CNpcUI) by NPC char kind, as they are given; a kind never given
/// has none, and the button then shows its default icon.
/// </summary>
public class CNpcUIManager : NrTSingleton<CNpcUIManager>
{
	private Dictionary<int, CNpcUI> m_kNpcUI = new Dictionary<int, CNpcUI>();

	private CNpcUIManager()
	{
	}

	public CNpcUI GetNpcUIByNpcKind(int i32NpcKind)
	{
		CNpcUI kNpcUI = null;
		m_kNpcUI.TryGetValue(i32NpcKind, out kNpcUI);
		return kNpcUI;
	}
}
