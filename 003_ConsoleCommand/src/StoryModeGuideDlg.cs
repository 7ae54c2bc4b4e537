/*
 * Story-mode guide dialog with three tabs, each of which shows exactly one of layers 1 to 3 and
 * hides the other two. The first tab and layer 1 are selected when the dialog initialises.
 */
using UnityEngine;
using UnityForms;

public class StoryModeGuideDlg : Form
{
	/// <summary>
	/// The tab index plus one is the layer that tab shows.
	/// </summary>
	public enum TB_INDEX
	{
		STORYMODEEXPLAIN = 0,	// 상단탭1
		GENERALSTAT,			// 상단탭2
		GENERALMAGIC,			// 상단탭3
	}

	UITextButton m_Button_Close;
	UITabBar m_ToolBar_Tab;

	public StoryModeGuideDlg()
	{

	}

	public override void OnInitComponent()
	{
		m_Button_Close = GetControl<UITextButton>("Button_Close");
		SetCloseButton(m_Button_Close);

		m_ToolBar_Tab = GetControl<UITabBar>("ToolBar_Tab");
		m_ToolBar_Tab.GetTabInfo((uint)TB_INDEX.STORYMODEEXPLAIN).tabName   = NrTSingleton<TableText>.Instance.GetTextByInterface("2278"); // 2278	설명
		m_ToolBar_Tab.GetTabInfo((uint)TB_INDEX.GENERALSTAT).tabName        = NrTSingleton<TableText>.Instance.GetTextByInterface("2279"); // 2279	스탯
		m_ToolBar_Tab.GetTabInfo((uint)TB_INDEX.GENERALMAGIC).tabName       = NrTSingleton<TableText>.Instance.GetTextByInterface("2280"); // 2280	책략
		m_ToolBar_Tab.selectIndex = (uint)TB_INDEX.STORYMODEEXPLAIN;
		// Every tab shares OnClickToolbar, which switches layers by tab index.
		for (int i = 0; i < m_ToolBar_Tab.tabInfo_List.Count; ++i)
		{
			m_ToolBar_Tab.GetTabInfo((uint)i).callback = OnClickToolbar;
		}
		// Refreshes the tab bar so the tab names and selection set above take effect.
		m_ToolBar_Tab.UpdateTabMenu();

		// Matches the initial selection of the first tab.
		SetShowLayer(1, true);
		SetShowLayer(2, false);
		SetShowLayer(3, false);
	}

	public override void OnInitData()
	{

	}

	public override void OnShow()
	{

	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{

	}


	public override void OnClose()
	{

	}

	public override void OnRefresh()
	{

	}



	private void OnClickToolbar(uint _tabIdx)
	{
		// An index outside the enum matches no case and leaves the layers unchanged.
		TB_INDEX tabIdx = (TB_INDEX)_tabIdx;
		switch (tabIdx)
		{
			case TB_INDEX.STORYMODEEXPLAIN:
				{
					SetShowLayer(1,	true);
					SetShowLayer(2,	false);
					SetShowLayer(3,	false);
					break;
				}
			case TB_INDEX.GENERALSTAT:
				{
					SetShowLayer(1,	false);
					SetShowLayer(2,	true);
					SetShowLayer(3,	false);
					break;
				}

			case TB_INDEX.GENERALMAGIC:
				{
					SetShowLayer(1,	false);
					SetShowLayer(2,	false);
					SetShowLayer(3,	true);
					break;
				}
		}
	}

}
