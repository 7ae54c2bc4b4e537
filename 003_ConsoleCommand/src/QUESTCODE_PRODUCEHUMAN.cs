/// <summary>
/// Population condition that reads the territory's people count for the kind flag set by SetExData
/// and passes once that count reaches the target. The check leaves the caller's value unchanged.
/// The text recounts, showing the current count as count1 and the target as count2.
/// </summary>
public class QUESTCODE_PRODUCEHUMAN : CQuestCondition
{
	public QUESTCODE_PRODUCEHUMAN() {}

    private int i32IsBasic = 0;
    public int I32IsBasic { get { return i32IsBasic; } set { i32IsBasic = value; } }


    public override void SetExData(Protocol.QUEST_COMMON cQuestCommon)
    {
        // Index 1 must exist in the quest's condition list.
        I32IsBasic = (int)cQuestCommon.cQuestCondition[1].i64Param;
    }

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        long nCount = TerritoryInfoManager.GetInstance().GetPeople(I32IsBasic);

        if (nCount >= GetParamVal())
            return true;

        return false;
    }

    public override string GetConditionText(long i64ParamVal)
    {
        string textItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "66");
        string buftextQuestTitle = System.String.Empty;

        long nCount = TerritoryInfoManager.GetInstance().GetPeople(I32IsBasic);

        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, textItem
                                                        , "count1", nCount.ToString()
                                                        , "count2", GetParamVal().ToString());
        return buftextQuestTitle;
    }
}
