/// <summary>
/// Return-to-place condition using the same parameter-or-any count check as the other place
/// conditions, with a description that is always empty.
/// </summary>
public class QUESTCODE_BACK_SOL_TO_PLACE : CQuestCondition
{
	public QUESTCODE_BACK_SOL_TO_PLACE() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        if ((i64Param == GetParam() && i64ParamVal >= GetParamVal()) || (GetParam() == 0 && i64ParamVal >= GetParamVal()))
        {
            
            return true;
        }

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;

		return buftextQuestTitle;
	}
}
