using System;
using System.Collections.Generic;

/// <summary>
/// One quest group (a page of a chapter): its table record and its quests in sort order.
/// </summary>
public class CQuestGroup
{
    private QUEST_GROUP_INFO m_kGroupInfo = new QUEST_GROUP_INFO();

    /// <summary>
    /// The group's quests by sort number; SortingQuestInGroup puts them in order once loading ends.
    /// </summary>
    public List<QUEST_SORTID> m_QuestList = new List<QUEST_SORTID>();

    public void SetQuestGroupInfo(QUEST_GROUP_INFO kGroupInfo)
    {
        m_kGroupInfo = kGroupInfo;
    }

    public QUEST_GROUP_INFO GetGroupInfo()
    {
        return m_kGroupInfo;
    }

    public int GetGroupUnique()
    {
        return m_kGroupInfo.m_i32QuestGroupUniuque;
    }

    public short GetChapterUnique()
    {
        return m_kGroupInfo.m_i16QuestChapterUnique;
    }

    public short GetPageUnique()
    {
        return m_kGroupInfo.m_i16QuestPageUnique;
    }

    public short GetPageNum()
    {
        return m_kGroupInfo.m_i16QuestPageUnique;
    }

    public int GetGroupSort()
    {
        return m_kGroupInfo.m_i32PageSort;
    }

    /// <summary>
    /// 1 for a main (story) group, 10 for a daily group, other values for sub groups.
    /// </summary>
    public int GetGroupImportant()
    {
        return m_kGroupInfo.m_i32QuestImportant;
    }

    public short IsReset()
    {
        return m_kGroupInfo.m_i16IsReset;
    }

    /// <summary>
    /// The cost of resetting the group at a grade (1 to 3); 0 outside them.
    /// </summary>
    public long GetResetCost(int i32Grade)
    {
        if (i32Grade < 1 || i32Grade > m_kGroupInfo.m_i64QuestResetCost.Length)
        {
            return 0;
        }
        return m_kGroupInfo.m_i64QuestResetCost[i32Grade - 1];
    }

    public string GetGroupTitle()
    {
        return NrTSingleton<TableText>.Instance.GetText(m_kGroupInfo.m_i32LangType, m_kGroupInfo.m_strLangIdx);
    }

    /// <summary>
    /// "chapter-page", e.g. "3-2".
    /// </summary>
    public string GetCharpterPageString()
    {
        return string.Format("{0}-{1}", GetChapterUnique(), GetPageUnique());
    }

    public int GetQuestCount()
    {
        return m_QuestList.Count;
    }

    public void AddQuestInfGroup(CQuest cQuest)
    {
        QUEST_SORTID kSortID = new QUEST_SORTID();
        kSortID.m_i32QuestSort = cQuest.GetQuestCommon().i32QuestSort;
        kSortID.m_strQuestUnique = cQuest.GetQuestUnique();
        m_QuestList.Add(kSortID);
    }

    public void SortingQuestInGroup()
    {
        m_QuestList.Sort(CQuestManager.AscendingQuestNum);
    }

    /// <summary>
    /// The sort number of a quest of this group; -1 when the group does not hold it.
    /// </summary>
    public int GetQuestSortNum(string strQuestUnique)
    {
        foreach (QUEST_SORTID kSortID in m_QuestList)
        {
            if (kSortID.m_strQuestUnique == strQuestUnique)
            {
                return kSortID.m_i32QuestSort;
            }
        }
        return -1;
    }

    public CQuest GetFirstQuest()
    {
        if (m_QuestList.Count == 0)
        {
            return null;
        }
        return NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestList[0].m_strQuestUnique);
    }

    public CQuest GetLastQuest()
    {
        if (m_QuestList.Count == 0)
        {
            return null;
        }
        return NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(m_QuestList[m_QuestList.Count - 1].m_strQuestUnique);
    }
}
