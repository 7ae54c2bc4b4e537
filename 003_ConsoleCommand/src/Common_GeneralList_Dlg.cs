/*
 * Lists generals in a dialog in one of three modes. In one mode a single row is picked and
 * reported through Action<long>. In another, rows are toggled as marks and the marked ids are
 * reported through Action<long[]> on OK. The third is a plain display list. Each public
 * Set_GeneralSelect overload feeds the private one, which stores the mode, callbacks and ids, then
 * sorts and draws the rows and shows the form. The sort order lives in a static field and is
 * cycled by the third category button, which writes current marks back, re-sorts and redraws.
 * Marks are read from column 9 of each row.
 */
using System;
using UnityEngine;
using UnityForms;

public class Common_GeneralList_Dlg : EzForm
{
	/// <summary>
	/// Pairs a general id with a mark flag, so rows can be drawn already marked and their marks can
	/// survive a re-sort.
	/// </summary>
	public struct Select_List
	{
		public long m_lGeneralID;

		public bool m_bSelect;
	}

	private Button[] m_btCategory = new Button[3];

	private Button m_btOK;

	private NewListBox m_lbGeneralList;

	private Label m_laCount;

	/// <summary>
	/// The public overloads set only one of the two list fields. InitGeneralList and
	/// SortGeneralList check m_alShowList first.
	/// </summary>
	private long[] m_alShowList;

	private Select_List[] m_saShowList;

	/// <summary>
	/// Holds E_SHOW_TYPE cast to byte. OnClickList and OnOKButton branch on the raw values 1 and 3.
	/// </summary>
	private byte m_byShowType;

	private Action<long> m_deDelegate;

	private Action<long[]> m_deArrDelegate;

	private Plugin_Item.GameItem m_cItem;

