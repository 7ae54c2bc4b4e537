/// <summary>
/// Checks and describes a building-level condition for the building group given by the quest
/// parameter, with the target level in the quest value. SetExData stores the kind flag from the
/// quest's second condition. A flag of 0 compares the top levels of kinds 1 and 2, while any other
/// flag looks at that one kind. The check writes the level it found back to the caller, and the
/// text repeats the same level choice to show it.
/// </summary>
public class QUESTCODE_UPGRADEBUILDINGINPALACE : CQuestCondition
{
	public QUESTCODE_UPGRADEBUILDINGINPALACE() {}


    /// <summary>
    /// 0 means both kinds 1 and 2 count; any other value is passed through as the single kind to
    /// inspect.
    /// </summary>
    private int i32IsBasic = 0;
    public int I32IsBasic { get { return i32IsBasic; } set { i32IsBasic = value; } }

    public override void SetExData(Protocol.QUEST_COMMON cQuestCommon)
    {
        // Reads index 1, so the quest data must carry at least two conditions.
        I32IsBasic = (int)cQuestCommon.cQuestCondition[1].i64Param;
    }

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        TerritoryInfoManager tmgr = TerritoryInfoManager.GetInstance();
        if (tmgr == null)
            return false;

        if(i32IsBasic == 0)
        {
            // Both lookups pass the group as a byte and the target level as an int, so a group
            // parameter above 255 wraps to a different group.
            Building_Info cInfo1 = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), 1);
            Building_Info cInfo2 = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), 2);
            if (cInfo1 != null && cInfo2 == null)
            {
                if (cInfo1.BD_LEVEL >= GetParamVal() )
                {
                    i64ParamVal = cInfo1.BD_LEVEL;
                    return true;
                }
            }
            else if (cInfo1 == null && cInfo2 != null)
            {
                if (cInfo2.BD_LEVEL >= GetParamVal() )
                {
                    i64ParamVal = cInfo2.BD_LEVEL;
                    return true;
                }
            }
            else if (cInfo1 != null && cInfo2 != null)
            {
                // With both kinds present, one reaching the target is enough and the higher level
                // is reported; e.g. target 3 with levels 4 and 2 writes 4, while levels 2 and 2
                // fall through to false.
                if (cInfo1.BD_LEVEL >= GetParamVal() || cInfo2.BD_LEVEL >= GetParamVal() )
                {
                    if (cInfo1.BD_LEVEL > cInfo2.BD_LEVEL)
                        i64ParamVal = cInfo1.BD_LEVEL;
                    else
                        i64ParamVal = cInfo2.BD_LEVEL;
                    return true;
                }
            }
            else
                return false;
        }
        else
        {
            Building_Info cInfo = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), i32IsBasic);

            // The found level is written even when the final answer below is false.
            if (cInfo != null)
                i64ParamVal = cInfo.BD_LEVEL;

            // The result comes from IsBuildTopLevel, not from comparing the level read above.
            return tmgr.IsBuildTopLevel((byte)GetParam(), (int)GetParamVal(), I32IsBasic);
        }

        // Reached when a kind exists but its level is below the target; the caller's value is then
        // left as it was.
        return false;
        
    }

    /// <summary>
    /// Repeats the level choice from CheckCondition to fill count2, while count1 is the target
    /// level. In the IsBasic 0 branch, count2 stays 0 unless a level reaches the target. The
    /// single-kind branch shows any level it finds. Empty when the group's info is missing.
    /// </summary>
    public override string GetConditionText(long i64ParamVal)
    {
        NrTable_Building_Info_Manager t_Mgr = NrTable_Building_Info_Manager.GetInstance();
        if (t_Mgr == null)
            return string.Empty;

        // 건물을 레벨업하시오.
        string textBuild = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "79");
        TerritoryInfoManager tmgr = TerritoryInfoManager.GetInstance();
        Building_Info binfo = t_Mgr.GetInfoByGroupIdx((byte)GetParam());
        if (binfo == null)
            return string.Empty;
        byte bTopLevel = 0;
        if (i32IsBasic == 0)
        {
            Building_Info cInfo1 = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), 1);
            Building_Info cInfo2 = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), 2);
            if (cInfo1 != null && cInfo2 == null)
            {
                if (cInfo1.BD_LEVEL >= GetParamVal())
                    bTopLevel = cInfo1.BD_LEVEL;
            }
            else if (cInfo1 == null && cInfo2 != null)
            {
                if (cInfo2.BD_LEVEL >= GetParamVal())
                    bTopLevel = cInfo2.BD_LEVEL;
            }
            else if (cInfo1 != null && cInfo2 != null)
            {
                if (cInfo1.BD_LEVEL >= GetParamVal() || cInfo2.BD_LEVEL >= GetParamVal())
                {
                    if (cInfo1.BD_LEVEL > cInfo2.BD_LEVEL)
                        bTopLevel = cInfo1.BD_LEVEL;
                    else
                        bTopLevel = cInfo2.BD_LEVEL;
                }
            }
        }
        else
        {
            Building_Info cInfo = tmgr.GetBuildTopLevel((byte)GetParam(), (int)GetParamVal(), i32IsBasic);
            if (cInfo != null)
                bTopLevel = cInfo.BD_LEVEL;
        }


        string buftextQuestTitle = System.String.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, textBuild
                                                        , "targetname", new string(binfo.BUILDING_NAME.ToCharArray())
                                                        , "count1", GetParamVal().ToString()
                                                        , "count2", bTopLevel.ToString());

        return buftextQuestTitle;
        
    }
}
