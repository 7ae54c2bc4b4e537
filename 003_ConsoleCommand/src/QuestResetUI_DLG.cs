using GAME;
using PROTOCOL.GAME;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

/// <summary>
/// This dialog lets the player pick a story chapter and a difficulty grade from 1 to 5, shows the
/// summed rewards and the reset price for that grade, and sends a reset request once the checks
/// pass and the player confirms.
/// </summary>
public class QuestResetUI_DLG : EzForm
{
    private UnityForms.Button m_Button_Button6;
    private Label m_Label_QstTitle;
    private QuestResetPageInfo_Dlg m_PageInfo_Dlg;
    private ListBox m_ListBox_questlist;
    /// <summary>
    /// This is the selected chapter. It starts at 1 and is only replaced by a click on the chapter
    /// list.
    /// </summary>
    private short m_CurChapterUnique;
    private short m_shCharUnique;
    private UnityForms.Label m_Questreset_gradeinfo_exp;
    private UnityForms.Label m_Questreset_gradeinfo_money;
    private UnityForms.Label m_Questreset_gradeinfo_price;
    private UnityForms.Label m_Questreset_windowtitle;
    private UnityForms.Button m_Button_Button38;
    private DropDownList m_DropDownList_DropDownList37;
    /// <summary>
    /// This price is cached by SetDlgInfo for the current chapter and grade, and OnReset compares
    /// it against the player's money.
    /// </summary>
    private long m_i64Cost;
    /// <summary>
    /// The selected grade runs from 1 to 5 and indexes grade-based tables as grade minus one, so it
    /// must never reach 0.
    /// </summary>
    private int m_i32SelGrade = 1;
    private string str1102 = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");
    private string str1205 = NrTSingleton<CTextParser>.Instance.GetTextColor("1205");

