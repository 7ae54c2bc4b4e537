/*
 * Builds and refreshes a top-most panel that lists the player's current quests as a tree, with one
 * title row per quest and up to three condition rows under it. QuestUpdate gathers the main list
 * and then the sub list from the quest system and passes each entry to SetTree. It then sizes the
 * tree and its backdrop texture to the row count, capped at 240. If no rows result, it shows a
 * button bound to the first quest found in the complete state. QuestAccept instead builds a
 * one-quest tree while the form is hidden and sets m_bAccept, after which QuestUpdate returns at
 * once. Clicks, right clicks and hovers read the CSelQuestInfo stored on each node into
 * m_SelectedCondition or a tooltip, and the form closes itself and will not show in dungeon
 * scenes.
 */
using System;
using System.Collections.Generic;

public class RightMenuQuestUI : UnityForms.EzForm
{
	private const int MAX_RIGHT_MENU_QUEST_COUNT = 10;

	/// <summary>
	/// The 240 px height cap that QuestUpdate applies to the list and its backdrop.
	/// </summary>
	private const float MAX_UI_HIEGHT = 240f;

	/// <summary>
	/// The four colour prefixes start as the base colour and are replaced by SetTextColor during
	/// InitializeComponent. Each is prepended to row text: title, normal condition, completed
	/// condition and failed condition.
	/// </summary>
	private string m_ColorTitle = NrTSingleton<CTextParser>.Instance.GetBaseColor();

	private string m_ColorNormal = NrTSingleton<CTextParser>.Instance.GetBaseColor();

	private string m_ColorComplte = NrTSingleton<CTextParser>.Instance.GetBaseColor();

	private string m_ColorFail = NrTSingleton<CTextParser>.Instance.GetBaseColor();

	/// <summary>
	/// When true, the panel is at its fully shown position; OnView reads this to decide which way
	/// to slide and then flips it.
	/// </summary>
	private bool m_bView = true;

	private UnityForms.TreeView _itemTree;

	private UnityForms.DrawTexture m_DrawTexture_DrawTexture3;

	/// <summary>
	/// Holds the row info last chosen, either by default in SetTree or QuestAccept, or by a click.
	/// After a left click it is replaced by what QuestAutoPathOnQuestState returns.
	/// </summary>
	public CSelQuestInfo m_SelectedCondition;

	/// <summary>
	/// Hidden by default and shown by QuestUpdate only when the tree is empty and a completed quest
	/// exists; its Data then holds that CQuest for OnGo.
	/// </summary>
	private UnityForms.Button m_Button_Button2;

	/// <summary>
	/// Seeds the height accumulator that SetTree grows by LineHeight for each title and each
	/// inserted node.
	/// </summary>
	private float m_siBaseHeight;

	/// <summary>
	/// Set by QuestAccept once its one-quest tree is built; while true, QuestUpdate returns
	/// immediately, so that tree is not rebuilt.
	/// </summary>
	private bool m_bAccept;

	/// <summary>
	/// Height given to the list by QuestUpdate: row count times LineHeight, capped at 240.
	/// </summary>
	private float m_SizeY;

	public float SizeY
	{
		get
		{
			return this.m_SizeY;
		}
		set
		{
			this.m_SizeY = value;
		}
	}