	/// <summary>
	/// Because this field is static, the chosen sort order (1-4) is shared by every instance and
	/// kept between openings of the dialog.
	/// </summary>
	private static byte s_bySortType = 1;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Common/DLG_GeneralList_mobile", G_ID.DLG_GENERALLIST_DLG, false);
		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		m_btOK = GetControl("Button_OK") as Button;
		m_btOK.Click = OnOKButton;
		// i runs from 1 to 3, so Button_Category01 to Button_Category03 land in slots 0 to 2. Only
		// slot 2 gets a click handler, the sort toggle.
		for (int i = 1; i < m_btCategory.Length + 1; i++)
		{
			m_btCategory[i - 1] = (GetControl("Button_Category0" + i.ToString()) as Button);
			m_btCategory[i - 1].Data = "Descending";
		}
		m_btCategory[2].Click = OnSortChange;
		m_laCount = (GetControl("Label_Count") as Label);
		m_lbGeneralList = (GetControl("NewListBox_General") as NewListBox);
		m_lbGeneralList.AddValueChangedDelegate(OnClickList);
	}

	public void Set_GeneralSelect(long[] a_ShowList, Action<long> a_deDelegate, Plugin_Item.GameItem a_cItem)
	{
		Set_GeneralSelect(a_ShowList, null, E_SHOW_TYPE.E_GENERAL_SELECT, a_deDelegate, null, a_cItem);
	}

	public void Set_GeneralSelect(long[] a_ShowList, Action<long[]> a_deDelegate)
	{
		Set_GeneralSelect(a_ShowList, null, E_SHOW_TYPE.E_GENERAL_LIST, null, a_deDelegate, null);
	}

	public void Set_GeneralSelect(Select_List[] a_saShowList, Action<long[]> a_deDelegate)
	{
		Set_GeneralSelect(null, a_saShowList, E_SHOW_TYPE.E_GENERAL_LEARN, null, a_deDelegate, null);
	}

	/// <summary>
	/// Fields are stored first because every later step reads them. The list is sorted before it is
	/// drawn, so rows appear in sort order. ShowCount runs only for the learn mode, after the rows
	/// exist, because it counts the marks on the rows.
	/// </summary>
	private void Set_GeneralSelect(long[] a_ShowList, Select_List[] a_saShowList, E_SHOW_TYPE a_ShowType, Action<long> a_deDelegate, Action<long[]> a_deArrDelegate, Plugin_Item.GameItem a_cItem)
	{
		m_alShowList = a_ShowList;
		m_saShowList = a_saShowList;
		m_byShowType = (byte)a_ShowType;
		m_deDelegate = a_deDelegate;
		m_deArrDelegate = a_deArrDelegate;
		m_cItem = a_cItem;
		Set_ShowType();
		InitCategoryButton();
		SortGeneralList();
		InitGeneralList();
		switch (a_ShowType)
		{
		case E_SHOW_TYPE.E_GENERAL_LEARN:
			ShowCount();
			break;
		}
		Show();
	}

	private void Set_ShowType()
	{
		// The select mode shows layer 1, the list mode layer 3, and the learn mode layers 1 and 2.
		switch ((E_SHOW_TYPE)m_byShowType)
		{
		case E_SHOW_TYPE.E_GENERAL_SELECT:
			SetShowLayer(1, true);
			SetShowLayer(2, false);
			SetShowLayer(3, false);
			break;
		case E_SHOW_TYPE.E_GENERAL_LIST:
			SetShowLayer(3, true);
			SetShowLayer(1, false);
			SetShowLayer(2, false);
			break;
		case E_SHOW_TYPE.E_GENERAL_LEARN:
			SetShowLayer(1, true);
			SetShowLayer(2, true);
			SetShowLayer(3, false);
			break;
		}
	}

	private void OnClickList(IUIObject a_cUIObject)
	{
		switch (m_byShowType)
		{
		case 1:
			General_List_Click();
			break;
		case 3:
			Consume_General_List_Click();
			break;
		}
	}

	/// <summary>
	/// Toggles the mark in column 9 of the selected row. The limit is checked before toggling, so
	/// with 49 marks a click makes 50. Once 50 are marked, every click, even on a marked row, shows
	/// notify text 733 instead. The count label is refreshed in both cases.
	/// </summary>
	private void Consume_General_List_Click()
	{
		if (SelectCount() < 50)
		{
			DrawTexture drawTexture = m_lbGeneralList.Get_Element<DrawTexture>(9);
			if (drawTexture != null)
			{
				drawTexture.Visible = !drawTexture.Visible;
			}
		}
		else
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("733"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
		}
		ShowCount();
	}

	private void General_List_Click()
	{
		IUIListObject selectItem = m_lbGeneralList.GetSelectItem();
		// Needs the row's Data to be a boxed long, which Draw_General_List sets. The callback gets
		// that id and then the dialog closes.
		if (selectItem != null && selectItem.Data is long && m_deDelegate != null)
		{
			long generalId = (long)selectItem.Data;
			m_deDelegate(generalId);
			Close();
		}
	}

	private void OnOKButton(IUIObject a_cUIObject)
	{
		// Value 3 reports the marked ids before closing; value 1 and every other value close
		// without reporting anything.
		switch (m_byShowType)
		{
		case 1:
			break;
		case 3:
			Consume_General_OK();
			break;
		}
		Close();
	}

	private void Consume_General_OK()
	{
		// Collects the ids of rows whose column-9 mark is visible, in current row order. The
		// callback still gets an empty array when nothing is marked.
		System.Collections.Generic.List<long> markedGeneralIds = new System.Collections.Generic.List<long>();
		for (int i = 0; i < m_lbGeneralList.Count; i++)
		{
			DrawTexture drawTexture = m_lbGeneralList.Get_Element<DrawTexture>(i, 9);
			if (drawTexture != null && drawTexture.Visible)
			{
				markedGeneralIds.Add((long)m_lbGeneralList.GetItem(i).Data);
			}
		}
		if (m_deArrDelegate != null)
		{
			m_deArrDelegate(markedGeneralIds.ToArray());
		}
	}

	private void InitCategoryButton()
	{
		// The first category button shows interface text 3110 with GenNum replaced by the total
		// general count.
		string categoryFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "3110");
		int generalAllCount = NrTSingleton<NrCharacterManager>.Instance.GetGeneralAllCount();
		string result = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, categoryFormat, "GenNum", generalAllCount);
		m_btCategory[0].Text = result;
		InitSortType();
	}

	private void InitSortType()
	{
		switch (s_bySortType)
		{
		case 1:
			m_btCategory[2].Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3222");
			break;
		case 2:
			m_btCategory[2].Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3305");
			break;
		case 3:
			m_btCategory[2].Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3306");
			break;
		case 4:
			m_btCategory[2].Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3307");
			break;
		}
	}

	private void InitGeneralList()
	{
		m_lbGeneralList.Clear();
		// Uses m_alShowList when it is set, and otherwise m_saShowList. Touch scrolling turns on
		// only above six rows: 7 generals scroll, 6 do not. Plain id lists draw every row
		// unmarked.
		if (m_alShowList != null)
		{
			if (m_alShowList.Length > 6)
			{
				m_lbGeneralList.touchScroll = true;
			}
			else
			{
				m_lbGeneralList.touchScroll = false;
			}
			for (int i = 0; i < m_alShowList.Length; i++)
			{
				Draw_General_List(m_alShowList[i], false);
			}
		}
		else if (m_saShowList != null)
		{
			if (m_saShowList.Length > 6)
			{
				m_lbGeneralList.touchScroll = true;
			}
			else
			{
				m_lbGeneralList.touchScroll = false;
			}
			for (int j = 0; j < m_saShowList.Length; j++)
			{
				Draw_General_List(m_saShowList[j].m_lGeneralID, m_saShowList[j].m_bSelect);
			}
		}
		m_lbGeneralList.RepositionItems();
	}

	private void Draw_General_List(long a_lGeneralID, bool a_bIsSelect)
	{
		NewListItem newListItem = new NewListItem(m_lbGeneralList.ColumnNum);
		newListItem.Data = a_lGeneralID;
		// The column layout works out as follows. The two increments skip columns 0 and 1, then
		// come portrait 2, name 3, level 4 and item or weapon 5. Column 6 is skipped, then come
		// exp 7, grade 8 and mark 9. Column 9 is the index the selection code reads.
		int column = 0;
		column++;
		column++;
		newListItem.SetListItemData(column++, Common_General.Get_Portrait_Small(a_lGeneralID));
		string generalName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(a_lGeneralID);
		newListItem.SetListItemData(column++, generalName);
		int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		newListItem.SetListItemData(column++, Plugin_Common.Get_Lv(level));
		// With a reference item, column 5 shows what the general has equipped in that item's
		// equipment position, or a grey slot image if nothing is there. Without a reference item,
		// it shows the weapon image.
		if (m_cItem != null)
		{
			short equipmentPos = (short)Plugin_Item.GetEquipmentPos(m_cItem.m_lUnique);
			Plugin_Item.GameItem item = Common_Item.GetItem(10, equipmentPos, a_lGeneralID);
			if (item != null)
			{
				newListItem.SetListItemData(column++, item);
			}
			else
			{
				newListItem.SetListItemData(column++, "bg_grey_itemslot_03");
			}
		}
		else
		{
			string weaponImgKey = Common_General.Get_WeaponImgKey(a_lGeneralID);
			newListItem.SetListItemData(column++, weaponImgKey);
		}
		column++;
		newListItem.SetListItemData(column++, Common_General.Get_Exp_Percent(a_lGeneralID));
		string gradeImgKey = Common_General.GetGradeImgKey(a_lGeneralID);
		newListItem.SetListItemData(column++, gradeImgKey);
		newListItem.SetListItemData(column++, a_bIsSelect);
		m_lbGeneralList.Add(newListItem);
	}

	private int SelectCount()
	{
		int selectedCount = 0;
		for (int i = 0; i < m_lbGeneralList.Count; i++)
		{
			DrawTexture drawTexture = m_lbGeneralList.Get_Element<DrawTexture>(i, 9);
			if (drawTexture != null && drawTexture.Visible)
			{
				selectedCount++;
			}
		}
		return selectedCount;
	}

	private void OnSortChange(IUIObject a_cUIObject)
	{
		// The sort type cycles 1, 2, 3, 4 and then wraps back to 1.
		s_bySortType++;
		if (s_bySortType >= 5)
		{
			s_bySortType = 1;
		}
		InitSortType();
		if (m_saShowList != null)
		{
			// Rows are drawn in array order, so row i holds m_saShowList[i]; keep its current mark.
			for (int i = 0; i < m_saShowList.Length && i < m_lbGeneralList.Count; i++)
			{
				DrawTexture drawTexture = m_lbGeneralList.Get_Element<DrawTexture>(i, 9);
				if (drawTexture != null)
				{
					m_saShowList[i].m_bSelect = drawTexture.Visible;
				}
			}
		}
		SortGeneralList();
		InitGeneralList();
	}

	private void SortGeneralList()
	{
		if (s_bySortType > 0)
		{
			if (m_alShowList != null)
			{
				Array.Sort(m_alShowList, (long a_lGeneralIDX, long a_lGeneralIDY) => General_Sort(a_lGeneralIDX, a_lGeneralIDY));
			}
			else if (m_saShowList != null)
			{
				Array.Sort(m_saShowList, (Select_List a_sGeneralIDX, Select_List a_sGeneralIDY) => General_Sort(a_sGeneralIDX.m_lGeneralID, a_sGeneralIDY.m_lGeneralID));
			}
		}
	}

	/// <summary>
	/// The high-first sorts compare Y to X and the low-first sorts compare X to Y. For example,
	/// under LEVEL_HIGH with X at level 30 and Y at level 20, 20.CompareTo(30) is -1, so X sorts
	/// first. Ties, and any sort type outside the four cases, fall back to comparing names with
	/// string.CompareTo.
	/// </summary>
	private int General_Sort(long a_lGeneralIDX, long a_lGeneralIDY)
	{
		int result = 0;
		switch ((E_GENERAL_SORT_TYPE)s_bySortType)
		{
		case E_GENERAL_SORT_TYPE.LEVEL_HIGH:
		{
			int levelX = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralIDX);
			int levelY = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralIDY);
			result = levelY.CompareTo(levelX);
			break;
		}
		case E_GENERAL_SORT_TYPE.LEVEL_LOW:
		{
			int levelX = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralIDX);
			int levelY = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralIDY);
			result = levelX.CompareTo(levelY);
			break;
		}
		case E_GENERAL_SORT_TYPE.GRADE_HIGH:
		{
			int gradeX = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralIDX);
			int gradeY = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralIDY);
			result = gradeY.CompareTo(gradeX);
			break;
		}
		case E_GENERAL_SORT_TYPE.GRADE_LOW:
		{
			int gradeX = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralIDX);
			int gradeY = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralIDY);
			result = gradeX.CompareTo(gradeY);
			break;
		}
		}
		if (result == 0)
		{
			string strA = NrTSingleton<NrCharacterManager>.Instance.Get_Name(a_lGeneralIDX);
			string strB = NrTSingleton<NrCharacterManager>.Instance.Get_Name(a_lGeneralIDY);
			result = strA.CompareTo(strB);
		}
		return result;
	}

	private void ShowCount()
	{
		// Fills interface text 3366 with the current number of marked rows in NowGen.
		string countFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3366");
		string result = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, countFormat, "NowGen", SelectCount());
		m_laCount.Text = result;
	}
}
