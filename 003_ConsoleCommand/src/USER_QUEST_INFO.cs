using System;
using System.Collections.Generic;

/// <summary>
/// The player's quests: the accepted ones by slot, split into main and sub lists for the quest
/// menu, and a record per quest group played.
/// </summary>
public class USER_QUEST_INFO
{
    public USER_CURRENT_QUEST_INFO[] stUserCurrentQuestInfo = new USER_CURRENT_QUEST_INFO[QUEST_CONST.USER_CURRENT_QUEST_MAX];
    public Dictionary<int, USER_QUEST_COMPLETE_INFO> CompleteInfoHasTable = new Dictionary<int, USER_QUEST_COMPLETE_INFO>();
    public List<USER_CURRENT_QUEST_INFO> mainList = new List<USER_CURRENT_QUEST_INFO>();
    public List<USER_CURRENT_QUEST_INFO> subList = new List<USER_CURRENT_QUEST_INFO>();

    public USER_QUEST_INFO()
    {
        for (int i = 0; i < stUserCurrentQuestInfo.Length; i++)
        {
            stUserCurrentQuestInfo[i] = new USER_CURRENT_QUEST_INFO();
        }
    }
}
