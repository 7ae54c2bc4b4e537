/// <summary>
/// Shows the rewards for one quest chapter at one grade, and the characters that chapter's quests
/// hand out. InitializeComponent loads the layout, and SetComponent binds the controls and defines
/// the four list columns. After both have run, SetInfo fills the dialog. It walks every quest of
/// the matching quest groups, adds up money and experience, and lists recruit characters two per
/// row. A character is held in a local pending slot until its partner arrives, and a leftover odd
/// character gets a row of its own at the end. Chapter 0 returns at once, leaving the list and
/// labels as they were.
/// </summary>
public class ChapterSelect_Info_DLG : UnityForms.EzForm
{
	private UnityForms.ListBox m_Questreset_gradeinfo_recruitlist;

	private FlashLabel m_FlashLabel_FlashLabel30;

	private UnityForms.Label m_Label_45;

	private UnityForms.Label m_Label_46;

	public void SetInfo(short i16ChapterUnique, int i32Grade)
	{
		// recruitCount starts at 1, so odd counts hold a character as pending and even counts
		// finish a row with it.
		int recruitCount = 1;
		CHARKIND_INFO pendingCharKind = null;
		long totalRewardMoney = 0L;
		long totalRewardExp = 0L;
		if (i16ChapterUnique == 0)
		{
			return;
		}
		this.m_Questreset_gradeinfo_recruitlist.Clear();
		foreach (CQuestGroup questGroup in NrTSingleton<CQuestManager>.Instance.GetQuestGroupSortList())
		{
			if (i16ChapterUnique != questGroup.GetChapterUnique())
			{
				continue;
			}
			foreach (QUEST_SORTID questSortId in questGroup.m_QuestList)
			{
				// Skips entries that are null, or whose quest unique is empty or "0".
				if (questSortId != null && !(questSortId.m_strQuestUnique == string.Empty) && !questSortId.m_strQuestUnique.Equals("0"))
				{
					CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questSortId.m_strQuestUnique);
					if (questByQuestUnique != null)
					{
						// The grade is 1-based, so grade 1 reads reward entry 0.
						QEUST_REWARD_ITEM rewardItem = questByQuestUnique.GetQuestCommon().cQuestRewardItem[i32Grade - 1];
						if (rewardItem != null)
						{
							totalRewardMoney += rewardItem.i64RewardMoney;
							totalRewardExp += rewardItem.i64RewardExp;
							CHARKIND_INFO rewardCharKind = null;
							// Each quest reward has five item slots, and each one is checked.
							for (int i = 0; i < 5; i++)
							{
								Item_Total_Info rewardItemInfo = Item_Total_Manager.Get_Instance().Get_Value(rewardItem.ItemReward[i].i64RewardItemUnique);
								if (rewardItemInfo != null)
								{
									// Only items with function code 1000016 count as recruits, and
									// their first m_laParam value is looked up as a character
									// kind.
									if (rewardItemInfo.m_byFunctions == 1000016)
									{
										rewardCharKind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO((int)rewardItemInfo.m_laParam[0]);
										if (rewardCharKind != null)
										{
											// With recruits A, B and C: count 1 holds A, count 2
											// adds row A|B and clears the slot, and count 3 holds
											// C for the leftover step below.
											if (recruitCount % 2 == 1)
											{
												pendingCharKind = rewardCharKind;
											}
											else if (recruitCount % 2 == 0)
											{
												UnityForms.ListItem rowItem = new UnityForms.ListItem();
												rowItem.SetColumnGUIContent(0, string.Empty, pendingCharKind.GetCharImg(eCHAR_IMG_TYPE.FACE));
												rowItem.SetColumnGUIContent(1, NrTSingleton<CTextParser>.Instance.GetTextColor("1202") + pendingCharKind.CHARNAME);
												rowItem.SetColumnGUIContent(2, string.Empty, rewardCharKind.GetCharImg(eCHAR_IMG_TYPE.FACE));
												rowItem.SetColumnGUIContent(3, NrTSingleton<CTextParser>.Instance.GetTextColor("1202") + rewardCharKind.CHARNAME);
												this.m_Questreset_gradeinfo_recruitlist.Add(rowItem);
												pendingCharKind = null;
											}
											// The count rises only when the character kind
											// resolves, so items that fail the lookup do not shift
											// the pairing.
											recruitCount++;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// An odd number of recruits leaves one pending character, shown alone with an empty right
		// half.
		if (pendingCharKind != null)
		{
			UnityForms.ListItem rowItem = new UnityForms.ListItem();
			rowItem.SetColumnGUIContent(0, string.Empty, pendingCharKind.GetCharImg(eCHAR_IMG_TYPE.FACE));
			rowItem.SetColumnGUIContent(1, NrTSingleton<CTextParser>.Instance.GetTextColor("1202") + pendingCharKind.CHARNAME);
			rowItem.SetColumnGUIContent(2, string.Empty, "Win_T_Transparant");
			rowItem.SetColumnGUIContent(3, string.Empty);
			this.m_Questreset_gradeinfo_recruitlist.Add(rowItem);
		}
		this.m_Label_45.Text = ANNUALIZED.Convert(totalRewardMoney);
		this.m_Label_46.Text = ANNUALIZED.Convert(totalRewardExp);
		this.m_Questreset_gradeinfo_recruitlist.RepositionItems();
		// The "0#" format pads to two digits, so chapter 3 gives "Chapter03" and chapter 12 gives
		// "Chapter12".
		string chapterKey = string.Format("Chapter{0}", i16ChapterUnique.ToString("0#"));
		this.m_FlashLabel_FlashLabel30.SetFlashLabel(NrTSingleton<TableText>.Instance.GetText("Interface", chapterKey));
	}

	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._MOBILE, ref form, "QuestList/dlg_chapterselectInfo_mobile", G_ID.QUEST_CHAPTERSELECTINFO_DLG, true);
		base.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		this.m_Questreset_gradeinfo_recruitlist = (base.GetControl("Questreset_gradeinfo_recruitlist") as UnityForms.ListBox);
		this.m_Questreset_gradeinfo_recruitlist.ColumnNum = 4;
		this.m_Questreset_gradeinfo_recruitlist.UseColumnRect = true;
		// Columns 0 and 2 are 46x46 face images, and columns 1 and 3 hold names, matching the four
		// indexes SetInfo fills.
		this.m_Questreset_gradeinfo_recruitlist.SetColumnRect(0, 5, 4, 46, 46, SpriteText.Anchor_Pos.Middle_Center, 15f);
		this.m_Questreset_gradeinfo_recruitlist.SetColumnRect(1, 56, 5, 52, 46, SpriteText.Anchor_Pos.Upper_Left, 15f);
		this.m_Questreset_gradeinfo_recruitlist.SetColumnRect(2, 117, 4, 46, 46, SpriteText.Anchor_Pos.Middle_Center, 15f);
		this.m_Questreset_gradeinfo_recruitlist.SetColumnRect(3, 168, 5, 52, 46, SpriteText.Anchor_Pos.Upper_Left, 15f);
		this.m_FlashLabel_FlashLabel30 = (base.GetControl("FlashLabel_FlashLabel30") as FlashLabel);
		this.m_Label_45 = (base.GetControl("Label_45") as UnityForms.Label);
		this.m_Label_46 = (base.GetControl("Label_46") as UnityForms.Label);
	}
}
