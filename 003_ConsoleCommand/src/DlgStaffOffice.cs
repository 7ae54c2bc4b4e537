using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The staff office's research board: the research trees (DlgResearch pages: defence, battle and
/// second battle research) laid side by side in the board's grid. Each page is refreshed every
/// frame; the tutorial finds a page's buttons through GetDlgResearch, and the research detail
/// window clears the pages' selection when it closes.
/// </summary>
public class DlgStaffOffice : Form, IUpdateable
{
	private UIGrid m_Grid_Research;

	private List<DlgResearch> m_listResearch = new List<DlgResearch>();

	private Protocol.Plugin.Define.eSTAFF_OFFICE_TAB_TYPE m_eTabType = Protocol.Plugin.Define.eSTAFF_OFFICE_TAB_TYPE.eSTAFF_OFFICE_TAB_MAGIC_RESCEARCH;

	public override void OnInitComponent()
	{
		m_Grid_Research = GetControl<UIGrid>("Grid_Research");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));

		m_listResearch.Clear();
		AddResearch(new DlgResearchDefBattle());
		AddResearch(new DlgResearchBattle1());
		AddResearch(new DlgResearchBattle2());

		if (m_Grid_Research != null)
		{
			m_Grid_Research.Reposition();
		}
	}

	private void AddResearch(DlgResearch research)
	{
		research.Init();
		if (research.goDlg != null && m_Grid_Research != null)
		{
			research.goDlg.transform.parent = m_Grid_Research.transform;
			research.goDlg.transform.localScale = Vector3.one;
		}
		m_listResearch.Add(research);
	}

	/// <summary>
	/// Opens the board on a tab: every page takes the current research state and shows it.
	/// </summary>
	public void SetData(Protocol.Plugin.Define.eSTAFF_OFFICE_TAB_TYPE tabType)
	{
		m_eTabType = tabType;
		for (int i = 0; i < m_listResearch.Count; i++)
		{
			m_listResearch[i].SetData();
			m_listResearch[i].Show();
		}
	}

	public Protocol.Plugin.Define.eSTAFF_OFFICE_TAB_TYPE GetTabType()
	{
		return m_eTabType;
	}

	public void Update()
	{
		for (int i = 0; i < m_listResearch.Count; i++)
		{
			m_listResearch[i].UpdateData();
		}
	}

	/// <summary>
	/// The page at the index, counted from zero in the board's order; null past the pages.
	/// </summary>
	public DlgResearch GetDlgResearch(int index)
	{
		if (index < 0 || index >= m_listResearch.Count)
		{
			return null;
		}
		return m_listResearch[index];
	}

	public void InitSelectedResearchIdx()
	{
		for (int i = 0; i < m_listResearch.Count; i++)
		{
			m_listResearch[i].InitSelectedResearchIdx();
		}
	}
}
