/// <summary>
/// Send-out condition whose check always returns false and whose description is always an empty
/// string.
/// </summary>
public class QUESTCODE_GO_SOL_TO_WORLD : CQuestCondition
{
	public QUESTCODE_GO_SOL_TO_WORLD() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;

		return buftextQuestTitle;
	}
}
