/// <summary>
/// Production condition using the shared parameter-or-any count check, where a quest parameter of 0
/// accepts any reported parameter; its description is always empty.
/// </summary>
public class QUESTCODE_PRODUCEHP : CQuestCondition
{
	public QUESTCODE_PRODUCEHP() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        if ((i64Param == GetParam() && i64ParamVal >= GetParamVal()) || (GetParam() == 0 && i64ParamVal >= GetParamVal()))
            return true;

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;
		return buftextQuestTitle;
	}
}
