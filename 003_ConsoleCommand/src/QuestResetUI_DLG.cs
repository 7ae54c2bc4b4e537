/*
 * Runs a quest-chapter reset dialog. The player picks a chapter from a list and a grade from a
 * five-star drop-down, and sees that chapter's reset price plus the reward money and experience
 * summed over its quests at that grade. A confirmed reset sends a reset request packet.
 * InitializeComponent loads the layout, and SetComponent then binds the controls and wires the
 * handlers, so it must run before any handler fires. SetComponent also builds the grade rows
 * through SetGrade and fills the chapter list. Two fields, m_CurChapterUnique and m_i32SelGrade,
 * carry the current choice through SetGrade, SetDlgInfo, OnReset, OnDown and the outgoing packet.
 * The Reset button runs a chain of checks and may open a difficulty notice first. It then shows a
 * final confirmation, and its OK button sends the request.
 */
using GAME;
using PROTOCOL.GAME;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

/// <summary>
/// The layout is registered under G_ID.QUESTRESET_DLG. Every handler here reads the controls
/// fetched in SetComponent.
/// </summary>
public class QuestResetUI_DLG : EzForm
{
    private UnityForms.Button m_Button_Button6;
    private Label m_Label_QstTitle;
    /// <summary>
    /// BtnInit replaces this with a freshly loaded page-info form on every click of
    /// m_Button_Button6.
    /// </summary>
    private QuestResetPageInfo_Dlg m_PageInfo_Dlg;
    private ListBox m_ListBox_questlist;
    /// <summary>
    /// The chapter the dialog currently shows. It starts at 1 and changes when a chapter row is
    /// clicked. A value of 0 makes SetDlgInfo skip the reward totals and makes OnReset do nothing.
    /// </summary>
    private short m_CurChapterUnique;
    /// <summary>
    /// Copied into i16CharUnique of the reset request in On_Ok. This class only reads it.
    /// </summary>
    private short m_shCharUnique;
    private UnityForms.Label m_Questreset_gradeinfo_exp;
    private UnityForms.Label m_Questreset_gradeinfo_money;
    private UnityForms.Label m_Questreset_gradeinfo_price;
    private UnityForms.Label m_Questreset_windowtitle;
    private UnityForms.Button m_Button_Button38;
    private DropDownList m_DropDownList_DropDownList37;
    /// <summary>
    /// Reset price for the current chapter and grade, refreshed by SetDlgInfo. OnReset compares the
    /// character's money with it, so SetDlgInfo has to run after every chapter or grade change.
    /// </summary>
    private long m_i64Cost;
    /// <summary>
    /// A 1-based grade from 1 to 5. The code reads i32IsReset and cQuestRewardItem at index
    /// m_i32SelGrade - 1, so the value must stay at least 1. Grade 1 reads index 0, and grade 5
    /// reads index 4.
    /// </summary>
    private int m_i32SelGrade = 1;
    /// <summary>
    /// Colour strings read once at construction, so the CTextParser singleton must be usable when
    /// the form is created. Chapters whose pages are not all cleared are drawn with str1102, and
    /// cleared chapters with str1205.
    /// </summary>
    private string str1102 = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");
    private string str1205 = NrTSingleton<CTextParser>.Instance.GetTextColor("1205");

    public QuestResetUI_DLG()
    {
    }

