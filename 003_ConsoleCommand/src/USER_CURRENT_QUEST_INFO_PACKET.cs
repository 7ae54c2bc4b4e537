using System;

/// <summary>
/// One accepted quest as the server sends it: its unique and group, the progress of its three
/// conditions, whether it failed, its grade and its time limit.
/// </summary>
public class USER_CURRENT_QUEST_INFO_PACKET
{
    public string strQuestUnique = string.Empty;
    public int i32QuestGroupUnique;
    public long[] i64ParamVal = new long[QUEST_CONST.QUEST_CONDITION_MAX];
    public byte bFailed;
    public int i32Grade;
    public long i64QuestTime;
    public long i64LastTime;
}
