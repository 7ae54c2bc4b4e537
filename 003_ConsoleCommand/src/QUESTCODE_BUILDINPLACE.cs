/// <summary>
/// Tracks a build-in-territory condition by counting buildings of the group given by the quest
/// parameter. SetExData stores a second condition's parameter as the kind flag. Both the check and
/// the text pass that flag to GetBuildCount, so SetExData must run first for a nonzero flag to take
/// effect.
/// </summary>
public class QUESTCODE_BUILDINPLACE : CQuestCondition
{
	public QUESTCODE_BUILDINPLACE() {}

    private int i32IsBasic = 0;
    public int I32IsBasic { get { return i32IsBasic; } set { i32IsBasic = value; } }


    public override void SetExData(Protocol.QUEST_COMMON cQuestCommon)
    {
        // Reads index 1, so the quest data must carry at least two conditions.
        I32IsBasic = (int)cQuestCommon.cQuestCondition[1].i64Param;
    }

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        TerritoryInfoManager mgr = TerritoryInfoManager.GetInstance();

        int nCount = 0;
        // 건물 갯수 체크
        nCount = mgr.GetBuildCount((byte)GetParam(), I32IsBasic);

        // The live count replaces the caller's value even when the check fails, so progress
        // reflects the territory rather than the reported number.
        i64ParamVal = nCount;

        // 현재 건물 갯수가 퀘스텡서 원하는 갯수를 넘어 선 경우
        if (i64Param == GetParam() && nCount >= GetParamVal())
            return true;

        return false;
    }

    public override string GetConditionText(long i64ParamVal)
    {
        NrTable_Building_Info_Manager t_Mgr = NrTable_Building_Info_Manager.GetInstance();
        if (t_Mgr == null)
            return string.Empty;

        Building_Info binfo = t_Mgr.GetInfoByGroupIdx((byte)GetParam());
        if (binfo == null)
            return string.Empty;

        TerritoryInfoManager tmgr = TerritoryInfoManager.GetInstance();

        int nCount = 0;

        // 건물 갯수 체크
        nCount = tmgr.GetBuildCount((byte)GetParam(), I32IsBasic);

        // 건물을 건설하시오
        string textBuild = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "9");
        string buftextQuestTitle = System.String.Empty;
        // Unlike most conditions here, count1 is the target and count2 the current count.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, textBuild
                                                                , "targetname", binfo.BUILDING_NAME
                                                                , "count1", GetParamVal().ToString()
                                                                , "count2", nCount.ToString());
        return buftextQuestTitle;
    }
}
