/*
 * Fills a two-column list with the important page groups of one quest chapter, showing each page's
 * number and title and whether it is complete, ongoing or not started. SetComponent must run
 * first: it fetches the list and title controls, sets up the columns, and caches the colour codes
 * and interface strings. SetListInfo then collects the chapter's groups, orders them with
 * AscendingNum, sets the window title, and rebuilds the list rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityForms;

public class QuestResetPageInfo_Dlg : EzForm
{
    private Label m_Questreset_windowtitle;
    private ListBox m_Questreset_titlelist;

    /// <summary>
    /// Colour codes from the text parser, applied per column; title cells use str1202 and the
    /// status column varies with group state.
    /// </summary>
    string str1202 = string.Empty;
    string str1205 = string.Empty;
    string str1102 = string.Empty;


    string strComplete = string.Empty;
    string strOngoing = string.Empty;
    string strEmpty = string.Empty;
    string strPage = string.Empty;

    public QuestResetPageInfo_Dlg()
    { 
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Mobile, ref form, "QuestReset/DLG_Questreset_subtitlelist_mobile", G_ID.QUEST_RESET_PAGE_INFO_DLG, true);
        SetScreenCenter();
    }


    public override void SetComponent()
    {
        m_Questreset_titlelist = GetControl("Questreset_titlelist") as ListBox;
        m_Questreset_windowtitle = GetControl("Questreset_windowtitle") as Label;

        m_Questreset_titlelist.UseColumnRect = true;
        m_Questreset_titlelist.ColumnNum = 2;
        // Column 0 holds the left-aligned page title and column 1 the right-aligned status, both
        // 30 high with text size 15.
        m_Questreset_titlelist.SetColumnRect(0, 23, 0, 247, 30, SpriteText.Anchor_Pos.Left, 15);
        m_Questreset_titlelist.SetColumnRect(1, 294, 0, 113, 30, SpriteText.Anchor_Pos.Right, 15);


        str1202 = NrTSingleton<CTextParser>.Instance.GetTextColor("1202");
        str1205 = NrTSingleton<CTextParser>.Instance.GetTextColor("1205");
        str1102 = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");


        strComplete = NrTSingleton<TableText>.Instance.GetText("Interface", "1606");
        strOngoing = NrTSingleton<TableText>.Instance.GetText("Interface", "1607");
        strEmpty = NrTSingleton<TableText>.Instance.GetText("Interface", "1660");
        strPage = NrTSingleton<TableText>.Instance.GetText("Interface", "666");

    }

    public void SetListInfo(short i16ChapterUnique)
    {
        List<CQuestGroup> CQuestGroupList = new List<CQuestGroup>();

        foreach (CQuestGroup sQuestGroup in NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup().Values)
        {
            // Only groups of this chapter whose GetGroupImportant value is 1 are listed.
            if (sQuestGroup.GetChapterUnique() == i16ChapterUnique && sQuestGroup.GetGroupImportant() == 1)
            {
                CQuestGroupList.Add(sQuestGroup);
            }
        }

        CQuestGroupList.Sort(AscendingNum);




        QUEST_CHAPTER qc = NrTSingleton<CQuestManager>.Instance.GetChapter(i16ChapterUnique);
        // If the chapter is unknown, the window title keeps whatever text it already had.
        if (qc != null)
        {
            string text = NrTSingleton<TableText>.Instance.GetText("Interface", "663");
            string textBuf = string.Empty;
            // The "targetname1" parameter receives the chapter's unique number, and the chapter
            // title is appended after a space.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textBuf, text, "targetname1", qc.i16QuestChapterUnique);
            m_Questreset_windowtitle.Text = textBuf + " " + qc.GetChapterTitle();
        }

        // Clears old rows so repeated calls do not pile up entries.
        m_Questreset_titlelist.Clear();
        foreach (CQuestGroup group in CQuestGroupList)
        {            
            // Cleared groups get the complete text in colour str1205; QuestGroupClearCheck may be
            // evaluated twice for one group.
            if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(group.GetGroupUnique()) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR)
            {
            
                UnityForms.ListItem listItem = new UnityForms.ListItem();
				// With page 3, the "666" page string and title T, the cell reads "3" + page string
				// + " T".
				listItem.SetColumnStr(0, string.Format("{0}{1} {2}",group.GetPageNum(),strPage,group.GetGroupTitle()) ,str1202 );
				listItem.SetColumnStr(1, strComplete, str1205);
                m_Questreset_titlelist.Add(listItem);
            }
            else if (NrTSingleton<NrQuestSystem>.Instance.QuestGroupClearCheck(group.GetGroupUnique()) == QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ONGONIG)
            {
                UnityForms.ListItem listItem = new UnityForms.ListItem();
				listItem.SetColumnStr(0, string.Format("{0}{1} {2}", group.GetPageNum(), strPage, group.GetGroupTitle()), str1202);
				listItem.SetColumnStr(1, strOngoing, str1202);
                m_Questreset_titlelist.Add(listItem);
            }
            else
            {
                // Any state other than clear or ongoing falls here and shows the empty text in
                // colour str1102.
                UnityForms.ListItem listItem = new UnityForms.ListItem();
				listItem.SetColumnStr(0, string.Format("{0}{1} {2}", group.GetPageNum(), strPage, group.GetGroupTitle()), str1202);
				listItem.SetColumnStr(1, strEmpty, str1102);
                m_Questreset_titlelist.Add(listItem);
            }
        }
        // Lays the rows out again after they have all been added.
        m_Questreset_titlelist.RepositionItems();
    }


    /// <summary>
    /// Orders groups by GetGroupSort ascending; it returns 1 when x's key is greater than or equal
    /// to y's and never returns 0, so groups sharing a key have no fixed relative order.
    /// </summary>
    static int AscendingNum(CQuestGroup x, CQuestGroup y)
    {
        if (x.GetGroupSort() >= y.GetGroupSort())
            return 1;
        else
            return -1;
    }

   
}
