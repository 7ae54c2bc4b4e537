using System;
using System.Collections.Generic;

public class QuestList_ChapterInfo_GameDramaView_DLG : UnityForms.EzForm
{
	private UnityForms.Label m_Quest_Info_Name;

	private UnityForms.DropDownList m_DropDownList_1;

	private UnityForms.DropDownList m_DropDownList_2;

	private UnityForms.NewListBox m_NewListBox_NewListBox28;

	private QUEST_CHAPTER m_CurQuestChapter;

	private CQuestGroup m_CurQuestGroup;

	/// <summary>
	/// Colour prefix fetched once in SetComponent and put in front of every drama title.
	/// </summary>
	private string m_1202 = string.Empty;

	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		this.TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._MOBILE, ref form, "QuestList/DLG_QuestList_GameDramaView_mobile", G_ID.QUEST_LIST_CHAPTER_INFO_GAME_DRAMA_VIEW_DLG, true);
		base.SetScreenCenter();
	}

	public override void SetComponent()
	{
		this.m_Quest_Info_Name = (base.GetControl("Quest_Info_Name") as UnityForms.Label);
		this.m_DropDownList_1 = (base.GetControl("DropDownList_1") as UnityForms.DropDownList);
		this.m_DropDownList_2 = (base.GetControl("DropDownList_2") as UnityForms.DropDownList);
		this.m_NewListBox_NewListBox28 = (base.GetControl("NewListBox_NewListBox28") as UnityForms.NewListBox);
		this.m_1202 = NrTSingleton<CTextParser>.Instance.GetTextColor("1202");
		Dictionary<short, QUEST_CHAPTER> hashQuestChapter = NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter();
		if (hashQuestChapter != null)
		{
			this.m_DropDownList_1.SetViewArea(5);
			QUEST_CHAPTER qUEST_CHAPTER = null;
			// Chapter 200 is a special chapter listed first under its own label rather than as a
			// number.
			if (hashQuestChapter.ContainsKey(200))
			{
				qUEST_CHAPTER = hashQuestChapter[200];
				UnityForms.ListItem listItem = new UnityForms.ListItem();
				string text = NrTSingleton<TableText>.Instance.GetText("Interface", "3382");
				listItem.SetColumnStr(0, text);
				listItem.Key = qUEST_CHAPTER;
				this.m_DropDownList_1.Add(listItem);
			}
			// Numbered chapters are expected to run 1..Count; a gap means the top chapters are
			// never listed. When chapter 200 is present it also adds to Count, so the loop checks
			// one key beyond.
			for (short num = 1; num < hashQuestChapter.Count + 1; num += 1)
			{
				if (hashQuestChapter.ContainsKey(num))
				{
					qUEST_CHAPTER = hashQuestChapter[num];
					UnityForms.ListItem listItem2 = new UnityForms.ListItem();
					string str = NrTSingleton<TableText>.Instance.GetText("Interface", "667");
					string str2 = qUEST_CHAPTER.i16QuestChapterUnique.ToString() + str;
					listItem2.SetColumnStr(0, str2);
					listItem2.Key = qUEST_CHAPTER;
					this.m_DropDownList_1.Add(listItem2);
				}
			}
			this.m_DropDownList_1.RepositionItems();
			this.m_DropDownList_1.SetFirstItem();
		}
		this.m_DropDownList_1.AddValueChangedDelegate(new EZValueChangedDelegate(this.DropDownList_ChapterChange));
		// Reads the first item straight after SetFirstItem; an empty chapter table leaves nothing
		// selected and this throws.
		UnityForms.ListItem listItem3 = this.m_DropDownList_1.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestChapter = (listItem3.Key as QUEST_CHAPTER);
		SortedDictionary<int, CQuestGroup> hashQuestGroup = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup();
		List<CQuestGroup> list = new List<CQuestGroup>();
		if (hashQuestGroup != null)
		{
			foreach (CQuestGroup current in hashQuestGroup.Values)
			{
				// Only groups with an important flag of 1 count as story pages that have dramas.
				if (this.m_CurQuestChapter.i16QuestChapterUnique == current.GetChapterUnique() && current.GetGroupImportant() == 1)
				{
					list.Add(current);
				}
			}
		}
		list.Sort(new Comparison<CQuestGroup>(CQuestManager.AscendingQuestPage));
		foreach (CQuestGroup current2 in list)
		{
			UnityForms.ListItem listItem4 = new UnityForms.ListItem();
			string str3 = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
			string str4 = current2.GetPageNum() + str3;
			listItem4.SetColumnStr(0, str4);
			listItem4.Key = current2;
			this.m_DropDownList_2.Add(listItem4);
		}
		this.m_DropDownList_2.SetViewArea(5);
		this.m_DropDownList_2.RepositionItems();
		this.m_DropDownList_2.SetFirstItem();
		this.m_DropDownList_2.AddValueChangedDelegate(new EZValueChangedDelegate(this.DropDownList_QuestPageChange));
		// Leaves the current group unset if the chosen chapter has no important groups, because
		// the page list is then empty.
		if (this.m_DropDownList_2.SelectedItem != null)
		{
			UnityForms.ListItem listItem5 = this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem;
			this.m_CurQuestGroup = (listItem5.Key as CQuestGroup);
		}
		this.SetDrama();
	}

	/// <summary>
	/// Rebuilds the page list for the new chapter and shows dramas of its first page.
	/// </summary>
	private void DropDownList_ChapterChange(IUIObject obj)
	{
		UnityForms.ListItem listItem = this.m_DropDownList_1.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestChapter = (listItem.Key as QUEST_CHAPTER);
		SortedDictionary<int, CQuestGroup> hashQuestGroup = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup();
		List<CQuestGroup> list = new List<CQuestGroup>();
		if (hashQuestGroup != null)
		{
			foreach (CQuestGroup current in hashQuestGroup.Values)
			{
				if (this.m_CurQuestChapter.i16QuestChapterUnique == current.GetChapterUnique() && current.GetGroupImportant() == 1)
				{
					list.Add(current);
				}
			}
		}
		list.Sort(new Comparison<CQuestGroup>(CQuestManager.AscendingQuestPage));
		// Cleared before refilling so pages from the last chapter do not stay.
		this.m_DropDownList_2.Clear();
		foreach (CQuestGroup current2 in list)
		{
			UnityForms.ListItem listItem2 = new UnityForms.ListItem();
			string str = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
			string str2 = current2.GetPageNum() + str;
			listItem2.SetColumnStr(0, str2);
			listItem2.Key = current2;
			this.m_DropDownList_2.Add(listItem2);
		}
		this.m_DropDownList_2.SetViewArea(5);
		this.m_DropDownList_2.RepositionItems();
		this.m_DropDownList_2.SetFirstItem();
		UnityForms.ListItem listItem3 = (this.m_DropDownList_2.SelectedItem != null) ? (this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem) : null;
		this.m_CurQuestGroup = (listItem3 != null) ? (listItem3.Key as CQuestGroup) : null;
		this.SetDrama();
	}

	private void DropDownList_QuestPageChange(IUIObject obj)
	{
		UnityForms.ListItem listItem = this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestGroup = (listItem.Key as CQuestGroup);
		// The chapter is taken again from the group, so page and chapter always match before
		// SetDrama runs.
		this.m_CurQuestChapter = NrTSingleton<CQuestManager>.Instance.GetChapter(this.m_CurQuestGroup.GetChapterUnique());
		if (this.m_CurQuestChapter == null)
		{
			return;
		}
		this.SetDrama();
	}

	/// <summary>
	/// Shows the title of the current page and lists each of its dramas the player may replay.
	/// </summary>
	private void SetDrama()
	{
		this.m_NewListBox_NewListBox28.Clear();
		if (this.m_CurQuestGroup == null)
		{
			return;
		}
		string text = NrTSingleton<TableText>.Instance.GetText("Interface", "667");
		string text2 = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
		// Chapter 200 uses its own label in the title in place of a chapter number.
		if (this.m_CurQuestGroup.GetChapterUnique() == 200)
		{
			this.m_Quest_Info_Name.Text = string.Format("{0} {1}{2} {3}", new object[]
			{
				NrTSingleton<TableText>.Instance.GetText("Interface", "3352"),
				this.m_CurQuestGroup.GetPageNum(),
				text2,
				this.m_CurQuestGroup.GetGroupTitle()
			});
		}
		else
		{
			this.m_Quest_Info_Name.Text = string.Format("{0}{1} {2}{3} {4}", new object[]
			{
				this.m_CurQuestGroup.GetChapterUnique().ToString(),
				text,
				this.m_CurQuestGroup.GetPageNum(),
				text2,
				this.m_CurQuestGroup.GetGroupTitle()
			});
		}
		string[] gameDramaName = NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaName(this.m_CurQuestChapter.i16QuestChapterUnique, this.m_CurQuestGroup.GetPageNum());
		for (int i = 0; i < gameDramaName.Length; i++)
		{
			string text3 = gameDramaName[i];
			bool flag = NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama(text3);
			// A drama not yet watched is still offered once its quest group is cleared.
			if (!flag)
			{
				USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(this.m_CurQuestGroup.GetGroupUnique());
				if (completeQuestInfo != null)
				{
					if (completeQuestInfo.bCleared == 1)
					{
						flag = true;
					}
				}
			}
			// Drama "51" is always listed, whether watched or not.
			if (flag || text3.Equals("51"))
			{
				UnityForms.NewListItem newListItem = new UnityForms.NewListItem(this.m_NewListBox_NewListBox28.ColumnNum);
				string value = string.Format("{0}{1}", this.m_1202, NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaTitle(text3));
				// The drama key is stored as button data; BtnClickViewDrama reads it back to play
				// it.
				newListItem.SetListItemData(1, string.Empty, "Win_I_WarriorChArr", text3, new EZValueChangedDelegate(this.BtnClickViewDrama));
				newListItem.SetListItemData(2, value);
				this.m_NewListBox_NewListBox28.Add(newListItem);
			}
		}
		this.m_NewListBox_NewListBox28.RepositionItems();
	}

	private void BtnClickViewDrama(IUIObject obj)
	{
		string text = ((IEZDragDrop)obj).Data as string;
		if (text != null)
		{
			NrTSingleton<NrGameDramaManager>.Instance.MoveGameDrama(text);
		}
	}
}
