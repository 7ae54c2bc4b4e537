using System;

/// <summary>
/// A quest group's reward items, one per level (level 1 in slot 0), gathered from the
/// Group_Reward rows.
/// </summary>
public class QUEST_GROUP_REWARD
{
    public Int32 i32GroupUnique;
    public Int64[] i64ItemUnique = new Int64[QUEST_CONST.QUEST_GRADE_NUM];
    public Int32[] i32ItemNum = new Int32[QUEST_CONST.QUEST_GRADE_NUM];
}
