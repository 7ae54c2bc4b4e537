using System;

/// <summary>
/// One quest objective: its code (QUEST_CONST.eQUESTCODE), the target it names (a char kind, an
/// item unique...) and the count it asks for, with the place and character the auto path heads
/// for. A packet carrying progress sends the current count in i64ParamVal.
/// </summary>
public class QUEST_CONDITION
{
    public Int32 i32QuestCode;
    public Int64 i64Param;
    public Int64 i64ParamVal;
    public Int32 i32CharKind;
    public Int32 i32CastleUnique;
    public Int32 i32SectonUnique;
    public Single fTargetPosX;
    public Single fTargetPosZ;
}
