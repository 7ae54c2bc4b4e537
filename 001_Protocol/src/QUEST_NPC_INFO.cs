using System;

/// <summary>
/// A quest one NPC gives, with its group.
/// </summary>
public class QUEST_NPC_INFO
{
    public Int32 i32QuestGroupID;
    public String strQuestUnique = String.Empty;
}