    public QuestResetUI_DLG()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ResolutionMode, ref form, "QuestReset/DLG_Questreset_mobile", G_ID.QUESTRESET_DLG, true);
        this.SetScreenCenter();
        base.ShowBlackBG();
    }

    public override void SetComponent()
    {
        // The first chapter is selected before SetGrade runs, because SetGrade reads progress for
        // m_CurChapterUnique.
        this.m_CurChapterUnique = 1;
        this.m_Questreset_gradeinfo_exp = base.GetControl("Questreset_gradeinfo_exp") as UnityForms.Label;
        this.m_Questreset_gradeinfo_money = base.GetControl("Questreset_gradeinfo_money") as UnityForms.Label;
        this.m_Button_Button6 = base.GetControl("Button_Button6") as UnityForms.Button;
        this.m_DropDownList_DropDownList37 = base.GetControl("DropDownList_DropDownList37") as DropDownList;
        this.m_Button_Button38 = base.GetControl("Button_Button38") as UnityForms.Button;
        this.m_Questreset_windowtitle = base.GetControl("Questreset_windowtitle") as UnityForms.Label;
        this.m_ListBox_questlist = base.GetControl("ListBox_questlist") as ListBox;
        this.m_Questreset_gradeinfo_price = base.GetControl("Questreset_gradeinfo_price") as UnityForms.Label;
        UnityForms.Button expr_A3 = this.m_Button_Button6;
        expr_A3.Click = (EZValueChangedDelegate)Delegate.Combine(expr_A3.Click, new EZValueChangedDelegate(this.BtnInit));
        // Five columns, one per star, each 20 units wide and spaced 22 apart, make up one grade
        // row.
        this.m_DropDownList_DropDownList37.ColumnNum = 5;
        this.m_DropDownList_DropDownList37.UseColumnRect = true;
        this.m_DropDownList_DropDownList37.SetColumnRect(0, 6, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(1, 28, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(2, 50, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(3, 72, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetColumnRect(4, 94, 4, 20, 20);
        this.m_DropDownList_DropDownList37.SetViewArea(5);
        // SetGrade is called before the value-changed delegate is attached, so filling the list
        // does not trigger OnDown.
        this.SetGrade();
        UnityForms.Button expr_16F = this.m_Button_Button38;
        expr_16F.Click = (EZValueChangedDelegate)Delegate.Combine(expr_16F.Click, new EZValueChangedDelegate(this.OnReset));
        this.m_DropDownList_DropDownList37.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnDown));
        this.m_DropDownList_DropDownList37.RepositionItems();
        this.m_DropDownList_DropDownList37.SetFirstItem();
        // This resets to grade 1 to match SetFirstItem. SetGroupInfo sets it again anyway.
        this.m_i32SelGrade = 1;
        this.SetGroupInfo();
        string text = NrTSingleton<TableText>.Instance.GetText("Interface", "663");
        string empty = string.Empty;
        this.m_ListBox_questlist.UseColumnRect = true;
        this.m_ListBox_questlist.ColumnNum = 1;
        this.m_ListBox_questlist.SetColumnRect(0, 9, 0, 212, 30, SpriteText.Anchor_Pos.Middle_Left, 15f);
        foreach (QUEST_CHAPTER current in NrTSingleton<CQuestManager>.Instance.GetHashQuestChapter().Values)
        {
            // Chapters with a unique of zero or less are not listed.
            if (current.i16QuestChapterUnique > 0)
            {
                ListItem listItem = new ListItem();
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[]
                {
                    text,
                    "targetname1",
                    current.i16QuestChapterUnique
                });
                // Colour 1102 marks chapters whose pages are not all cleared, and colour 1205
                // marks chapters where they are.
                if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(current.i16QuestChapterUnique))
                {
                    listItem.SetColumnStr(0, string.Format("{0} {1}", empty, current.GetChapterTitle()), this.str1102);
                }
                else
                {
                    listItem.SetColumnStr(0, string.Format("{0} {1}", empty, current.GetChapterTitle()), this.str1205);
                }
                listItem.Key = current.i16QuestChapterUnique;
                this.m_ListBox_questlist.Add(listItem);
            }
        }
        this.m_ListBox_questlist.RepositionItems();
        this.m_ListBox_questlist.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnClickList));
    }

    /// <summary>
    /// This rebuilds the five grade rows for the current chapter. Key N is always grade N, so row
    /// index equals grade minus one, which OnDown's SetIndex relies on.
    /// </summary>
    private void SetGrade()
    {
        USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(this.m_CurChapterUnique);
        int num = 0;
        if (completeQuestInfo != null)
        {
            num = completeQuestInfo.i32LastGrade;
        }
        QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_CurChapterUnique);
        if (questResetLimitInfo == null)
        {
            num = 1;
        }
        else
        {
            // i32IsReset is indexed by grade minus one, so m_i32SelGrade must stay within 1..5
            // here; a grade of 0 would read index -1 and throw. When this grade is already marked
            // as reset, the list falls back to showing progress as if only grade 1 were reached.
            if (questResetLimitInfo.i32IsReset[this.m_i32SelGrade - 1] == 1)
            {
                num = 1;
            }
        }
        // Both a missing progress record and a last grade of 0 are treated as grade 1.
        if (num <= 0)
        {
            num = 1;
        }
        this.m_DropDownList_DropDownList37.Clear();
        // A chapter that is not reset-cleared gets a fixed star pattern. Otherwise the Star21
        // icons mark the grades already reached, based on num.
        if (NrTSingleton<NrQuestSystem>.Instance.IsClearChapterReset(this.m_CurChapterUnique) == false)
        {
            ListItem listItem = new ListItem();
            listItem.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            listItem.SetColumnGUIContent(1, string.Empty, "Com_I_Star22");
            listItem.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            listItem.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            listItem.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            listItem.Key = 1;
            this.m_DropDownList_DropDownList37.Add(listItem);
            ListItem listItem2 = new ListItem();
            listItem2.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            listItem2.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            listItem2.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            listItem2.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            listItem2.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            listItem2.Key = 2;
            this.m_DropDownList_DropDownList37.Add(listItem2);
            ListItem listItem3 = new ListItem();
            listItem3.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            listItem3.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            listItem3.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            listItem3.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            listItem3.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            listItem3.Key = 3;
            this.m_DropDownList_DropDownList37.Add(listItem3);
            ListItem listItem4 = new ListItem();
            listItem4.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            listItem4.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            listItem4.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            listItem4.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
            listItem4.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            listItem4.Key = 4;
            this.m_DropDownList_DropDownList37.Add(listItem4);
            ListItem listItem5 = new ListItem();
            listItem5.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
            listItem5.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
            listItem5.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
            listItem5.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
            listItem5.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
            listItem5.Key = 5;
            this.m_DropDownList_DropDownList37.Add(listItem5);
        }
        else
        {
            ListItem listItem6 = new ListItem();
            listItem6.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
            listItem6.SetColumnGUIContent(1, string.Empty, "Com_I_Star22");
            listItem6.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
            listItem6.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
            listItem6.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
            listItem6.Key = 1;
            this.m_DropDownList_DropDownList37.Add(listItem6);
            // Values of num above 5 match no case, which leaves only the grade 1 row in the list.
            switch (num)
            {
                case 1:
                {
                    ListItem listItem7 = new ListItem();
                    listItem7.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem7.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem7.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    listItem7.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem7.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem7.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(listItem7);
                    ListItem listItem8 = new ListItem();
                    listItem8.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem8.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem8.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem8.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem8.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem8.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(listItem8);
                    ListItem listItem9 = new ListItem();
                    listItem9.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem9.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem9.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem9.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    listItem9.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem9.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(listItem9);
                    ListItem listItem10 = new ListItem();
                    listItem10.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem10.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem10.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem10.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    listItem10.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    listItem10.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(listItem10);
                    break;
                }
                case 2:
                {
                    ListItem listItem11 = new ListItem();
                    listItem11.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem11.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem11.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    listItem11.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem11.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem11.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(listItem11);
                    ListItem listItem12 = new ListItem();
                    listItem12.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem12.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem12.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem12.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem12.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem12.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(listItem12);
                    ListItem listItem13 = new ListItem();
                    listItem13.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem13.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem13.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem13.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    listItem13.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem13.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(listItem13);
                    ListItem listItem14 = new ListItem();
                    listItem14.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem14.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem14.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem14.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    listItem14.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    listItem14.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(listItem14);
                    break;
                }
                case 3:
                {
                    ListItem listItem15 = new ListItem();
                    listItem15.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem15.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem15.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    listItem15.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem15.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem15.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(listItem15);
                    ListItem listItem16 = new ListItem();
                    listItem16.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem16.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem16.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem16.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem16.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem16.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(listItem16);
                    ListItem listItem17 = new ListItem();
                    listItem17.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem17.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem17.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem17.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    listItem17.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem17.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(listItem17);
                    ListItem listItem18 = new ListItem();
                    listItem18.SetColumnGUIContent(0, string.Empty, "Com_I_Star24");
                    listItem18.SetColumnGUIContent(1, string.Empty, "Com_I_Star24");
                    listItem18.SetColumnGUIContent(2, string.Empty, "Com_I_Star24");
                    listItem18.SetColumnGUIContent(3, string.Empty, "Com_I_Star24");
                    listItem18.SetColumnGUIContent(4, string.Empty, "Com_I_Star24");
                    listItem18.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(listItem18);
                    break;
                }
                case 4:
                case 5:
                {
                    ListItem listItem19 = new ListItem();
                    listItem19.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem19.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem19.SetColumnGUIContent(2, string.Empty, "Com_I_Star22");
                    listItem19.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem19.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem19.Key = 2;
                    this.m_DropDownList_DropDownList37.Add(listItem19);
                    ListItem listItem20 = new ListItem();
                    listItem20.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem20.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem20.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem20.SetColumnGUIContent(3, string.Empty, "Com_I_Star22");
                    listItem20.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem20.Key = 3;
                    this.m_DropDownList_DropDownList37.Add(listItem20);
                    ListItem listItem21 = new ListItem();
                    listItem21.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem21.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem21.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem21.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    listItem21.SetColumnGUIContent(4, string.Empty, "Com_I_Star22");
                    listItem21.Key = 4;
                    this.m_DropDownList_DropDownList37.Add(listItem21);
                    ListItem listItem22 = new ListItem();
                    listItem22.SetColumnGUIContent(0, string.Empty, "Com_I_Star21");
                    listItem22.SetColumnGUIContent(1, string.Empty, "Com_I_Star21");
                    listItem22.SetColumnGUIContent(2, string.Empty, "Com_I_Star21");
                    listItem22.SetColumnGUIContent(3, string.Empty, "Com_I_Star21");
                    listItem22.SetColumnGUIContent(4, string.Empty, "Com_I_Star21");
                    listItem22.Key = 5;
                    this.m_DropDownList_DropDownList37.Add(listItem22);
                    break;
                }
            }
        }
        this.m_DropDownList_DropDownList37.RepositionItems();
        this.m_DropDownList_DropDownList37.SetFirstItem();
    }

    /// <summary>
    /// This comparer orders groups by GetGroupSort. Equal sort values return 1 instead of 0, so it
    /// never reports two groups as equal.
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
    /// This opens the page info dialog for the selected chapter. If the form fails to load, nothing
    /// is shown.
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
    /// Each chapter change goes back to grade 1 before the info is refreshed.
    /// </summary>
    public void SetGroupInfo()
    {
        this.m_i32SelGrade = 1;
        this.SetDlgInfo();
    }

    /// <summary>
    /// This refreshes the title, the price and the reward totals for the current chapter and grade.
    /// Money and experience are summed over every quest in every group of this chapter.
    /// </summary>
    private void SetDlgInfo()
    {
        long num = 0L;
        long num2 = 0L;
        string text = NrTSingleton<TableText>.Instance.GetText("Interface", "663");
        string empty = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[]
        {
            text,
            "targetname1",
            this.m_CurChapterUnique
        });
        this.m_Questreset_windowtitle.Text = empty;
        this.m_i64Cost = NrTSingleton<CQuestManager>.Instance.GetChapterResetPrice(this.m_CurChapterUnique, this.m_i32SelGrade);
        this.m_Questreset_gradeinfo_price.Text = this.m_i64Cost.ToString();
        // For chapter 0 the title and price are updated but the reward labels keep their earlier
        // text.
        if (this.m_CurChapterUnique != 0)
        {
            using (List<CQuestGroup>.Enumerator enumerator = NrTSingleton<CQuestManager>.Instance.GetQuestGroupSortList().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CQuestGroup current = enumerator.Current;
                    if (this.m_CurChapterUnique == current.GetChapterUnique())
                    {
                        using (List<QUEST_SORTID>.Enumerator enumerator2 = current.m_QuestList.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                QUEST_SORTID current2 = enumerator2.Current;
                                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(current2.m_strQuestUnique);
                                if (questByQuestUnique != null)
                                {
                                    // cQuestRewardItem is indexed by grade minus one, so the
                                    // selected grade must be between 1 and the array length. A
                                    // null slot adds nothing to the totals instead of failing.
                                    QEUST_REWARD_ITEM qEUST_REWARD_ITEM = questByQuestUnique.GetQuestCommon().cQuestRewardItem[this.m_i32SelGrade - 1];
                                    if (qEUST_REWARD_ITEM != null)
                                    {
                                        num += qEUST_REWARD_ITEM.i64RewardMoney;
                                        num2 += qEUST_REWARD_ITEM.i64RewardExp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.m_Questreset_gradeinfo_exp.Text = ANNUALIZED.Convert(num2);
            this.m_Questreset_gradeinfo_money.Text = ANNUALIZED.Convert(num);
        }
    }

    private void OnReset(IUIObject obj)
    {
        // The checks run in order: the chapter exists, grade 1 needs all pages cleared, the
        // chapter must be reset-cleared, the player needs enough money, and then the grade limit
        // is checked against group 1 of the chapter.
        if (this.m_CurChapterUnique != 0)
        {
            if (!NrTSingleton<NrQuestSystem>.Instance.IsExistChapter(this.m_CurChapterUnique))
            {
                string text = NrTSingleton<TableText>.Instance.GetText("Notify", "657");
                Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            }
            else
            {
                if (this.m_i32SelGrade == 1 && !NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(this.m_CurChapterUnique))
                {
                    string text2 = NrTSingleton<TableText>.Instance.GetText("Notify", "2089");
                    string empty = string.Empty;
                    TsLog.Log("2089 = {0}", new object[]
                    {
                        text2
                    });
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[]
                    {
                        text2,
                        "Count1",
                        this.m_CurChapterUnique
                    });
                    Main_UI_SystemMessage.ADDMessage(empty, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                }
                else
                {
                    if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterReset(this.m_CurChapterUnique))
                    {
                        string text3 = NrTSingleton<TableText>.Instance.GetText("Notify", "103");
                        Main_UI_SystemMessage.ADDMessage(text3, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                    }
                    else
                    {
                        if (NrTSingleton<NrCharacterManager>.Instance.Get_Money() < this.m_i64Cost)
                        {
                            string text4 = NrTSingleton<TableText>.Instance.GetText("Notify", "102");
                            Main_UI_SystemMessage.ADDMessage(text4, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                        }
                        else
                        {
                            bool flag = false;
                            CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroup(this.m_CurChapterUnique, 1);
                            // Without a first group, the button does nothing and shows no message.
                            if (questGroup == null)
                            {
                                return;
                            }
                            USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
                            if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(questGroup.GetGroupUnique()) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE)
                            {
                                if (completeQuestInfo != null)
                                {
                                    // While the first group is in the NONE state, the player may
                                    // go one grade beyond the last recorded one, which matches the
                                    // rule in OnDown. Once the group has another state, the grade
                                    // may not exceed the last recorded one.
                                    if (completeQuestInfo.i32LastGrade + 1 >= this.m_i32SelGrade)
                                    {
                                        flag = true;
                                    }
                                }
                            }
                            else
                            {
                                if (completeQuestInfo != null)
                                {
                                    if (completeQuestInfo.i32LastGrade >= this.m_i32SelGrade)
                                    {
                                        flag = true;
                                    }
                                }
                                else
                                {
                                    // This inner check is always true in this branch. With no
                                    // completion record, the reset is forced to grade 1 and still
                                    // allowed.
                                    if (completeQuestInfo == null)
                                    {
                                        this.m_i32SelGrade = 1;
                                        flag = true;
                                    }
                                }
                            }
                            if (flag)
                            {
                                // A grade different from the character's current difficulty first
                                // shows a notice, and On_Ok2 does nothing. Only the
                                // equal-difficulty path reaches ShowLastMsgBox and the send below.
                                if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
                                {
                                    string text5 = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
                                    string empty2 = string.Empty;
                                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty2, new object[]
                                    {
                                        text5,
                                        "count",
                                        this.m_i32SelGrade
                                    });
                                    MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok2), null, null, this.m_CurChapterUnique, string.Empty, empty2);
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

    private void ShowLastMsgBox(MsgBoxUI a_cthis, object a_oObject)
    {
        string text = NrTSingleton<TableText>.Instance.GetText("Interface", "658");
        string text2 = NrTSingleton<TableText>.Instance.GetText("MessageBox", "63");
        CQuest firstQuestInChapter = NrTSingleton<CQuestManager>.Instance.GetFirstQuestInChapter(this.m_CurChapterUnique);
        string targetname = string.Empty;
        if (firstQuestInChapter != null)
        {
            targetname = firstQuestInChapter.GetQuestTitle();
        }
        string empty = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[]
        {
            text2,
            "count1",
            this.m_CurChapterUnique,
            "count2",
            this.m_i32SelGrade,
            "Targetname1",
            targetname
        });
        MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok), this.m_CurChapterUnique, text, empty, eMsgType.MB_OK_CANCEL);
    }

    private void On_Ok2(MsgBoxUI a_cthis, object a_oObject)
    {
    }

    private void On_Ok(MsgBoxUI a_cthis, object a_oObject)
    {
        // This sends the reset request with the chapter and grade held when the confirm is
        // pressed. If the selection changed while the box was open, the newer values are sent.
        // Packet id 14011 has to match the server's handler for GS_QUEST_RESET_REQ.
        PROTOCOL.SendPacket.GetInstance().SendObject(14011, new GS_QUEST_RESET_REQ
        {
            i16CharUnique = this.m_shCharUnique,
            i16ChapterUnique = this.m_CurChapterUnique,
            i32SelGrade = this.m_i32SelGrade
        });
    }

    private void OnClickList(IUIObject obj)
    {
        IUIListObject selectItem = this.m_ListBox_questlist.GetSelectItem();
        if (selectItem == null)
        {
            return;
        }
        // The list row key is the chapter unique stored as a short when the list is built in
        // SetComponent. The cast back to short relies on that stored type, so changing the key
        // type there breaks this unboxing.
        this.m_CurChapterUnique = (short)(((IEZDragDrop)selectItem).Data as ListItem).Key;
        // SetGrade must run before SetDlgInfo. It rebuilds the grade list for the new chapter and
        // selects its first item, so the displayed price and rewards line up with the visible
        // selection.
        this.SetGrade();
        this.SetDlgInfo();
    }

    private void OnDown(IUIObject obj)
    {
        // This reads the chosen row's Key, which is the grade from 1 to 5.
        ListItem listItem = ((IUIListObject)this.m_DropDownList_DropDownList37.SelectedItem).Data as ListItem;
        this.m_i32SelGrade = (int)listItem.Key;
        bool flag = true;
        // While not all pages are cleared, only grade 1 is allowed.
        if (!NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(this.m_CurChapterUnique))
        {
            if (2 <= this.m_i32SelGrade)
            {
                this.m_i32SelGrade = 1;
                flag = false;
            }
        }
        else
        {
            CQuestGroup questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroup(this.m_CurChapterUnique, 1);
            if (questGroup != null)
            {
                USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
                if (completeQuestInfo != null)
                {
                    // Only one grade above the last recorded grade may be picked. For example, a
                    // last grade of 2 allows grades 1 to 3, and picking 4 is refused.
                    if (completeQuestInfo.i32LastGrade + 1 < this.m_i32SelGrade)
                    {
                        flag = false;
                    }
                }
                else
                {
                    // With no completion record, the grade is forced to 1 and the choice is
                    // reported as refused.
                    this.m_i32SelGrade = 1;
                    flag = false;
                }
            }
        }
        QUEST_RESET_LIMIT_INFO questResetLimitInfo = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(this.m_CurChapterUnique);
        if (questResetLimitInfo == null)
        {
            flag = false;
            this.m_i32SelGrade = 1;
        }
        else
        {
            // Same grade-minus-one indexing as in SetGrade. A grade already flagged as reset is
            // refused and the selection drops back to grade 1, so the later SetIndex call moves
            // the list to its first row.
            if (questResetLimitInfo.i32IsReset[this.m_i32SelGrade - 1] == 1)
            {
                flag = false;
                this.m_i32SelGrade = 1;
            }
        }
        // A refused choice shows notice 454 and moves the list back to the corrected grade, either
        // 1 or the one picked when only the upper-grade rule failed.
        if (!flag)
        {
            string text = NrTSingleton<TableText>.Instance.GetText("Notify", "454");
            Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            this.m_DropDownList_DropDownList37.SetIndex(this.m_i32SelGrade - 1);
        }
        else
        {
            if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() != this.m_i32SelGrade)
            {
                string text2 = NrTSingleton<TableText>.Instance.GetText("MessageBox", "349");
                string empty = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[]
                {
                    text2,
                    "count",
                    this.m_i32SelGrade
                });
                // Here the second callback goes to ShowLastMsgBox, so after the difficulty notice
                // the player still gets the final confirm. In OnReset that slot is null, so the
                // notice there ends the flow.
                MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Ok2), null, new Action<MsgBoxUI, object>(this.ShowLastMsgBox), this.m_CurChapterUnique, string.Empty, empty);
            }
        }
        // This always refreshes the display, including after a refusal, so the price matches
        // m_i32SelGrade.
        this.SetDlgInfo();
    }
}