    /// <summary>
    /// Loads the layout for the current resolution mode, centres the form and shows the dimmed
    /// background. The form goes through a local because `this` cannot be passed by ref in a class.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ResolutionMode, ref form, "QuestReset/DLG_Questreset_mobile", G_ID.QUESTRESET_DLG, true);
        this.SetScreenCenter();
        base.ShowBlackBG();
    }

    /// <summary>
    /// Binds the controls by name, styles the grade drop-down, builds its rows, shows grade 1 info
    /// for chapter 1 and fills the chapter list. The steps depend on their order: the chapter must
    /// be set before SetGrade and SetGroupInfo read it, and the columns must exist before rows fill
    /// them.
    /// </summary>
    public override void SetComponent()
    {
        // Set first because SetGrade and SetGroupInfo below both read the current chapter.
        this.m_CurChapterUnique = 1;
        // Each lookup uses `as`, so a missing control name or a type mismatch leaves the field
        // null, and the first member access on it throws.
        this.m_Questreset_gradeinfo_exp = base.GetControl("Questreset_gradeinfo_exp") as UnityForms.Label;
        this.m_Questreset_gradeinfo_money = base.GetControl("Questreset_gradeinfo_money") as UnityForms.Label;
        this.m_Button_Button6 = base.GetControl("Button_Button6") as UnityForms.Button;
        this.m_DropDownList_DropDownList37 = base.GetControl("DropDownList_DropDownList37") as DropDownList;
        this.m_Button_Button38 = base.GetControl("Button_Button38") as UnityForms.Button;
        this.m_Questreset_windowtitle = base.GetControl("Questreset_windowtitle") as UnityForms.Label;
        this.m_ListBox_questlist = base.GetControl("ListBox_questlist") as ListBox;
        this.m_Questreset_gradeinfo_price = base.GetControl("Questreset_gradeinfo_price") as UnityForms.Label;
        UnityForms.Button pageInfoButton = this.m_Button_Button6;
        // Delegate.Combine appends BtnInit to any handler already attached to Click instead of
        // replacing it.
        pageInfoButton.Click = (EZValueChangedDelegate)Delegate.Combine(pageInfoButton.Click, new EZValueChangedDelegate(this.BtnInit));
        // Five columns of 20x20 cells start at x = 6, 28, 50, 72 and 94, a 22-pixel step. Each
        // grade row puts one star icon in each column.
        this.m_DropDownList_DropDownList37.ColumnNum = 5;
        this.m_DropDownList_DropDownList37.UseColumnRect = true;
        this.m_DropDownList_DropDownList37.SetColumnRect(0, 6, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(1, 28, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(2, 50, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(3, 72, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(4, 94, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetViewArea(5);
        // Must follow the column setup, because every row that SetGrade adds fills columns 0 to 4.
        this.SetGrade();
        UnityForms.Button resetButton = this.m_Button_Button38;
        resetButton.Click = (EZValueChangedDelegate)Delegate.Combine(resetButton.Click, new EZValueChangedDelegate(this.OnReset));
        // OnDown validates every grade the player picks, and it may push the selection back.
        this.m_DropDownList_DropDownList37.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnDown));
        this.m_DropDownList_DropDownList37.RepositionItems();
        this.m_DropDownList_DropDownList37.SetFirstItem();
        // Matches the first row just selected, which is the grade 1 row.
        this.m_i32SelGrade = 1;
        // Fills the title, price and reward totals for chapter 1 at grade 1.
        this.SetGroupInfo();
        // This format is shared by every chapter row. Its targetname1 placeholder receives the
        // chapter number.
        string chapterFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "663");
        string chapterLabel = string.Empty;
        this.m_ListBox_questlist.UseColumnRect = true;
        this.m_ListBox_questlist.ColumnNum = 1;
        this.m_ListBox_questlist.SetColumnRect(0, 9, 0, 212, 30, SpriteText.Anchor_Pos.Middle_Left, 15f);
        // Rows follow the order in which the chapter table yields its values. Chapters with a
        // unique of 0 or less are left out.
        foreach (QUEST_CHAPTER chapter in NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter().Values)
        {
            if (chapter.i16QuestChapterUnique > 0)
            {
                ListItem listItem = new ListItem();
                // Builds the chapter label from the format by putting the chapter number in place
                // of targetname1, for example "chapter 3" ahead of the title.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref chapterLabel, new object[]
                {
                    chapterFormat,
                    "targetname1",
                    chapter.i16QuestChapterUnique
                });
                // A chapter whose pages are not all cleared is coloured with str1102, and a
                // cleared one with str1205.
                if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(chapter.i16QuestChapterUnique))
                {
                    listItem.SetColumnStr(0, string.Format("{0} {1}", chapterLabel, chapter.GetChapterTitle()), this.str1102);
                }
                else
                {
                    listItem.SetColumnStr(0, string.Format("{0} {1}", chapterLabel, chapter.GetChapterTitle()), this.str1205);
                }
                // The key stores the chapter unique so that OnClickList can read it back and cast
                // it to short.
                listItem.Key = chapter.i16QuestChapterUnique;
                this.m_ListBox_questlist.Add(listItem);
            }
        }
        this.m_ListBox_questlist.RepositionItems();
        // Attached after the rows are added, so filling the list does not route through
        // OnClickList.
        this.m_ListBox_questlist.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnClickList));
    }

    /// <summary>
    /// Works out lastGrade for the current chapter and rebuilds the five grade rows with their star
    /// icons. It keeps one row per grade with keys 1 to 5, and OnDown reads the chosen grade from
    /// that key.
    /// </summary>
    private void SetGrade()
    {
        // Missing completion info leaves lastGrade at 0, and the floor below later raises it to 1.
        USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(this.m_CurChapterUnique);
        int lastGrade = 0;
        if (completeQuestInfo != null)
        {
            lastGrade = completeQuestInfo.i32LastGrade;
        }
        QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_CurChapterUnique);
        // A chapter with no reset-limit entry is treated as grade 1.
        if (questResetLimitInfo == null)
        {
            lastGrade = 1;
        }
        else
        {
            // Checks the reset flag of the currently selected grade. For example, with grade 3
            // selected and i32IsReset[2] equal to 1, lastGrade becomes 1.
            if (questResetLimitInfo.i32IsReset[this.m_i32SelGrade - 1] == 1)
            {
                lastGrade = 1;
            }
        }
        // Zero or negative values are raised to 1, so the switch below always meets a case for low
        // grades.
        if (lastGrade <= 0)
        {
            lastGrade = 1;
        }
        // Cleared first so that repeated calls from OnClickList do not stack extra rows.
        this.m_DropDownList_DropDownList37.Clear();
        // A chapter that is not reset-cleared gets a fixed star pattern. Otherwise the Star21
        // icons mark the grades already reached, based on lastGrade.
        if (NrTSingleton<NrQuestSystem>.Instance.IsClearChapterReset(this.m_CurChapterUnique) == false)
        {
            // In this branch, row N holds N Star24 icons followed by Star22 icons. For example,
            // the grade 3 row shows three Star24 icons and two Star22 icons.
            ListItem grade1Row = new ListItem();
            grade1Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            grade1Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            grade1Row.Key = 1;
            this.m_DropDownList_DropDownList37.Add(grade1Row);
            ListItem grade2Row = new ListItem();
            grade2Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            grade2Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            grade2Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            grade2Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            grade2Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            grade2Row.Key = 2;
            this.m_DropDownList_DropDownList37.Add(grade2Row);
            ListItem grade3Row = new ListItem();
            grade3Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            grade3Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            grade3Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            grade3Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            grade3Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            grade3Row.Key = 3;
            this.m_DropDownList_DropDownList37.Add(grade3Row);
            ListItem grade4Row = new ListItem();
            grade4Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            grade4Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            grade4Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            grade4Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
            grade4Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            grade4Row.Key = 4;
            this.m_DropDownList_DropDownList37.Add(grade4Row);
            ListItem grade5Row = new ListItem();
            grade5Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            grade5Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            grade5Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            grade5Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
            grade5Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
            grade5Row.Key = 5;
            this.m_DropDownList_DropDownList37.Add(grade5Row);
        }
        else
        {
            // The grade 1 row always shows one Star21 icon in this branch, whatever lastGrade is.
            ListItem grade1Row = new ListItem();
            grade1Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
            grade1Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            grade1Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            grade1Row.Key = 1;
            this.m_DropDownList_DropDownList37.Add(grade1Row);
            // Values of lastGrade above 5 match no case, which leaves only the grade 1 row in the list.
            switch (lastGrade)
            {
                // Across the cases, rows up to lastGrade + 1 (capped at 5) use Star21 icons and
                // the higher rows use Star24 icons. With lastGrade 1, rows 1 and 2 are Star21 and
                // rows 3 to 5 are Star24.
                case 1:
                {
                    ListItem grade2Row = new ListItem();
                    grade2Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade2Row.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(grade2Row);
                    ListItem grade3Row = new ListItem();
                    grade3Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade3Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade3Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade3Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade3Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade3Row.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(grade3Row);
                    ListItem grade4Row = new ListItem();
                    grade4Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade4Row.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(grade4Row);
                    ListItem grade5Row = new ListItem();
                    grade5Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    grade5Row.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(grade5Row);
                    break;
                }
                // With lastGrade 2, rows 1 to 3 are Star21.
                case 2:
                {
                    ListItem grade2Row = new ListItem();
                    grade2Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade2Row.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(grade2Row);
                    ListItem grade3Row = new ListItem();
                    grade3Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade3Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade3Row.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(grade3Row);
                    ListItem grade4Row = new ListItem();
                    grade4Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    grade4Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade4Row.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(grade4Row);
                    ListItem grade5Row = new ListItem();
                    grade5Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    grade5Row.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(grade5Row);
                    break;
                }
                // With lastGrade 3, rows 1 to 4 are Star21, and only the grade 5 row keeps Star24.
                case 3:
                {
                    ListItem grade2Row = new ListItem();
                    grade2Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade2Row.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(grade2Row);
                    ListItem grade3Row = new ListItem();
                    grade3Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade3Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade3Row.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(grade3Row);
                    ListItem grade4Row = new ListItem();
                    grade4Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade4Row.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(grade4Row);
                    ListItem grade5Row = new ListItem();
                    grade5Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    grade5Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    grade5Row.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(grade5Row);
                    break;
                }
                // Grades 4 and 5 share one layout in which all five rows are Star21.
                case 4:
                case 5:
                {
                    ListItem grade2Row = new ListItem();
                    grade2Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade2Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade2Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade2Row.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(grade2Row);
                    ListItem grade3Row = new ListItem();
                    grade3Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade3Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    grade3Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade3Row.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(grade3Row);
                    ListItem grade4Row = new ListItem();
                    grade4Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    grade4Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    grade4Row.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(grade4Row);
                    ListItem grade5Row = new ListItem();
                    grade5Row.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    grade5Row.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    grade5Row.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    grade5Row.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    grade5Row.SetColumnGUIContent(4, string.Empty, "Com_I_Star21");
                    grade5Row.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(grade5Row);
                    break;
                }
            }
        }
        // The rebuilt list is shown with its first row, grade 1, selected.
        this.m_DropDownList_DropDownList37.RepositionItems();
        this.m_DropDownList_DropDownList37.SetFirstItem();
    }

    /// <summary>
    /// Comparison for CQuestGroup by GetGroupSort. It returns 1 when x sorts at or after y and -1
    /// otherwise, and it never returns 0, even for equal sort values.
    /// </summary>
    private static int AscendingNum(CQuestGroup x, CQuestGroup y)
    {
        int result;
        if (x.GetGroupSort() >= y.GetGroupSort())
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Opens the page-info form for the chapter currently shown. The null check covers LoadForm
    /// returning nothing or a form of another type.
    /// </summary>
    private void BtnInit(IUIObject obj)
    {
        this.m_PageInfo_Dlg = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUESTRESETPAGE_DLG) as QuestResetPageInfo_Dlg);
        if (this.m_PageInfo_Dlg != null)
        {
            this.m_PageInfo_Dlg.SetListInfo(this.m_CurChapterUnique);
            this.m_PageInfo_Dlg.Show();
        }
    }

    /// <summary>
    /// Public entry point that goes back to grade 1 before refreshing the labels.
    /// </summary>
    public void SetGroupInfo()
    {
        this.m_i32SelGrade = 1;
        this.SetDlgInfo();
    }

    /// <summary>
    /// Refreshes the window title and the price for the current chapter and grade. For a chapter
    /// other than 0, it also sums the reward money and experience of that chapter's quests at that
    /// grade.
    /// </summary>
    private void SetDlgInfo()
    {
        long totalMoney = 0L;
        long totalExp = 0L;
        string titleFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "663");
        string titleText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref titleText, new object[]
        {
            titleFormat,
            "targetname1",
            this.m_CurChapterUnique
        });
        this.m_Questreset_windowtitle.Text = titleText;
        // Stored as well as displayed, because OnReset checks the player's money against this
        // value.
        this.m_i64Cost = NrTSingleton<CQuestManager>.Instance.GetChapterResetPrice(this.m_CurChapterUnique, this.m_i32SelGrade);
        this.m_Questreset_gradeinfo_price.Text = this.m_i64Cost.ToString();
        // With chapter 0, the experience and money labels keep their previous text.
        if (this.m_CurChapterUnique != 0)
        {
            // Walks every group in the sorted group list and keeps those belonging to the current
            // chapter, so the quests of several groups can add to one total.
            using (List<CQuestGroup>.Enumerator groupEnumerator = NrTSingleton<CQuestManager>.Instance.GetQuestGroupSortList().GetEnumerator())
            {
                while (groupEnumerator.MoveNext())
                {
                    CQuestGroup questGroup = groupEnumerator.Current;
                    if (this.m_CurChapterUnique == questGroup.GetChapterUnique())
                    {
                        using (List<QUEST_SORTID>.Enumerator questEnumerator = questGroup.m_QuestList.GetEnumerator())
                        {
                            while (questEnumerator.MoveNext())
                            {
                                QUEST_SORTID questSortId = questEnumerator.Current;
                                // Quests that cannot be found by their unique string are skipped
                                // and add nothing.
                                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questSortId.m_strQuestUnique);
                                if (questByQuestUnique != null)
                                {
                                    // Reads the reward entry for the selected grade at index grade
                                    // - 1. Two quests paying 100 and 250 money at that grade give
                                    // a money total of 350. A null entry adds nothing.
                                    QEUST_REWARD_ITEM rewardItem = questByQuestUnique.GetQuestCommon().cQuestRewardItem[this.m_i32SelGrade - 1];
                                    if (rewardItem != null)
                                    {
                                        totalMoney += rewardItem.i64RewardMoney;
                                        totalExp += rewardItem.i64RewardExp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Both totals pass through ANNUALIZED.Convert before they are shown.
            this.m_Questreset_gradeinfo_exp.Text = ANNUALIZED.Convert(totalExp);
            this.m_Questreset_gradeinfo_money.Text = ANNUALIZED.Convert(totalMoney);
        }
    }

    /// <summary>
    /// Runs the reset checks in a fixed order, and the first failure posts a notice and stops. The
    /// chapter must exist. Grade 1 needs every page cleared. The chapter must be reset-cleared. The
    /// character's money must cover m_i64Cost. Last, group 1's completion must allow the grade.
    /// Nothing happens when the chapter is 0.
    /// </summary>
    private void OnReset(IUIObject obj)
    {
        if (this.m_CurChapterUnique != 0)
        {
            if (!NrTSingleton<NrQuestSystem>.Instance.IsExistChapter(this.m_CurChapterUnique))
            {
                string notice = NrTSingleton<TableText>.Instance.GetText("Notify", "657");
                Main_UI_SystemMessage.ADDMessage(notice, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            }
            else
            {
                // Only grade 1 requires every page of the chapter to be cleared. Higher grades
                // skip this check and go straight to the reset-clear check.
                if (this.m_i32SelGrade == 1 && !NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(this.m_CurChapterUnique))
                {
                    string pageNoticeFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "2089");
                    string pageNotice = string.Empty;
                    // The raw format of notice 2089 is logged before its Count1 placeholder is
                    // filled with the chapter number.
                    TsLog.Log("2089 = {0}", new object[]
                    {
                        pageNoticeFormat
                    });
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pageNotice, new object[]
                    {
                        pageNoticeFormat,
                        "Count1",
                        this.m_CurChapterUnique
                    });
                    Main_UI_SystemMessage.ADDMessage(pageNotice, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                }
                else
                {
                    if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterReset(this.m_CurChapterUnique))
                    {
                        string notice = NrTSingleton<TableText>.Instance.GetText("Notify", "103");
                        Main_UI_SystemMessage.ADDMessage(notice, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                    }
                    else
                    {
                        // Uses the price stored by the last SetDlgInfo call, so that price matches
                        // the grade shown at that moment.
                        if (NrTSingleton<NrCharacterManager>.Instance.Get_Money() < this.m_i64Cost)
                        {
                            string notice = NrTSingleton<TableText>.Instance.GetText("Notify", "102");
                            Main_UI_SystemMessage.ADDMessage(notice, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                        }
                        else
                        {
                            bool canReset = false;
                            // Eligibility is judged from group 1 of the chapter. Without that
                            // group, the method returns without any notice.
                            CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroup(this.m_CurChapterUnique, 1);
                            if (questGroup == null)
                            {
                                return;
                            }
                            USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
                            // In group state NONE, grades up to LastGrade + 1 pass. In any other
                            // state, only grades up to LastGrade pass. With LastGrade 2, state
                            // NONE allows grades 1 to 3, and any other state allows grades 1 and
                            // 2.
                            if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(questGroup.GetGroupUnique()) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE)
                            {
                                if (completeQuestInfo != null)
                                {
                                    if (completeQuestInfo.i32LastGrade + 1 >= this.m_i32SelGrade)
                                    {
                                        canReset = true;
                                    }
                                }
                            }
                            else
                            {
                                // In the other states, a missing completion record still allows a
                                // reset, at grade 1.
                                if (completeQuestInfo != null)
                                {
                                    if (completeQuestInfo.i32LastGrade >= this.m_i32SelGrade)
                                    {
                                        canReset = true;
                                    }
                                }
                                else
                                {
                                    if (completeQuestInfo == null)
                                    {
                                        // The stored grade changes here, so the messages and the
                                        // packet that follow use grade 1.
                                        this.m_i32SelGrade = 1;
                                        canReset = true;
                                    }
                                }
                            }
                            if (canReset)
                            {
                                // When the character's difficulty differs from the chosen grade, a
                                // notice with the grade filled in opens first, with On_Ok2 as its
                                // callback. Otherwise the final confirmation opens at once.
                                if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
                                {
                                    string difficultyFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
                                    string difficultyNotice = string.Empty;
                                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyNotice, new object[]
                                    {
                                        difficultyFormat,
                                        "count",
                                        this.m_i32SelGrade
                                    });
                                    MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok2), null, null, this.m_CurChapterUnique, string.Empty, difficultyNotice);
                                }
                                else
                                {
                                    this.ShowLastMsgBox(null, null);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Its signature matches Action&lt;MsgBoxUI, object&gt;, so it can serve as a message-box
    /// callback as well as a direct call. It fills message 63 with the chapter, the grade and the
    /// title of the chapter's first quest, which is empty when there is none. OK on that box runs
    /// On_Ok.
    /// </summary>
    private void ShowLastMsgBox(MsgBoxUI a_cthis, object a_oObject)
    {
        string title = NrTSingleton<TableText>.Instance.GetText("Interface", "658");
        string messageFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "63");
        CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_CurChapterUnique);
        string targetname = string.Empty;
        if (firstQuestInChapter != null)
        {
            targetname = firstQuestInChapter.GetQuestTitle();
        }
        string message = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
        {
            messageFormat,
            "count1",
            this.m_CurChapterUnique,
            "count2",
            this.m_i32SelGrade,
            "Targetname1",
            targetname
        });
        MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok), this.m_CurChapterUnique, title, message, eMsgType.MB_OK_CANCEL);
    }

    private void On_Ok2(MsgBoxUI a_cthis, object a_oObject)
    {
    }

    /// <summary>
    /// The chapter and grade are read when OK is pressed, not when the box was created. Any change
    /// made in between is what goes into the GS_QUEST_RESET_REQ packet.
    /// </summary>
    private void On_Ok(MsgBoxUI a_cthis, object a_oObject)
    {
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_QUEST_RESET_REQ, new GS_QUEST_RESET_REQ
        {
            i16CharUnique = this.m_shCharUnique,
            i16ChapterUnique = this.m_CurChapterUnique,
            i32SelGrade = this.m_i32SelGrade
        });
    }

    /// <summary>
    /// Switches the dialog to the clicked chapter, then rebuilds the grade rows and refreshes the
    /// price and totals. With no selected row, nothing changes.
    /// </summary>
    private void OnClickList(IUIObject obj)
    {
        IUIListObject selectItem = this.m_ListBox_questlist.GetSelectItem();
        if (selectItem == null)
        {
            return;
        }
        // Reaches the row's ListItem through IEZDragDrop.Data and reverses the key assignment made
        // when the list was filled.
        this.m_CurChapterUnique = (short)(((IEZDragDrop)selectItem).Data as ListItem).Key;
        this.SetGrade();
        this.SetDlgInfo();
    }

    /// <summary>
    /// Checks a newly picked grade. A rejected pick posts notice 454 and moves the drop-down to
    /// index m_i32SelGrade - 1. An accepted pick that differs from the character's difficulty opens
    /// a notice that can lead on to the final confirmation. The labels are refreshed in every case.
    /// </summary>
    private void OnDown(IUIObject obj)
    {
        ListItem listItem = ((IUIListObject)this.m_DropDownList_DropDownList37.SelectedItem).Data as ListItem;
        this.m_i32SelGrade = (int)listItem.Key;
        bool allowed = true;
        // While any page of the chapter is uncleared, only grade 1 passes. Any higher pick goes
        // back to 1.
        if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(this.m_CurChapterUnique))
        {
            if (2 <= this.m_i32SelGrade)
            {
                this.m_i32SelGrade = 1;
                allowed = false;
            }
        }
        else
        {
            // Once all pages are cleared, group 1's LastGrade + 1 is the ceiling. With LastGrade
            // 1, a pick of 4 is rejected while the stored grade stays 4. A missing completion
            // record instead resets the grade to 1.
            CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroup(this.m_CurChapterUnique, 1);
            if (questGroup != null)
            {
                USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
                if (completeQuestInfo != null)
                {
                    if (completeQuestInfo.i32LastGrade + 1 < this.m_i32SelGrade)
                    {
                        allowed = false;
                    }
                }
                else
                {
                    this.m_i32SelGrade = 1;
                    allowed = false;
                }
            }
        }
        // A missing reset-limit entry, or a set reset flag for the grade at index grade - 1,
        // rejects the pick and goes back to grade 1.
        QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_CurChapterUnique);
        if (questResetLimitInfo == null)
        {
            allowed = false;
            this.m_i32SelGrade = 1;
        }
        else
        {
            if (questResetLimitInfo.i32IsReset[this.m_i32SelGrade - 1] == 1)
            {
                allowed = false;
                this.m_i32SelGrade = 1;
            }
        }
        if (!allowed)
        {
            string notice = NrTSingleton<TableText>.Instance.GetText("Notify", "454");
            Main_UI_SystemMessage.ADDMessage(notice, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            // For a grade reset to 1, this selects index 0, the grade 1 row.
            this.m_DropDownList_DropDownList37.SetIndex(this.m_i32SelGrade - 1);
        }
        else
        {
            if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
            {
                string difficultyFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
                string difficultyNotice = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref difficultyNotice, new object[]
                {
                    difficultyFormat,
                    "count",
                    this.m_i32SelGrade
                });
                // Unlike the box opened in OnReset, this one passes ShowLastMsgBox as its third
                // callback, which leads to the final confirmation. When the difficulty already
                // matches, no box opens here.
                MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok2), null, new Action<MsgBoxUI, object>(this.ShowLastMsgBox), this.m_CurChapterUnique, string.Empty, difficultyNotice);
            }
        }
        // Recomputes m_i64Cost and the totals for the grade that remains, so the money check in
        // OnReset uses the current selection.
        this.SetDlgInfo();
    }
}
