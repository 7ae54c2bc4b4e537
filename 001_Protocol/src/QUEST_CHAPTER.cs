using System;
using System.Collections.Generic;

/// <summary>
/// A quest chapter: its unique, the text of its title and the groups (pages) it holds, sorted by
/// page once loading ends.
/// </summary>
public class QUEST_CHAPTER
{
    public Int16 i16QuestChapterUnique;
    public Int32 i32Lang_Type_Chapter;
    public String strLang_Idx_Chapter = String.Empty;
    public Boolean bIsLimit;
    public List<CQuestGroup> m_GroupList = new List<CQuestGroup>();

    public string GetChapterTitle()
    {
        return NrTSingleton<TableText>.Instance.GetText(i32Lang_Type_Chapter, strLang_Idx_Chapter);
    }
}
