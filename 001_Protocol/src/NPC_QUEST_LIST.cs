using System;
using System.Collections.Generic;

/// <summary>
/// The quests one NPC gives.
/// </summary>
public class NPC_QUEST_LIST
{
    public Int32 i32NpcID;
    public List<QUEST_NPC_INFO> NpcQuestList = new List<QUEST_NPC_INFO>();
}
