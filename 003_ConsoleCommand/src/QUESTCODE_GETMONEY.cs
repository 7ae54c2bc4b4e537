/// <summary>
/// Money condition that compares the character's current money against the target. The check writes
/// that amount back to the caller and passes once it reaches the target, and the text fills key
/// "15" with the target and the current amount.
/// </summary>
public class QUESTCODE_GETMONEY : CQuestCondition
{
	public QUESTCODE_GETMONEY() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        long nmoney = NrTSingleton<NrCharacterManager>.Instance.Get_Money();
        i64ParamVal = nmoney;

        
        // For example, with a target of 500, holding 499 fails and holding 500 passes.
        if (nmoney >= GetParamVal())
            return true;

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;
		
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, NrTSingleton<TableText>.Instance.GetText("Quest_Code", "15")
                                                        , "count1", GetParamVal().ToString()
                                                        , "count2", NrTSingleton<NrCharacterManager>.Instance.Get_Money()
                                                        , "count1", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
