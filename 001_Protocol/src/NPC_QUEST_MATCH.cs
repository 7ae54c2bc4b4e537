using System;
using static ValtaNix.NDataReader;

/// <summary>
/// One row of the Npc_Quest_Match table: a quest an NPC gives.
/// </summary>
public class NPC_QUEST_MATCH
{
    public Int64 i64MatchUnique;
    public Int32 NNPCID;
    public Int32 NQUESTGROUPID;
    public String strQUESTID = String.Empty;

    /// <summary>
    /// Columns: match unique, NPC id, quest group id, quest unique.
    /// </summary>
    public void SetData(Row tsRow)
    {
        tsRow.GetColumn(0, out i64MatchUnique);
        tsRow.GetColumn(1, out NNPCID);
        tsRow.GetColumn(2, out NQUESTGROUPID);
        tsRow.GetColumn(3, out strQUESTID);
    }
}
