using System;

/// <summary>
/// One sub-condition of a quest (code, param, value), three per quest, from the Quest_Sub table.
/// </summary>
public class QUEST_COMMON_SUB
{
    public Int32 i32Code;
    public Int64 i64Param;
    public Int64 i64ParamVAl;
}
