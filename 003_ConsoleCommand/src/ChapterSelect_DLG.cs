/*
 * Runs a mobile chapter-select dialog that shows two quest chapters per page, each with a title, a
 * three-grade difficulty drop-down and a recommended marker, and lets the player start or reset
 * the selected chapter at a chosen grade. SetComponent binds the controls, works out the page
 * count, picks a start page and calls SetCurPage to fill the two slots. The paging, select and
 * drop-down handlers all write the shared m_i16CurChapter and m_i32SelGrade, and SetReward
 * recomputes m_i64Cost and the cost and level labels from those two fields. OnReset sends a start
 * request (packet 14039) when the chapter's first group has no completion record, and otherwise a
 * reset request (packet 14011), each after one or more confirmation boxes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityForms;

public class ChapterSelect_DLG : EzForm
{
	/// <summary>
	/// Loads the mobile layout into this form through the ref argument, then fixes the dialog in
	/// place, centers it and shows a dark backdrop behind it.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UOT_MOBILE, ref form, "QuestList/DLG_ChapterSelect_mobile", G_ID.CHAPTERSELECT_DLG, true);
		this.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	/// <summary>
	/// Looks up each control by its layout name and wires the handlers. It then sizes the page
	/// count and gives each slot one ButtonTempInfo. CheckRecommenedQuest runs before SetCurPage
	/// because it may change m_i32CurPage, and SetCurPage reads that page.
	/// </summary>
	public override void SetComponent()
	{
		this.m_Label_tltle[0] = (base.GetControl("Label_tltle01") as Label);
		this.m_Label_tltle[1] = (base.GetControl("Label_tltle02") as Label);
		this.m_DrawTexture_clear[0] = (base.GetControl("DrawTexture_clear01") as DrawTexture);
		this.m_DrawTexture_clear[1] = (base.GetControl("DrawTexture_clear02") as DrawTexture);
		this.m_DrawTexture_Portrait[0] = (base.GetControl("DrawTexture_Portrait01") as DrawTexture);
		this.m_DrawTexture_Portrait[1] = (base.GetControl("DrawTexture_Portrait02") as DrawTexture);

		this.m_Box_Select[0] = (base.GetControl("Box_Select01") as Box);
		this.m_Box_Select[1] = (base.GetControl("Box_Select02") as Box);
		this.m_Button_SelectCh[0] = (base.GetControl("Button_Select01") as Button);
		this.m_Button_SelectCh[1] = (base.GetControl("Button_Select02") as Button);
		// Both slot buttons share OnSelect; the handler tells them apart by the index stored in
		// each button's ButtonTempInfo.
		this.m_Button_SelectCh[0].Click += this.OnSelect;
		this.m_Button_SelectCh[1].Click += this.OnSelect;
		this.m_ChapterSelect_DropDownList[0] = (base.GetControl("ChapterSelect_DropDownList1") as DropDownList);
		this.m_ChapterSelect_DropDownList[1] = (base.GetControl("ChapterSelect_DropDownList2") as DropDownList);
		this.m_ChapterSelect_DropDownList[0].AddValueChangedDelegate(new EZValueChangedDelegate(this.OnDown));
		this.m_ChapterSelect_DropDownList[1].AddValueChangedDelegate(new EZValueChangedDelegate(this.OnDown));
		this.m_Label_48 = (base.GetControl("Label_48") as Label);
		this.m_Button_Select = (base.GetControl("Button_Select") as Button);
		this.m_Button_Select.Click += this.OnReset;
		this.m_ChapterSelect_nextpage = (base.GetControl("ChapterSelect_nextpage") as Button);
		this.m_ChapterSelect_backpage = (base.GetControl("ChapterSelect_backpage") as Button);
		this.m_Label_51 = (base.GetControl("Label_51") as Label);
		this.m_ChapterSelect_nextpage.Click += this.OnNextPage;
		this.m_ChapterSelect_backpage.Click += this.OnBackPage;
		this.m_Button_Info = (base.GetControl("Button_Info") as Button);
		this.m_Button_Info.Click += this.OnInfo;
		this.m_DrawTexture_recommend[0] = (base.GetControl("DrawTexture_recommend1") as DrawTexture);
		this.m_DrawTexture_recommend[1] = (base.GetControl("DrawTexture_recommend2") as DrawTexture);
		for (int i = 0; i < ChapterSelect_DLG.MENU_NUM_MAX; i++)
		{
			this.m_DrawTexture_recommend[i].Visible = false;
		}
		for (int j = 0; j < ChapterSelect_DLG.MENU_NUM_MAX; j++)
		{
			// Three columns and three visible rows match the three grade items that SetGrade adds
			// to each list.
			this.m_ChapterSelect_DropDownList[j].ColumnNum = 3;
			this.m_ChapterSelect_DropDownList[j].SetViewArea(3);
		}
		Dictionary<short, QUEST_CHAPTER> hashQuestChapter = NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter();
		// One chapter is left out of paging, and the rest fill two per page with a partial page
		// rounded up. For example, 8 chapters give 7 paged, 7 / 2 = 3 pages plus 1 for the
		// leftover, so 4. A single chapter gives 0 paged, which the check below raises to 1, with
		// no leftover.
		int pagedChapterCount = hashQuestChapter.Count - 1;
		this.m_i32MaxPage = pagedChapterCount / 2;
		if (pagedChapterCount < 2)
		{
			this.m_i32MaxPage = 1;
		}
		int leftoverChapters = pagedChapterCount % 2;
		if (leftoverChapters > 0)
		{
			this.m_i32MaxPage++;
		}
		// The first slot starts highlighted; OnSelect and OnDown move the highlight later.
		this.m_Box_Select[0].Visible = true;
		this.m_Box_Select[1].Visible = false;
		// The same ButtonTempInfo object is set on a slot's button and on its drop-down. OnSelect
		// reads it through the button and OnDown reads it through the list, so SetCurPage's
		// changes reach both handlers.
		for (int k = 0; k < ChapterSelect_DLG.MENU_NUM_MAX; k++)
		{
			ButtonTempInfo buttonTempInfo = new ButtonTempInfo();
			this.m_Button_SelectCh[k].data = buttonTempInfo;
			this.m_ChapterSelect_DropDownList[k].TempData = buttonTempInfo;
		}
		this.CheckRecommenedQuest();
		this.SetCurPage();
	}

	/// <summary>
	/// First clears both slots. A chapter unique and index of -1 mark a slot as empty, and OnSelect
	/// and OnDown ignore such a slot. It then walks the chapters in key order and counts each one
	/// it shows, or could show, in chapterIndex. Only chapters whose index falls inside the current
	/// page window are written into the next free slot.
	/// </summary>
	private void SetCurPage()
	{
		Dictionary<short, QUEST_CHAPTER> hashQuestChapter = NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter();
		int chapterIndex = 0;
		int slot = 0;
		for (int i = 0; i < ChapterSelect_DLG.MENU_NUM_MAX; i++)
		{
			this.m_Label_tltle[i].Text = string.Empty;
			this.m_DrawTexture_clear[i].Visible = false;
			ButtonTempInfo buttonTempInfo = this.m_Button_SelectCh[i].data as ButtonTempInfo;
			buttonTempInfo.i16ChapterUnique = -1;
			buttonTempInfo.index = -1;
			this.m_Button_SelectCh[i].data = buttonTempInfo;
			this.m_ChapterSelect_DropDownList[i].TempData = buttonTempInfo;
			this.m_DrawTexture_recommend[i].Visible = false;
			this.m_DrawTexture_Portrait[i].Visible = false;
		}
		// Without user character 1 the method returns here, so both slots stay empty.
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		// Only keys 1 through Count are probed; a gap in the keys is skipped, and any key above
		// Count is not visited.
		for (short chapterKey = 1; chapterKey < (short)(hashQuestChapter.Count + 1); chapterKey += 1)
		{
			if (hashQuestChapter.ContainsKey(chapterKey))
			{
				QUEST_CHAPTER quest_CHAPTER = hashQuestChapter[chapterKey];
				if (quest_CHAPTER != null)
				{
					// Chapter unique 200 is never shown and never counted in chapterIndex, so it
					// takes no page position.
					if (quest_CHAPTER.i16QuestChapterUnique != 200)
					{
						// The window admits indices CurPage*2-2 through CurPage*2, three values;
						// the slot >= 2 break below caps it at two slots. Page 2 takes indices 2
						// and 3 (index 4 hits the break).
						if (chapterIndex >= this.m_i32CurPage * 2 - 2 && chapterIndex <= this.m_i32CurPage * 2)
						{
							if (slot >= 2)
							{
								break;
							}
							// The title reads as the chapter unique, then the CHAPTER table text,
							// then the chapter title.
							this.m_Label_tltle[slot].Text = string.Format("{0}{1} {2}", quest_CHAPTER.i16QuestChapterUnique, this.CHAPTER, quest_CHAPTER.GetChapterTitle());
							ButtonTempInfo slotInfo = this.m_Button_SelectCh[slot].data as ButtonTempInfo;
							slotInfo.i16ChapterUnique = quest_CHAPTER.i16QuestChapterUnique;
							slotInfo.index = slot;
							CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(quest_CHAPTER.i16QuestChapterUnique);
							if (firstQuestInChapter == null)
							{
								// Skipping here leaves slot unchanged, so the next chapter reuses
								// this slot, but chapterIndex is also not advanced, so the slot's title and
								// unique stay set from this chapter until overwritten.
								continue;
							}
							short maxRecommendLevel = 0;
							short minRecommendLevel = 0;
							int grade = 1;
							// Players at or below RECOMMEND_LEVEL (25) are matched against grade 1
							// levels, and higher players against grade 2 levels. The band runs
							// from the first quest's level to that level plus 5. For example, a
							// grade 1 level of 20 and a player level of 23 fall inside 20..25, so
							// the marker shows with grade 1. A level-30 player with a grade 2
							// level of 28 falls inside 28..33 and gets grade 2. Outside the band
							// the grade falls back to 1.
							if (ChapterSelect_DLG.RECOMMEND_LEVEL >= nrCharUser.GetLevel())
							{
								maxRecommendLevel = (short)(firstQuestInChapter.GetQuestLevel(0) + 5);
								minRecommendLevel = firstQuestInChapter.GetQuestLevel(0);
								grade = 1;
							}
							else
							{
								maxRecommendLevel = (short)(firstQuestInChapter.GetQuestLevel(1) + 5);
								minRecommendLevel = firstQuestInChapter.GetQuestLevel(1);
								grade = 2;
							}
							if (nrCharUser.GetLevel() <= maxRecommendLevel && nrCharUser.GetLevel() >= minRecommendLevel)
							{
								this.m_DrawTexture_recommend[slot].Visible = true;
							}
							else
							{
								grade = 1;
							}
							int openExtraGrades = 1;
							// With openExtraGrades = 1 this only fires for grade 3 or higher, which the
							// branches above never produce, so grades 1 and 2 pass through
							// unchanged.
							if (openExtraGrades + 1 < grade)
							{
								this.m_DrawTexture_recommend[slot].Visible = false;
								grade = 1;
							}
							// Each filled slot overwrites m_i32SelGrade, so after the loop it
							// holds the grade of the last filled slot. The OnSelect call made
							// after paging then sets it again from slot 0.
							this.m_i32SelGrade = grade;
							slotInfo.i32Grade = grade;
							this.m_Button_SelectCh[slot].data = slotInfo;
							this.m_ChapterSelect_DropDownList[slot].TempData = slotInfo;
							// SetGrade rebuilds this slot's list and ends by calling SetReward,
							// which reads m_i16CurChapter rather than this slot's chapter.
							this.SetGrade(this.m_ChapterSelect_DropDownList[slot], slotInfo, grade);
							this.BundleDownload(this.m_DrawTexture_Portrait[slot], quest_CHAPTER.i16QuestChapterUnique);
							slot++;
						}
						// Chapters before and after the page window are also counted, which is how
						// the window is located.
						chapterIndex++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances one page but stays at m_i32MaxPage. It refills the slots in either case, then
	/// selects slot 0 so that the highlight, current chapter and grade follow the new page.
	/// </summary>
	private void OnNextPage(IUIObject obj)
	{
		this.m_i32CurPage++;
		if (this.m_i32MaxPage < this.m_i32CurPage)
		{
			this.m_i32CurPage--;
		}
		this.SetCurPage();
		// If slot 0 came out empty, OnSelect only hides both highlights and returns, so the
		// current chapter keeps its old value.
		this.OnSelect(this.m_Button_SelectCh[0]);
	}

	/// <summary>
	/// Steps back one page but never below page 1, then refreshes and selects slot 0 as OnNextPage
	/// does.
	/// </summary>
	private void OnBackPage(IUIObject obj)
	{
		this.m_i32CurPage--;
		if (0 >= this.m_i32CurPage)
		{
			this.m_i32CurPage++;
		}
		this.SetCurPage();
		this.OnSelect(this.m_Button_SelectCh[0]);
	}

	/// <summary>
	/// Hides both highlights first. For a Button that carries a filled ButtonTempInfo, it makes
	/// that slot's chapter current and highlights the slot by its stored index. It syncs the
	/// drop-down to the stored grade and then refreshes the reward labels. An object that is not a
	/// Button goes straight to SetReward.
	/// </summary>
	private void OnSelect(IUIObject obj)
	{
		for (int i = 0; i < ChapterSelect_DLG.MENU_NUM_MAX; i++)
		{
			this.m_Box_Select[i].Visible = false;
		}
		Button button = obj as Button;
		if (button != null)
		{
			ButtonTempInfo buttonTempInfo = button.data as ButtonTempInfo;
			if (buttonTempInfo == null)
			{
				return;
			}
			if (buttonTempInfo.i16ChapterUnique == -1)
			{
				return;
			}
			this.m_i16CurChapter = buttonTempInfo.i16ChapterUnique;
			this.m_Box_Select[buttonTempInfo.index].Visible = true;
			// Grades are 1-based and list indices are 0-based, so grade 2 selects item 1.
			this.m_ChapterSelect_DropDownList[buttonTempInfo.index].SetIndex(buttonTempInfo.i32Grade - 1);
			this.m_i32SelGrade = buttonTempInfo.i32Grade;
		}
		this.SetReward();
	}

	/// <summary>
	/// Opens the info dialog for the current chapter and grade; nothing happens if the form does
	/// not load as a ChapterSelect_Info_DLG.
	/// </summary>
	private void OnInfo(IUIObject obj)
	{
		ChapterSelect_Info_DLG chapterSelect_Info_DLG = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.CHAPTERSELECT_INFO_DLG) as ChapterSelect_Info_DLG;
		if (chapterSelect_Info_DLG != null)
		{
			chapterSelect_Info_DLG.SetInfo(this.m_i16CurChapter, this.m_i32SelGrade);
			chapterSelect_Info_DLG.Show();
		}
	}

	/// <summary>
	/// Fills the drop-down with three grades. openExtraGrades counts leading grades whose i32ChapterStart is 0,
	/// capped at 1, so case 2/3 cannot be reached while openExtraGrades starts at 1. With no limit info, openExtraGrades
	/// stays 1 and only grade 3 shows as unavailable.
	/// </summary>
	private void SetGrade(DropDownList uiDropDownlist, ButtonTempInfo info, int i32RecommendedGrade)
	{
		int openExtraGrades = 1;
		QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(info.i16ChapterUnique);
		if (questResetLimitInfo != null)
		{
			int notStartedGrades = 0;
			for (int i = 0; i < 3; i++)
			{
				// Stops at the first nonzero entry: {0,0,1} gives notStartedGrades = 2, {1,...} gives 0.
				if (questResetLimitInfo.i32ChapterStart[i] == 0)
				{
					notStartedGrades = i + 1;
				}
				else
				{
					break;
				}
			}
			if (openExtraGrades > notStartedGrades)
			{
				openExtraGrades = notStartedGrades;
			}
		}
		string levelText = NrTSingleton<TableText>.Instance.GetText("Interface", "3480");
		uiDropDownlist.Clear();
		CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(info.i16ChapterUnique);
		// With no first quest the list stays empty after Clear, and SetReward is not called.
		if (firstQuestInChapter == null)
		{
			return;
		}
		// Each item's Key equals its grade (1, 2, 3), and OnDown reads the chosen grade back from
		// this Key.
		ListItem basicItem = new ListItem();
		basicItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.ENABLE_BASIC, levelText, firstQuestInChapter.GetQuestLevel(0)));
		basicItem.Key = 1;
		uiDropDownlist.Add(basicItem);
		switch (openExtraGrades)
		{
		case 0:
		{
			ListItem midItem = new ListItem();
			midItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.UNABLE_MID, levelText, firstQuestInChapter.GetQuestLevel(1)));
			midItem.Key = 2;
			uiDropDownlist.Add(midItem);
			ListItem proItem = new ListItem();
			proItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.UNABLE_PRO, levelText, firstQuestInChapter.GetQuestLevel(2)));
			proItem.Key = 3;
			uiDropDownlist.Add(proItem);
			break;
		}
		case 1:
		{
			ListItem midItem = new ListItem();
			midItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.ENABLE_MID, levelText, firstQuestInChapter.GetQuestLevel(1)));
			midItem.Key = 2;
			uiDropDownlist.Add(midItem);
			ListItem proItem = new ListItem();
			proItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.UNABLE_PRO, levelText, firstQuestInChapter.GetQuestLevel(2)));
			proItem.Key = 3;
			uiDropDownlist.Add(proItem);
			break;
		}
		case 2:
		case 3:
		{
			ListItem midItem = new ListItem();
			midItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.ENABLE_MID, levelText, firstQuestInChapter.GetQuestLevel(1)));
			midItem.Key = 2;
			uiDropDownlist.Add(midItem);
			ListItem proItem = new ListItem();
			proItem.SetColumnGUIContent(0, string.Format("{0} {1}{2}", this.ENABLE_PRO, levelText, firstQuestInChapter.GetQuestLevel(2)));
			proItem.Key = 3;
			uiDropDownlist.Add(proItem);
			break;
		}
		}
		uiDropDownlist.RepositionItems();
		// A recommended grade of 2 selects index 1; grade 1 or lower selects the first item.
		if (i32RecommendedGrade > 1)
		{
			uiDropDownlist.SetIndex(i32RecommendedGrade - 1);
		}
		else
		{
			uiDropDownlist.SetFirstItem();
		}
		this.SetReward();
	}

	/// <summary>
	/// Reads the chosen grade from the selected item's Key and moves the highlight and current
	/// chapter to this list's slot. It then validates the grade. A refused grade is reported, set
	/// back to 1 and shown back in the list. An accepted grade that differs from the character's
	/// current difficulty opens a notice box naming the grade. SetReward runs in every case that
	/// gets past the early returns.
	/// </summary>
	private void OnDown(IUIObject obj)
	{
		DropDownList dropDownList = (DropDownList)obj;
		if (obj == null)
		{
			return;
		}
		ButtonTempInfo buttonTempInfo = dropDownList.TempData as ButtonTempInfo;
		if (buttonTempInfo == null)
		{
			return;
		}
		if (buttonTempInfo.i16ChapterUnique == -1)
		{
			return;
		}
		ListItem listItem = ((IEZDragDrop)dropDownList.SelectedItem).Data as ListItem;
		this.m_i32SelGrade = (int)listItem.Key;
		bool gradeAllowed = true;
		this.m_Box_Select[0].Visible = false;
		this.m_Box_Select[1].Visible = false;
		this.m_i16CurChapter = buttonTempInfo.i16ChapterUnique;
		this.m_Box_Select[buttonTempInfo.index].Visible = true;
		int openExtraGrades = 1;
		QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_i16CurChapter);
		if (questResetLimitInfo != null)
		{
			// A grade whose i32ChapterStart entry is 1 is refused. For example, choosing grade 3
			// with entries {0,0,0} passes this test but fails the one below, because 1 + 1 < 3, so
			// only grades 1 and 2 are accepted.
			if (questResetLimitInfo.i32ChapterStart[this.m_i32SelGrade - 1] == 1)
			{
				this.m_i32SelGrade = 1;
				gradeAllowed = false;
			}
			if (openExtraGrades + 1 < this.m_i32SelGrade)
			{
				gradeAllowed = false;
				this.m_i32SelGrade = 1;
			}
		}
		else
		{
			gradeAllowed = false;
			this.m_i32SelGrade = 1;
		}
		if (!gradeAllowed)
		{
			string refusedMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "454");
			Main_UI_SystemMessage.ADDMessage(refusedMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
			dropDownList.SetIndex(this.m_i32SelGrade - 1);
		}
		else
		{
			// If the grade equals the current difficulty, no box is shown.
			if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
			{
				string difficultyFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
				string difficultyMessage = string.Empty;
				if (this.m_i32SelGrade == 1)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3362")
					});
				}
				else if (this.m_i32SelGrade == 2)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3363")
					});
				}
				else if (this.m_i32SelGrade == 3)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3364")
					});
				}
				// On_Ok2 and ShowLastMsgBox are given to the box as its two callbacks, and the
				// chapter unique is passed as its object.
				MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok2), null, new Action<MsgBoxUI, object>(this.ShowLastMsgBox), this.m_i16CurChapter, string.Empty, difficultyMessage);
			}
		}
		this.SetReward();
	}

	/// <summary>
	/// Does nothing while no chapter is current (unique 0 or lower), and refuses grade 3 with a
	/// notice. It needs reset-limit info, group 1 of the chapter and the chapter itself, and
	/// returns silently if any is missing. The completion record of that group then picks between
	/// starting the chapter and resetting it.
	/// </summary>
	private void OnReset(IUIObject obj)
	{
		if (0 >= this.m_i16CurChapter)
		{
			return;
		}
		int openExtraGrades = 1;
		if (openExtraGrades + 1 < this.m_i32SelGrade)
		{
			string refusedMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "454");
			Main_UI_SystemMessage.ADDMessage(refusedMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
			return;
		}
		QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_i16CurChapter);
		if (questResetLimitInfo == null)
		{
			return;
		}
		CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroup(this.m_i16CurChapter, 1);
		if (questGroup == null)
		{
			return;
		}
		QUEST_CHAPTER chapter = NrTSingleton<CQuestManager>.Instance.GetChapter(this.m_i16CurChapter);
		if (chapter == null)
		{
			return;
		}
		// Completion is looked up by the group unique of the chapter's group 1, not by the chapter
		// unique.
		USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
		if (completeQuestInfo == null)
		{
			// Start path: a grade already marked as started (entry 1) returns without a message.
			if (questResetLimitInfo.i32ChapterStart[this.m_i32SelGrade - 1] == 1)
			{
				return;
			}
			CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_i16CurChapter);
			if (firstQuestInChapter == null)
			{
				return;
			}
			NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			if (nrCharUser == null)
			{
				return;
			}
			// The first quest's level at the chosen grade must not exceed the player's level. For
			// example, a grade 2 level of 30 against a player level of 28 posts notice 2396 and
			// stops.
			if (firstQuestInChapter.GetQuestLevel(this.m_i32SelGrade - 1) > nrCharUser.GetLevel())
			{
				string lowLevelMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2396");
				Main_UI_SystemMessage.ADDMessage(lowLevelMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
				return;
			}
			string startFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "607");
			string startMessage = string.Empty;
			if (this.m_i32SelGrade == 1)
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startMessage, new object[]
				{
					startFormat,
					"count",
					this.m_i16CurChapter,
					"targetname1",
					chapter.GetChapterTitle(),
					"targetname2",
					NrTSingleton<TableText>.Instance.GetText("Interface", "3362")
				});
			}
			else if (this.m_i32SelGrade == 2)
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startMessage, new object[]
				{
					startFormat,
					"count",
					this.m_i16CurChapter,
					"targetname1",
					chapter.GetChapterTitle(),
					"targetname2",
					NrTSingleton<TableText>.Instance.GetText("Interface", "3363")
				});
			}
			else if (this.m_i32SelGrade == 3)
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startMessage, new object[]
				{
					startFormat,
					"count",
					this.m_i16CurChapter,
					"targetname1",
					chapter.GetChapterTitle(),
					"targetname2",
					NrTSingleton<TableText>.Instance.GetText("Interface", "3364")
				});
			}
			// The first quest is handed to the box as its object; On_ChapterSelect needs a CQuest
			// there and sends nothing otherwise.
			MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_ChapterSelect), firstQuestInChapter, null, this.m_i16CurChapter, string.Empty, startMessage);
		}
		else
		{
			// Reset path: CheckResetCondition posts its own notices when it fails. A grade already
			// reset (i32IsReset entry 1) is refused with notice 2405.
			if (!this.CheckResetCondition())
			{
				return;
			}
			if (questResetLimitInfo.i32IsReset[this.m_i32SelGrade - 1] == 1)
			{
				string alreadyResetMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2405");
				Main_UI_SystemMessage.ADDMessage(alreadyResetMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
				return;
			}
			if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
			{
				string difficultyFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
				string difficultyMessage = string.Empty;
				if (this.m_i32SelGrade == 1)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3362")
					});
				}
				else if (this.m_i32SelGrade == 2)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3363")
					});
				}
				else if (this.m_i32SelGrade == 3)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyMessage, new object[]
					{
						difficultyFormat,
						"count",
						NrTSingleton<TableText>.Instance.GetText("Interface", "3364")
					});
				}
				// When the grade differs from the current difficulty, a notice naming the grade
				// comes first, and its callback opens the final confirmation. Otherwise the
				// confirmation opens directly below.
				MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.ShowLastMsgBox), null, null, this.m_i16CurChapter, string.Empty, difficultyMessage);
				return;
			}
			this.ShowLastMsgBox(null, null);
		}
	}

	/// <summary>
	/// resetCount is fixed at 0, so the count notice always shows 1 and the count check never fails. The
	/// chapter must exist in the quest system and money must cover m_i64Cost, which is the value
	/// last computed by SetReward.
	/// </summary>
	private bool CheckResetCondition()
	{
		long resetCount = 0L;
		if (resetCount >= 3L)
		{
			string countFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "2395");
			string countMessage = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countMessage, new object[]
			{
				countFormat,
				"count",
				resetCount
			});
			Main_UI_SystemMessage.ADDMessage(countMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
		}
		else
		{
			string countFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "2395");
			string countMessage = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countMessage, new object[]
			{
				countFormat,
				"count",
				resetCount + 1L
			});
			Main_UI_SystemMessage.ADDMessage(countMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
		}
		if (resetCount >= 3L)
		{
			return false;
		}
		if (!NrTSingleton<NrQuestSystem>.Instance.IsExistChapter(this.m_i16CurChapter))
		{
			string noChapterMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "657");
			Main_UI_SystemMessage.ADDMessage(noChapterMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
			return false;
		}
		if (NrTSingleton<NrCharacterManager>.Instance.Get_Money() < this.m_i64Cost)
		{
			string noMoneyMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "102");
			Main_UI_SystemMessage.ADDMessage(noMoneyMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds the final OK/Cancel confirmation from the current chapter, the grade number and the
	/// first quest's title, which is empty if the chapter has no first quest. On_Ok is its
	/// callback.
	/// </summary>
	private void ShowLastMsgBox(MsgBoxUI a_cthis, object a_oObject)
	{
		string title = NrTSingleton<TableText>.Instance.GetText("Interface", "658");
		string messageFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "63");
		CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_i16CurChapter);
		string questTitle = string.Empty;
		if (firstQuestInChapter != null)
		{
			questTitle = firstQuestInChapter.GetQuestTitle();
		}
		string message = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
		{
			messageFormat,
			"count1",
			this.m_i16CurChapter,
			"count2",
			this.m_i32SelGrade,
			"Targetname1",
			questTitle
		});
		MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok), this.m_i16CurChapter, title, message, eMsgType.MB_OK_CANCEL);
	}

	/// <summary>
	/// Sends the reset request. Chapter and grade are read from the fields when On_Ok runs, not
	/// when the box was built.
	/// </summary>
	private void On_Ok(MsgBoxUI a_cthis, object a_oObject)
	{
		PROTOCOL.GAME.GS_QUEST_RESET_REQ gs_QUEST_RESET_REQ = new PROTOCOL.GAME.GS_QUEST_RESET_REQ();
		gs_QUEST_RESET_REQ.i16CharUnique = this.m_shCharUnique;
		gs_QUEST_RESET_REQ.i16ChapterUnique = this.m_i16CurChapter;
		gs_QUEST_RESET_REQ.i32SelGrade = this.m_i32SelGrade;
		PROTOCOL.SendPacket.GetInstance().SendObject(14011, gs_QUEST_RESET_REQ);
	}

	private void On_Ok2(MsgBoxUI a_cthis, object a_oObject)
	{
	}

	/// <summary>
	/// Sends the chapter-start request with the quest's unique, copied into the packet's string
	/// field by TKString.StringChar, and the selected grade, then closes the dialog.
	/// </summary>
	private void On_ChapterSelect(MsgBoxUI a_cthis, object a_oObject)
	{
		CQuest cQuest = a_oObject as CQuest;
		if (cQuest == null)
		{
			return;
		}
		PROTOCOL.GAME.GS_QUEST_CHAPTER_SELECT_REQ gs_QUEST_CHAPTER_SELECT_REQ = new PROTOCOL.GAME.GS_QUEST_CHAPTER_SELECT_REQ();
		TKString.StringChar(cQuest.GetQuestUnique(), ref gs_QUEST_CHAPTER_SELECT_REQ.strQuestUnique);
		gs_QUEST_CHAPTER_SELECT_REQ.i32Grade = this.m_i32SelGrade;
		PROTOCOL.SendPacket.GetInstance().SendObject(14039, gs_QUEST_CHAPTER_SELECT_REQ);
		base.Close();
	}

	/// <summary>
	/// m_i64Cost comes from the price table for the current chapter and grade. It is forced to 0
	/// when the quest system has no completion record keyed by the chapter unique. A cost of 0
	/// shows interface text 3365 instead of a number. CheckResetCondition compares money against
	/// this value, so it reflects the last chapter or grade change that went through SetReward.
	/// </summary>
	private void SetReward()
	{
		this.m_i64Cost = NrTSingleton<CQuestManager>.Instance.GetChapterResetPrice(this.m_i16CurChapter, this.m_i32SelGrade);
		USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(this.m_i16CurChapter);
		if (completeQuestInfo == null)
		{
			this.m_i64Cost = 0L;
		}
		if (this.m_i64Cost == 0L)
		{
			this.m_Label_48.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3365");
		}
		else
		{
			this.m_Label_48.Text = ANNUALIZED.Convert(this.m_i64Cost);
		}
		CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_i16CurChapter);
		if (firstQuestInChapter != null)
		{
			// The level label shows the first quest's level at the selected grade, using index
			// grade - 1.
			short questLevel = firstQuestInChapter.GetQuestLevel(this.m_i32SelGrade - 1);
			this.m_Label_51.Text = questLevel.ToString();
		}
	}

	/// <summary>
	/// Walks the same chapter keys as SetCurPage. At the first key that passes the level test, it
	/// sets the start page to key / 2 + 1 under integer division, so key 3 gives page 2. If no key
	/// passes, m_i32CurPage keeps its value.
	/// </summary>
	private void CheckRecommenedQuest()
	{
		Dictionary<short, QUEST_CHAPTER> hashQuestChapter = NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter();
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		for (short chapterKey = 1; chapterKey < (short)(hashQuestChapter.Count + 1); chapterKey += 1)
		{
			if (hashQuestChapter.ContainsKey(chapterKey))
			{
				QUEST_CHAPTER quest_CHAPTER = hashQuestChapter[chapterKey];
				if (quest_CHAPTER != null)
				{
					if (quest_CHAPTER.i16QuestChapterUnique != 200)
					{
						CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_i16CurChapter);
						if (firstQuestInChapter != null)
						{
							short maxRecommendLevel = (short)(firstQuestInChapter.GetQuestLevel(2) + 5);
							short questLevel = firstQuestInChapter.GetQuestLevel(2);
							if (nrCharUser.GetLevel() >= maxRecommendLevel && nrCharUser.GetLevel() <= questLevel)
							{
								this.m_i32CurPage = chapterKey / 2 + 1;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the chapter portrait's asset-bundle path for Android, iPhone or other platforms. The
	/// unique is formatted with at least two digits, so 5 becomes "05" and 12 stays "12".
	/// </summary>
	public void BundleDownload(DrawTexture Portrait, short i16ChapterUnique)
	{
		string bundlePath = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			bundlePath = string.Format("bundle/ui_image/chapterImg_{0}_mobile_and.assetbundle", i16ChapterUnique.ToString("0#"));
		}
		else if (TsPlatform.IsIPhone)
		{
			bundlePath = string.Format("bundle/ui_image/chapterImg_{0}_mobile_ios.assetbundle", i16ChapterUnique.ToString("0#"));
		}
		else
		{
			bundlePath = string.Format("bundle/ui_image/chapterImg_{0}.assetbundle", i16ChapterUnique.ToString("0#"));
		}
	}

	/// <summary>
	/// Two chapter slots per page; every per-slot control array below has this length.
	/// </summary>
	private const int MENU_NUM_MAX = 2;

	private UnityForms.Label[] m_Label_tltle = new UnityForms.Label[2];

	private UnityForms.DrawTexture[] m_DrawTexture_clear = new UnityForms.DrawTexture[2];

	private UnityForms.Box[] m_Box_Select = new UnityForms.Box[2];

	private UnityForms.DropDownList[] m_ChapterSelect_DropDownList = new UnityForms.DropDownList[2];

	private UnityForms.Button[] m_Button_SelectCh = new UnityForms.Button[2];

	private UnityForms.DrawTexture[] m_DrawTexture_Portrait = new UnityForms.DrawTexture[2];

	private UnityForms.Label m_Label_45;

	private UnityForms.Label m_Label_46;

	private UnityForms.Label m_Label_48;

	private UnityForms.Button m_Button_Select;

	private UnityForms.Button m_ChapterSelect_nextpage;

	private UnityForms.Button m_ChapterSelect_backpage;

	private UnityForms.Label m_Label_51;

	/// <summary>
	/// Current page, starting at 1 and kept within 1..m_i32MaxPage by the paging handlers.
	/// </summary>
	private int m_i32CurPage = 1;

	private int m_i32MaxPage = 1;

	/// <summary>
	/// Chapter the actions apply to; OnReset does nothing while it is 0 or lower.
	/// </summary>
	private short m_i16CurChapter = 1;

	private short m_shCharUnique;

	/// <summary>
	/// Selected grade, 1 to 3; it is used as grade - 1 to index the per-grade arrays and quest
	/// levels.
	/// </summary>
	private int m_i32SelGrade = 1;

	/// <summary>
	/// Last cost computed by SetReward, read by CheckResetCondition.
	/// </summary>
	private long m_i64Cost;

	private UnityForms.Button m_Button_Info;

	/// <summary>
	/// Each grade label is a text color code followed by the grade name, built once when the dialog
	/// object is constructed. The ENABLE and UNABLE variants of a grade differ only in the color
	/// code.
	/// </summary>
	private string ENABLE_BASIC = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), NrTSingleton<TableText>.Instance.GetText("Interface", "3362"));

	private string ENABLE_MID = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), NrTSingleton<TableText>.Instance.GetText("Interface", "3363"));

	private string ENABLE_PRO = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1108"), NrTSingleton<TableText>.Instance.GetText("Interface", "3364"));

	private string UNABLE_MID = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1101"), NrTSingleton<TableText>.Instance.GetText("Interface", "3363"));

	private string UNABLE_PRO = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1101"), NrTSingleton<TableText>.Instance.GetText("Interface", "3364"));

	private string CHAPTER = NrTSingleton<TableText>.Instance.GetText("Interface", "667");

	private const short RECOMMENDED_QUEST_LEVEL_TERM = 2;

	private const short RECOMMEND_LEVEL = 25;

	private UnityForms.DrawTexture[] m_DrawTexture_recommend = new UnityForms.DrawTexture[2];

	private enum CHAPTER_GENERAL_KIND
	{
		CHAPTER_GENERAL_KIND_1,
		CHAPTER_GENERAL_KIND_2,
		CHAPTER_GENERAL_KIND_3,
		CHAPTER_GENERAL_KIND_4,
		CHAPTER_GENERAL_KIND_5,
		CHAPTER_GENERAL_KIND_6,
		CHAPTER_GENERAL_KIND_7,
		CHAPTER_GENERAL_KIND_8,
		CHAPTER_GENERAL_KIND_9,
		CHAPTER_GENERAL_KIND_10
	}
}
