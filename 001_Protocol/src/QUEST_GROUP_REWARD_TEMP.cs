using System;
using static ValtaNix.NDataReader;

/// <summary>
/// One row of the Group_Reward table: the item a quest group gives at one level (1 to 3).
/// </summary>
public class QUEST_GROUP_REWARD_TEMP
{
    public Int32 i32GroupUnique;
    public Int32 i32Level;
    public Int64 i64ItemUnique;
    public Int32 i32ItemNum;

    /// <summary>
    /// Columns: group unique, level, item unique, item count.
    /// </summary>
    public void SetData(Row tsRow)
    {
        tsRow.GetColumn(0, out i32GroupUnique);
        tsRow.GetColumn(1, out i32Level);
        tsRow.GetColumn(2, out i64ItemUnique);
        tsRow.GetColumn(3, out i32ItemNum);
    }
}
