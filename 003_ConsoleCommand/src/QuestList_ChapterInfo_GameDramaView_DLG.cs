/*
 * Lets the player browse and replay story dramas by chapter and page. Three controls work
 * together: a chapter dropdown, a page dropdown built from that chapter's important quest groups,
 * and a list of dramas for the chosen page. m_CurQuestChapter and m_CurQuestGroup hold the current
 * choice. SetComponent sets both at start, the two dropdown handlers update them, and SetDrama
 * redraws the list from them. Each drama row carries its key, so the click handler can ask the
 * drama manager to play it.
 */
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
	/// Holds the colour prefix read once in SetComponent and put in front of each drama title in
	/// SetDrama.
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
			QUEST_CHAPTER chapter = null;
			// Chapter key 200 gets its own named entry, added before the numbered chapters, so it
			// sits at the top of the list.
			if (hashQuestChapter.ContainsKey(200))
			{
				chapter = hashQuestChapter[200];
				UnityForms.ListItem specialChapterItem = new UnityForms.ListItem();
				string specialChapterName = NrTSingleton<TableText>.Instance.GetText("Interface", "3382");
				specialChapterItem.SetColumnStr(0, specialChapterName);
				specialChapterItem.Key = chapter;
				this.m_DropDownList_1.Add(specialChapterItem);
			}
			// Keys run from 1 to Count. With keys {1,2,3,200}, Count is 4, so keys 1 to 4 are
			// tried, 4 is skipped as absent, and any key above Count would not be listed.
			for (short chapterKey = 1; chapterKey < hashQuestChapter.Count + 1; chapterKey += 1)
			{
				if (hashQuestChapter.ContainsKey(chapterKey))
				{
					chapter = hashQuestChapter[chapterKey];
					UnityForms.ListItem chapterItem = new UnityForms.ListItem();
					string chapterSuffix = NrTSingleton<TableText>.Instance.GetText("Interface", "667");
					string chapterName = chapter.i16QuestChapterUnique.ToString() + chapterSuffix;
					chapterItem.SetColumnStr(0, chapterName);
					chapterItem.Key = chapter;
					this.m_DropDownList_1.Add(chapterItem);
				}
			}
			this.m_DropDownList_1.RepositionItems();
			this.m_DropDownList_1.SetFirstItem();
		}
		this.m_DropDownList_1.AddValueChangedDelegate(new EZValueChangedDelegate(this.DropDownList_ChapterChange));
		// Reads the selected chapter back from the Key given to each dropdown item above.
		UnityForms.ListItem selectedChapterItem = this.m_DropDownList_1.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestChapter = (selectedChapterItem.Key as QUEST_CHAPTER);
		SortedDictionary<int, CQuestGroup> hashQuestGroup = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup();
		List<CQuestGroup> pageGroups = new List<CQuestGroup>();
		if (hashQuestGroup != null)
		{
			foreach (CQuestGroup questGroup in hashQuestGroup.Values)
			{
				// Only groups in the current chapter with GetGroupImportant() equal to 1 become
				// pages.
				if (this.m_CurQuestChapter.i16QuestChapterUnique == questGroup.GetChapterUnique() && questGroup.GetGroupImportant() == 1)
				{
					pageGroups.Add(questGroup);
				}
			}
		}
		pageGroups.Sort(new Comparison<CQuestGroup>(CQuestManager.AscendingQuestPage));
		foreach (CQuestGroup pageGroup in pageGroups)
		{
			UnityForms.ListItem pageItem = new UnityForms.ListItem();
			string pageSuffix = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
			string pageName = pageGroup.GetPageNum() + pageSuffix;
			pageItem.SetColumnStr(0, pageName);
			pageItem.Key = pageGroup;
			this.m_DropDownList_2.Add(pageItem);
		}
		this.m_DropDownList_2.SetViewArea(5);
		this.m_DropDownList_2.RepositionItems();
		this.m_DropDownList_2.SetFirstItem();
		this.m_DropDownList_2.AddValueChangedDelegate(new EZValueChangedDelegate(this.DropDownList_QuestPageChange));
		// Leaves the current group unset if the chosen chapter has no important groups, because
		// the page list is then empty.
		if (this.m_DropDownList_2.SelectedItem != null)
		{
			UnityForms.ListItem selectedPageItem = this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem;
			this.m_CurQuestGroup = (selectedPageItem.Key as CQuestGroup);
		}
		this.SetDrama();
	}

	private void DropDownList_ChapterChange(IUIObject obj)
	{
		UnityForms.ListItem selectedChapterItem = this.m_DropDownList_1.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestChapter = (selectedChapterItem.Key as QUEST_CHAPTER);
		SortedDictionary<int, CQuestGroup> hashQuestGroup = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup();
		List<CQuestGroup> pageGroups = new List<CQuestGroup>();
		if (hashQuestGroup != null)
		{
			foreach (CQuestGroup questGroup in hashQuestGroup.Values)
			{
				if (this.m_CurQuestChapter.i16QuestChapterUnique == questGroup.GetChapterUnique() && questGroup.GetGroupImportant() == 1)
				{
					pageGroups.Add(questGroup);
				}
			}
		}
		pageGroups.Sort(new Comparison<CQuestGroup>(CQuestManager.AscendingQuestPage));
		// Clears the old pages before adding the new chapter's pages.
		this.m_DropDownList_2.Clear();
		foreach (CQuestGroup pageGroup in pageGroups)
		{
			UnityForms.ListItem pageItem = new UnityForms.ListItem();
			string pageSuffix = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
			string pageName = pageGroup.GetPageNum() + pageSuffix;
			pageItem.SetColumnStr(0, pageName);
			pageItem.Key = pageGroup;
			this.m_DropDownList_2.Add(pageItem);
		}
		this.m_DropDownList_2.SetViewArea(5);
		this.m_DropDownList_2.RepositionItems();
		this.m_DropDownList_2.SetFirstItem();
		// The page list can be empty, so the group may become null; SetDrama then shows an empty
		// list.
		UnityForms.ListItem selectedPageItem = (this.m_DropDownList_2.SelectedItem != null) ? (this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem) : null;
		this.m_CurQuestGroup = (selectedPageItem != null) ? (selectedPageItem.Key as CQuestGroup) : null;
		this.SetDrama();
	}

	private void DropDownList_QuestPageChange(IUIObject obj)
	{
		UnityForms.ListItem listItem = this.m_DropDownList_2.SelectedItem.Data as UnityForms.ListItem;
		this.m_CurQuestGroup = (listItem.Key as CQuestGroup);
		// The chapter is looked up again from the group. If that fails, the method returns without
		// redrawing, although m_CurQuestGroup has already changed.
		this.m_CurQuestChapter = NrTSingleton<CQuestManager>.Instance.GetChapter(this.m_CurQuestGroup.GetChapterUnique());
		if (this.m_CurQuestChapter == null)
		{
			return;
		}
		this.SetDrama();
	}

	private void SetDrama()
	{
		// The list is cleared before the null check, so having no group still leaves the list
		// empty.
		this.m_NewListBox_NewListBox28.Clear();
		if (this.m_CurQuestGroup == null)
		{
			return;
		}
		string chapterSuffix = NrTSingleton<TableText>.Instance.GetText("Interface", "667");
		string pageSuffix = NrTSingleton<TableText>.Instance.GetText("Interface", "666");
		// Chapter 200 shows fixed text in place of a chapter number; for example, chapter 3 page 2
		// shows "3", the chapter suffix, " 2", the page suffix, then the group title.
		if (this.m_CurQuestGroup.GetChapterUnique() == 200)
		{
			this.m_Quest_Info_Name.Text = string.Format("{0} {1}{2} {3}", new object[]
			{
				NrTSingleton<TableText>.Instance.GetText("Interface", "3352"),
				this.m_CurQuestGroup.GetPageNum(),
				pageSuffix,
				this.m_CurQuestGroup.GetGroupTitle()
			});
		}
		else
		{
			this.m_Quest_Info_Name.Text = string.Format("{0}{1} {2}{3} {4}", new object[]
			{
				this.m_CurQuestGroup.GetChapterUnique().ToString(),
				chapterSuffix,
				this.m_CurQuestGroup.GetPageNum(),
				pageSuffix,
				this.m_CurQuestGroup.GetGroupTitle()
			});
		}
		// Drama names come from the chapter unique and the page number of the current group.
		string[] gameDramaName = NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaName(this.m_CurQuestChapter.i16QuestChapterUnique, this.m_CurQuestGroup.GetPageNum());
		for (int i = 0; i < gameDramaName.Length; i++)
		{
			string dramaKey = gameDramaName[i];
			// A drama counts as shown if it was watched, or if the group's completion record has
			// bCleared equal to 1.
			bool showDrama = NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama(dramaKey);
			if (!showDrama)
			{
				USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(this.m_CurQuestGroup.GetGroupUnique());
				if (completeQuestInfo != null)
				{
					if (completeQuestInfo.bCleared == 1)
					{
						showDrama = true;
					}
				}
			}
			// The drama key "51" is listed even when neither condition holds.
			if (showDrama || dramaKey.Equals("51"))
			{
				UnityForms.NewListItem newListItem = new UnityForms.NewListItem(this.m_NewListBox_NewListBox28.ColumnNum);
				string value = string.Format("{0}{1}", this.m_1202, NrTSingleton<NrGameDramaManager>.Instance.GetGameDramaTitle(dramaKey));
				// The drama key is stored as the button's data in column 1, and column 2 holds the
				// coloured title.
				newListItem.SetListItemData(1, string.Empty, "Win_I_WarriorChArr", dramaKey, new EZValueChangedDelegate(this.BtnClickViewDrama));
				newListItem.SetListItemData(2, value);
				this.m_NewListBox_NewListBox28.Add(newListItem);
			}
		}
		this.m_NewListBox_NewListBox28.RepositionItems();
	}

	private void BtnClickViewDrama(IUIObject obj)
	{
		// Reads back the key stored by SetListItemData; a null key is ignored.
		string dramaKey = ((IEZDragDrop)obj).Data as string;
		if (dramaKey != null)
		{
			NrTSingleton<NrGameDramaManager>.Instance.MoveGameDrama(dramaKey);
		}
	}
}
