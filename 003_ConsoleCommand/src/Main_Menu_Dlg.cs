using UnityEngine;
using UnityForms;

/// <summary>
/// The main screen's quick menu (MAIN_MENU_DLG): the rows of the main menu table
/// (NrTable_Main_Menu_Manager, in their sort order) that Common_Main_Menu.Is_Menu_Print lets show
/// for the player now, one list row each; a row's button runs Common_Main_Menu.Menu_Click for its
/// index. The tutorial arrow points at a row through Get_MainList.
/// </summary>
public class Main_Menu_Dlg : EzForm
{
	/// <summary>
	/// Element indices inside one list row; they must match the row layout.
	/// </summary>
	private enum MenuComponent
	{
		NameLabel = 0,
		MenuButton = 1,
	}

	private NewListBox m_NLB_MainList;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "Main/DLG_Main_Menu_mobile", G_ID.MAIN_MENU_DLG, false);
	}

	public override void SetComponent()
	{
		m_NLB_MainList = (NewListBox)GetControl("NLB_MainList");
		Set_MainList();
	}

	public NewListBox Get_MainList()
	{
		return m_NLB_MainList;
	}

	/// <summary>
	/// Lists again the menus that show now (level, in or out of the territory...).
	/// </summary>
	public void Set_MainList()
	{
		m_NLB_MainList.Clear();

		Main_Menu[] menus = NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Get_Values();
		for (int i = 0; i < menus.Length; ++i)
		{
			Main_Menu menu = menus[i];
			if (menu == null || !Common_Main_Menu.Is_Menu_Print(menu.m_nIndex))
				continue;

			NewListItem item = new NewListItem(m_NLB_MainList.ColumnNum, true);
			item.SetListItemData((int)MenuComponent.NameLabel, NrTSingleton<TableText>.Instance.GetText(menu.m_nLangType, menu.m_strLangIndex));
			item.SetListItemData((int)MenuComponent.MenuButton, menu.m_nIndex, OnClickMenu);
			m_NLB_MainList.Add(item);
		}
		m_NLB_MainList.RepositionItems();
	}

	private void OnClickMenu(IUIObject obj)
	{
		object data = ((IEZDragDrop)obj).Data;
		if (data is int)
		{
			Common_Main_Menu.Menu_Click((int)data);
		}
	}
}