	/// <summary>
	/// Marks the form always-updating and top-most, loads its layout under the quest-menu dialog
	/// id, and only then resolves the real colour prefixes.
	/// </summary>
	public override void InitializeComponent()
	{
		base.AlwaysUpdate = true;
		UnityForms.EzForm form = this;
		base.TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.NON, ref form, "Main/DLG_MainRightQuestMenu_mobile", G_ID.RIGHTMENU_QUEST_DLG, false);
		this.SetTextColor();
	}

	/// <summary>
	/// Binds the named controls, wires the button to OnGo, and configures the tree. LineHeight 36
	/// feeds every sizing calculation later, so 5 rows measure 180.
	/// </summary>
	public override void SetComponent()
	{
		this.m_DrawTexture_DrawTexture3 = (base.GetControl("DrawTexture_DrawTexture3") as UnityForms.DrawTexture);
		this.m_Button_Button2 = (base.GetControl("Button_Button2") as UnityForms.Button);
		this.m_Button_Button2.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_Button_Button2.Click, new EZValueChangedDelegate(this.OnGo));
		this.m_Button_Button2.Visible = false;
		this._itemTree = (base.GetControl("TreeView_TreeView1") as UnityForms.TreeView);
		this._itemTree.touchScroll = false;
		this._itemTree.InitTreeData();
		this._itemTree.LineHeight = 36f;
		this._itemTree.touchScroll = false;
		this._itemTree.RightMouseSelect = true;
		this._itemTree.SetRightMouseDelegate(new EZValueChangedDelegate(this.BtnRightMouseClick));
		this._itemTree.CheckButton = false;
		// The existing slider object is destroyed before a new left-side scrollbar is created and
		// assigned, so the old one is not left in the panel.
		if (this._itemTree.slider)
		{
			UnityEngine.Object.Destroy(this._itemTree.slider.gameObject);
		}
		this._itemTree.ShowSlider(true, UIScrollList.SLIDERPOSITION.LEFT);
		// The new scrollbar is 20 wide, as tall as the current viewable area, and placed at the
		// tree's local position; it is kept hidden here and again after every QuestUpdate.
		this._itemTree.slider = NrTSingleton<UIBaseFileManager>.Instance.AddScrollbar(base.InteractivePanel, this._itemTree.name, true, this._itemTree.transform.localPosition.x, this._itemTree.transform.localPosition.y, 20f, this._itemTree.viewableArea.y, new UnityEngine.Vector3(1f, 0.5f, -0.1f));
		this._itemTree.AddSliderDelegate();
		this._itemTree.slider.Visible = false;
		this._itemTree.ParentImageStyle = "Com_B_ListBtnH3";
		this._itemTree.ChildImageStyle = "Com_B_ListBtnH3";
		this._itemTree.ParentAlignment = SpriteText.Alignment_Type.LEFT;
		this._itemTree.ChildAlignment = SpriteText.Alignment_Type.LEFT;
		this._itemTree.SetValueChangedDelegate(new EZValueChangedDelegate(this.BtnClickQuestList));
		this._itemTree.SetMouseOverDelegate(new EZValueChangedDelegate(this.OnMouseOver));
		this._itemTree.ChildStartX = 8f;
		this._itemTree.ParentFontSize = 24;
		this._itemTree.ChildFontSize = 30;
	}

	/// <summary>
	/// Places the form at 807, 3 on layer 2 and resets the slide state to shown.
	/// </summary>
	public override void InitData()
	{
		base.SetLocation(807f, 3f, G_UI_LAYER.LAYER_2);
		this.m_bView = true;
	}

	/// <summary>
	/// In a dungeon the form is never shown. Otherwise the tree is rebuilt before the base Show, so
	/// it opens with current data.
	/// </summary>
	public override void Show()
	{
		if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.DUNGEON)
		{
			return;
		}
		this.QuestUpdate();
		base.Show();
	}

	public override void OnClose()
	{
	}

	/// <summary>
	/// Closes the form if the scene becomes a dungeon while it is open, matching the guard in Show.
	/// </summary>
	public override void Update()
	{
		if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.DUNGEON)
		{
			base.Close();
		}
	}

	/// <summary>
	/// Each colour comes from the text parser by key; the keys are used as given.
	/// </summary>
	private void SetTextColor()
	{
		this.m_ColorTitle = NrTSingleton<CTextParser>.Instance.GetTextColor("2001");
		this.m_ColorNormal = NrTSingleton<CTextParser>.Instance.GetTextColor("2004");
		this.m_ColorComplte = NrTSingleton<CTextParser>.Instance.GetTextColor("307");
		this.m_ColorFail = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");
	}

	public void QuestUpdate()
	{
		if (this.m_bAccept)
		{
			return;
		}
		// The scroll position is saved before InitTreeData clears the rows and is restored near
		// the end, so a rebuild keeps the user's place.
		NrTSingleton<NrQuestSystem>.Instance.ScrollPos = this._itemTree.ScrollPosition;
		this.m_DrawTexture_DrawTexture3.Visible = true;
		this.m_Button_Button2.Visible = false;
		float formHeight = this.m_siBaseHeight;
		if (null == this._itemTree)
		{
			return;
		}
		this._itemTree.InitTreeData();
		int questCount = 0;
		// Main quests are copied before sub quests, so main quests get the earlier rows; null
		// entries and entries with an empty unique are skipped.
		List<USER_CURRENT_QUEST_INFO> allQuests = new List<USER_CURRENT_QUEST_INFO>();
		using (List<USER_CURRENT_QUEST_INFO>.Enumerator mainEnumerator = NrTSingleton<NrQuestSystem>.Instance.GetMainlist().GetEnumerator())
		{
			while (mainEnumerator.MoveNext())
			{
				USER_CURRENT_QUEST_INFO mainQuest = mainEnumerator.Current;
				allQuests.Add(mainQuest);
			}
		}
		using (List<USER_CURRENT_QUEST_INFO>.Enumerator subEnumerator = NrTSingleton<NrQuestSystem>.Instance.GetSublist().GetEnumerator())
		{
			while (subEnumerator.MoveNext())
			{
				USER_CURRENT_QUEST_INFO subQuest = subEnumerator.Current;
				allQuests.Add(subQuest);
			}
		}
		using (List<USER_CURRENT_QUEST_INFO>.Enumerator questEnumerator = allQuests.GetEnumerator())
		{
			while (questEnumerator.MoveNext())
			{
				USER_CURRENT_QUEST_INFO questInfo = questEnumerator.Current;
				if (questInfo != null)
				{
					if (!(questInfo.strQuestUnique == string.Empty))
					{
						this.SetTree(questInfo, ref questCount, ref formHeight);
					}
				}
			}
		}
		// With Count 4, the height is 4 × 36 = 144, which is under 240, so the viewable area is
		// 144, the backdrop 151 (7 extra) and SizeY 144. With Count 7, the height is 252, so all
		// three are capped to 240 and the backdrop gets no extra 7.
		if (this._itemTree.Count * this._itemTree.LineHeight < MAX_UI_HIEGHT)
		{
			this._itemTree.ResizeViewableArea(this._itemTree.viewableArea.x, (float)this._itemTree.Count * this._itemTree.LineHeight);
			this.m_DrawTexture_DrawTexture3.SetSize(this.m_DrawTexture_DrawTexture3.GetSize().x, (float)this._itemTree.Count * this._itemTree.LineHeight + 7f);
			this.SizeY = (float)this._itemTree.Count * this._itemTree.LineHeight;
		}
		else
		{
			this._itemTree.ResizeViewableArea(this._itemTree.viewableArea.x, MAX_UI_HIEGHT);
			this.m_DrawTexture_DrawTexture3.SetSize(this.m_DrawTexture_DrawTexture3.GetSize().x, MAX_UI_HIEGHT);
			this.SizeY = MAX_UI_HIEGHT;
		}
		// An empty list hides the backdrop and scans every known quest for one in the complete
		// state. Only the first match in the dictionary's enumeration order is bound to the
		// button.
		if (this._itemTree.Count == 0)
		{
			this.m_DrawTexture_DrawTexture3.Visible = false;
			using (Dictionary<string, CQuest>.ValueCollection.Enumerator allQuestEnumerator = NrTSingleton<CQuestManager>.Instance.GetQuestList().Values.GetEnumerator())
			{
				while (allQuestEnumerator.MoveNext())
				{
					CQuest quest = allQuestEnumerator.Current;
					if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(quest.GetQuestUnique()) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
					{
						this.m_Button_Button2.Visible = true;
						this.m_Button_Button2.Data = quest;
						break;
					}
				}
			}
		}
		this._itemTree.ScrollPosition = NrTSingleton<NrQuestSystem>.Instance.ScrollPos;
		this._itemTree.slider.Visible = false;
		// If the guide dialog is open, it is told to refresh after the list changes.
		Maintutobar_DLG guideDlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GUIDE_DLG) as Maintutobar_DLG;
		if (guideDlg != null)
		{
			guideDlg.UpdateInfo();
		}
	}

	/// <summary>
	/// Builds a tree for one quest, only while this form is not visible. A null quest only makes
	/// the backdrop visible and leaves the tree as it is. The title starts as the giver NPC name
	/// and is replaced by group-based text only when the quest has a group.
	/// </summary>
	public void QuestAccept(CQuest kQuest)
	{
		if (base.Visible)
		{
			return;
		}
		UnityForms.TreeView.TreeNode treeNode = null;
		this.m_DrawTexture_DrawTexture3.Visible = true;
		if (kQuest != null)
		{
			this._itemTree.InitTreeData();
			string titleText = string.Empty;
			string[] conditionTexts = new string[3];
			titleText = kQuest.GetGiveQuestNpcName();
			// An empty NPC name means no title node is made, so the method returns at the next
			// check with the tree already cleared.
			if (titleText != string.Empty)
			{
				CSelQuestInfo titleInfo = new CSelQuestInfo();
				titleInfo.m_bComplete = true;
				titleInfo.m_SeldQuestCondition = kQuest.GetQuestCommon().cQuestCondition[0];
				titleInfo.m_SelQuest = kQuest;
				titleInfo.bType = QUEST_CONST.QUEST_TITLE;
				CQuestGroup questGroupByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(kQuest.GetQuestUnique());
				if (questGroupByQuestUnique != null)
				{
					if (questGroupByQuestUnique.GetGroupImportant() == 1)
					{
						if (NrTSingleton<NrQuestSystem>.Instance.GetToggleQuestUnique())
						{
							titleText = this.m_ColorTitle + questGroupByQuestUnique.GetCharpterPageString() + " (" + kQuest.GetQuestUnique() + ")";
						}
						else
						{
							titleText = this.m_ColorTitle + questGroupByQuestUnique.GetCharpterPageString();
						}
					}
					else if (NrTSingleton<NrQuestSystem>.Instance.GetToggleQuestUnique())
					{
						titleText = string.Concat(new string[]
						{
							this.m_ColorTitle,
							questGroupByQuestUnique.GetGroupTitle(),
							"(",
							kQuest.GetQuestUnique(),
							")"
						});
					}
					else
					{
						titleText = this.m_ColorTitle + questGroupByQuestUnique.GetGroupTitle();
					}
				}
				treeNode = this._itemTree.InsertChildRoot(titleText, titleInfo, false);
			}
			if (treeNode == null)
			{
				return;
			}
			// Without a current-quest record, a warning is logged and the title node is never
			// inserted into the tree.
			USER_CURRENT_QUEST_INFO currentQuest = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(kQuest.GetQuestUnique());
			if (currentQuest == null)
			{
				TsLog.LogWarning("QuestAccept null == kUserCurrentQuestInfo", new object[0]);
				return;
			}
			// There are three condition slots. A slot is skipped when its quest code is not
			// positive or its text is empty; ChangeQuestConditionText rewrites the slot's text in
			// place.
			for (int i = 0; i < 3; i++)
			{
				if (0 < kQuest.GetQuestCommon().cQuestCondition[i].i32QuestCode)
				{
					conditionTexts[i] = string.Empty;
					conditionTexts[i] = kQuest.GetConditionText(currentQuest.i64ParamVal[i], i);
					if (string.Empty != conditionTexts[i])
					{
						string inString = conditionTexts[i];
						NrTSingleton<CTextParser>.Instance.ChangeQuestConditionText(inString, ref conditionTexts[i]);
						CSelQuestInfo conditionInfo = new CSelQuestInfo();
						// Met conditions get the complete colour and m_bComplete true, and the
						// rest get the normal colour. This path has no failed colour.
						if (kQuest.CheckCondition(kQuest.GetQuestCommon().cQuestCondition[i].i64Param, ref currentQuest.i64ParamVal[i], i))
						{
							conditionInfo.m_bComplete = true;
							conditionInfo.m_SeldQuestCondition = kQuest.GetQuestCommon().cQuestCondition[i];
							conditionInfo.m_SelQuest = kQuest;
							conditionInfo.bType = QUEST_CONST.QUEST_CONDITION;
							treeNode.AddChild(this.m_ColorComplte + conditionTexts[i], conditionInfo);
						}
						else
						{
							conditionInfo.m_bComplete = false;
							conditionInfo.m_SeldQuestCondition = kQuest.GetQuestCommon().cQuestCondition[i];
							conditionInfo.m_SelQuest = kQuest;
							conditionInfo.bType = QUEST_CONST.QUEST_CONDITION;
							treeNode.AddChild(this.m_ColorNormal + conditionTexts[i], conditionInfo);
						}
						// The first slot's info becomes the default selection, as long as slot 0
						// produced a row.
						if (i == 0)
						{
							this.m_SelectedCondition = conditionInfo;
						}
					}
				}
			}
			this._itemTree.InsertChildNode(treeNode);
			// Sized to the full row count, with no 240 cap and no 7-pixel backdrop margin, unlike
			// QuestUpdate.
			this._itemTree.ResizeViewableArea(this._itemTree.viewableArea.x, (float)this._itemTree.Count * this._itemTree.LineHeight);
			this.m_DrawTexture_DrawTexture3.SetSize(this.m_DrawTexture_DrawTexture3.GetSize().x, (float)this._itemTree.Count * this._itemTree.LineHeight);
			this._itemTree.clipWhenMoving = true;
			this.m_bAccept = true;
		}
	}

	/// <summary>
	/// Scans rows in order and checks only nodes with no children, so title rows that have
	/// condition rows are passed over. Returns the first row whose quest unique matches, or null.
	/// </summary>
	public UIListItemContainer FindQeustListItem(string questunique)
	{
		for (int i = 0; i < this._itemTree.Count; i++)
		{
			UIListItemContainer rowItem = (UIListItemContainer)this._itemTree.GetItem(i);
			if (rowItem)
			{
				UnityForms.TreeView.TreeNode treeNode = (UnityForms.TreeView.TreeNode)rowItem.Data;
				if (treeNode.Children.Count <= 0)
				{
					CSelQuestInfo rowInfo = (CSelQuestInfo)treeNode.ObjectData;
					if (rowInfo.m_SelQuest.GetQuestUnique().Equals(questunique))
					{
						return rowItem;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Records the clicked row's info and hands it to auto-pathing; rows whose node carries no
	/// CSelQuestInfo are ignored.
	/// </summary>
	public void BtnClickQuestList(IUIObject obj)
	{
		UnityForms.TreeView treeView = (UnityForms.TreeView)obj;
		UIListItemContainer rowItem = (UIListItemContainer)treeView.SelectedItem;
		UnityForms.TreeView.TreeNode treeNode = (UnityForms.TreeView.TreeNode)rowItem.Data;
		CSelQuestInfo rowInfo = treeNode.ObjectData as CSelQuestInfo;
		if (object.Equals(rowInfo, null))
		{
			return;
		}
		this.m_SelectedCondition = rowInfo;
		this.QuestSelDlg(treeNode);
	}

	/// <summary>
	/// The selection is replaced by the value the quest system returns for it.
	/// </summary>
	private void QuestSelDlg(UnityForms.TreeView.TreeNode node)
	{
		this.m_SelectedCondition = NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathOnQuestState(this.m_SelectedCondition);
	}

	/// <summary>
	/// Builds the tooltip from strCon when bTitle is set, and for condition rows adds the quest's
	/// tooltip message after a blank line. For example, strCon "A" and message "B" give "A\n\nB".
	/// No tooltip is set when the result is empty.
	/// </summary>
	private void OnMouseOver(object sender)
	{
		UnityForms.TreeView treeView = (UnityForms.TreeView)sender;
		if (treeView.MouseItem == null)
		{
			return;
		}
		UIListItemContainer rowItem = (UIListItemContainer)treeView.MouseItem;
		UnityForms.TreeView.TreeNode treeNode = (UnityForms.TreeView.TreeNode)rowItem.Data;
		CSelQuestInfo rowInfo = (CSelQuestInfo)treeNode.ObjectData;
		string toolTipText = string.Empty;
		if (rowInfo.bTitle)
		{
			toolTipText = rowInfo.strCon;
		}
		if (rowInfo.bType == QUEST_CONST.QUEST_CONDITION)
		{
			string toolTipMsg = rowInfo.m_SelQuest.GetToolTipMsg();
			if (toolTipMsg != string.Empty)
			{
				if (!toolTipText.Equals(string.Empty))
				{
					toolTipText += "\n\n";
				}
				toolTipText += toolTipMsg;
			}
		}
		if (toolTipText != string.Empty)
		{
			rowItem.SetToolTip(toolTipText);
		}
	}

	/// <summary>
	/// A right click only records the row's info as the selection and starts no pathing.
	/// </summary>
	private void BtnRightMouseClick(object sender)
	{
		UnityForms.TreeView treeView = (UnityForms.TreeView)sender;
		UIListItemContainer rowItem = (UIListItemContainer)treeView.SelectedItem;
		UnityForms.TreeView.TreeNode treeNode = (UnityForms.TreeView.TreeNode)rowItem.Data;
		this.m_SelectedCondition = (CSelQuestInfo)treeNode.ObjectData;
	}

	/// <summary>
	/// Adds one quest as a title node with its condition children. i32 counts the quests inserted
	/// so far, and siFormHeight grows by LineHeight twice per quest. The method returns early,
	/// adding nothing, when the quest or its group is unknown, or when the giver NPC name is empty,
	/// which raises an alert.
	/// </summary>
	private void SetTree(USER_CURRENT_QUEST_INFO kInfoTemp, ref int i32, ref float siFormHeight)
	{
		string questUnique = kInfoTemp.strQuestUnique;
		CQuest quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questUnique);
		if (quest == null)
		{
			return;
		}
		CQuestGroup questGroupByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(quest.GetQuestUnique());
		if (questGroupByQuestUnique == null)
		{
			return;
		}
		int questSortNum = questGroupByQuestUnique.GetQuestSortNum(questUnique);
		UnityForms.TreeView.TreeNode treeNode = null;
		string titleText = string.Empty;
		string[] conditionTexts = new string[3];
		titleText = quest.GetGiveQuestNpcName();
		if (titleText != string.Empty)
		{
			CSelQuestInfo titleInfo = new CSelQuestInfo();
			titleInfo.m_bComplete = true;
			titleInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[0];
			titleInfo.m_SelQuest = quest;
			titleInfo.bType = QUEST_CONST.QUEST_TITLE;
			string currentUnique = string.Empty;
			// Groups marked important lead with the chapter page string. For example, chapter
			// "C1", title "T", sort 3 and unique "Q" with the toggle on give colour + "C1 T - 3
			// (Q)", and strCon gets "C1 (Q)" without colour or sort number.
			if (questGroupByQuestUnique.GetGroupImportant() == 1)
			{
				if (NrTSingleton<NrQuestSystem>.Instance.GetToggleQuestUnique())
				{
					titleText = string.Format("{0}{1} {2} - {3} ({4})", new object[]
					{
						this.m_ColorTitle,
						questGroupByQuestUnique.GetCharpterPageString(),
						questGroupByQuestUnique.GetGroupTitle(),
						questSortNum,
						quest.GetQuestUnique()
					});
					currentUnique = string.Format("{0} ({1})", questGroupByQuestUnique.GetCharpterPageString(), quest.GetQuestUnique());
				}
				else
				{
					titleText = string.Format("{0}{1} {2} - {3}", new object[]
					{
						this.m_ColorTitle,
						questGroupByQuestUnique.GetCharpterPageString(),
						questGroupByQuestUnique.GetGroupTitle(),
						questSortNum
					});
					currentUnique = string.Format("{0}", questGroupByQuestUnique.GetCharpterPageString());
				}
				treeNode = this._itemTree.InsertChildRoot(titleText, titleInfo, false);
				titleInfo.strCon = currentUnique;
			}
			else
			{
				if (NrTSingleton<NrQuestSystem>.Instance.GetToggleQuestUnique())
				{
					titleText = string.Format("{0}{1} - {2} ({3})", new object[]
					{
						this.m_ColorTitle,
						questGroupByQuestUnique.GetGroupTitle(),
						questSortNum,
						quest.GetQuestUnique()
					});
					currentUnique = string.Format("{0} ({1})", questGroupByQuestUnique.GetGroupTitle(), quest.GetQuestUnique());
				}
				else
				{
					titleText = string.Format("{0}{1} - {2}", this.m_ColorTitle, questGroupByQuestUnique.GetGroupTitle(), questSortNum);
					currentUnique = string.Format("{0}", questGroupByQuestUnique.GetGroupTitle());
				}
				treeNode = this._itemTree.InsertChildRoot(titleText, titleInfo, false);
				titleInfo.strCon = currentUnique;
			}
			siFormHeight += this._itemTree.LineHeight;
		}
		else
		{
			string strContents = string.Format("Quest Give Npc Name == Blank, unique = {0}, charcode = {1}", quest.GetQuestUnique(), quest.GetQuestCommon().i32QuestCharKind);
			NrTSingleton<NrMainSystem>.Instance.Alert(strContents);
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			if (0 < quest.GetQuestCommon().cQuestCondition[i].i32QuestCode)
			{
				conditionTexts[i] = string.Empty;
				// The condition text is fetched twice: the raw second copy is kept as strCon,
				// while the parsed copy, plus the condition code in parentheses when the toggle is
				// on, is shown.
				conditionTexts[i] = quest.GetConditionText(kInfoTemp.i64ParamVal[i], i);
				if (string.Empty != conditionTexts[i])
				{
					string conditionText = quest.GetConditionText(kInfoTemp.i64ParamVal[i], i);
					bool isTitle = false;
					string parsedConditionText = string.Empty;
					// The parser's return value becomes bTitle, which OnMouseOver uses to decide
					// whether strCon is shown in the tooltip.
					isTitle = NrTSingleton<CTextParser>.Instance.ChangeQuestConditionText(conditionText, ref parsedConditionText);
					if (NrTSingleton<NrQuestSystem>.Instance.GetToggleQuestUnique())
					{
						conditionTexts[i] = string.Concat(new object[]
						{
							parsedConditionText,
							"(",
							quest.GetQuestCommon().cQuestCondition[i].i32QuestCode,
							")"
						});
					}
					else
					{
						conditionTexts[i] = parsedConditionText;
					}
					CSelQuestInfo conditionInfo = new CSelQuestInfo();
					// The complete colour needs a met condition and bFailed 0. bFailed 1 gives the
					// fail colour, still with m_bComplete true. Anything else gets the normal
					// colour with m_bComplete false.
					if (quest.CheckCondition(quest.GetQuestCommon().cQuestCondition[i].i64Param, ref kInfoTemp.i64ParamVal[i], i) && kInfoTemp.bFailed == 0)
					{
						conditionInfo.m_bComplete = true;
						conditionInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[i];
						conditionInfo.m_SelQuest = quest;
						conditionInfo.bType = QUEST_CONST.QUEST_CONDITION;
						conditionInfo.bTitle = isTitle;
						conditionInfo.strCon = conditionText;
						treeNode.AddChild(this.m_ColorComplte + conditionTexts[i], conditionInfo);
					}
					else if (kInfoTemp.bFailed == 1)
					{
						conditionInfo.m_bComplete = true;
						conditionInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[i];
						conditionInfo.m_SelQuest = quest;
						conditionInfo.bType = QUEST_CONST.QUEST_CONDITION;
						conditionInfo.bTitle = isTitle;
						conditionInfo.strCon = conditionText;
						treeNode.AddChild(this.m_ColorFail + conditionTexts[i], conditionInfo);
					}
					else
					{
						conditionInfo.m_bComplete = false;
						conditionInfo.m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[i];
						conditionInfo.m_SelQuest = quest;
						conditionInfo.bType = QUEST_CONST.QUEST_CONDITION;
						conditionInfo.bTitle = isTitle;
						conditionInfo.strCon = conditionText;
						treeNode.AddChild(this.m_ColorNormal + conditionTexts[i], conditionInfo);
					}
					// Only the first condition of the first inserted quest becomes the default
					// selection.
					if (i32 == 0 && i == 0)
					{
						this.m_SelectedCondition = conditionInfo;
					}
				}
				// A slot with a positive code but empty text is logged with its code, unique,
				// index and parameter, and gets no row.
				if (conditionTexts[i] == string.Empty)
				{
					TsLog.LogWarning("RightMenuQuestList strCondition[j] = empty", new object[0]);
					TsLog.LogWarning("RightMenuQuestList code = {0}", new object[]
					{
						quest.GetQuestCommon().cQuestCondition[i].i32QuestCode
					});
					TsLog.LogWarning("RightMenuQuestList strUnique = {0}, j = {1}", new object[]
					{
						questUnique,
						i
					});
					TsLog.LogWarning("RightMenuQuestList Param = {0}", new object[]
					{
						quest.GetQuestCommon().cQuestCondition[i].i64Param
					});
				}
			}
		}
		// The node is inserted after its children are attached, and i32 advances only for quests
		// that reach this point.
		this._itemTree.InsertChildNode(treeNode);
		siFormHeight += this._itemTree.LineHeight;
		i32++;
	}

	/// <summary>
	/// Slides the panel between fully on-screen at the right edge and pushed right so that only 26
	/// pixels remain. For example, a screen 1280 wide and a form 300 wide give x 980 when shown and
	/// 1254 when hidden, both at y 36.
	/// </summary>
	private void OnView(IUIObject obj)
	{
		float shownX = (float)GUICamera.width - base.GetSize().x;
		if (this.m_bView)
		{
			base.SetLocation(shownX + (base.GetSize().x - 26f), 36f, G_UI_LAYER.LAYER_2);
		}
		else
		{
			base.SetLocation(shownX, 36f, G_UI_LAYER.LAYER_2);
		}
		this.m_bView = !this.m_bView;
	}

	/// <summary>
	/// The button's Data is the completed quest chosen in QuestUpdate; any other Data is ignored,
	/// and otherwise auto-pathing to that quest's start place begins.
	/// </summary>
	private void OnGo(IUIObject obj)
	{
		CQuest completedQuest = obj.Data as CQuest;
		if (completedQuest == null)
		{
			return;
		}
		NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathStartPlace(completedQuest);
	}
}
