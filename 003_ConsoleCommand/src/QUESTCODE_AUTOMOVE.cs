/// <summary>
/// Auto-move condition whose check ignores the quest's own parameters: it passes only when the
/// reported parameter is 0 and its value is at least 1, and its text is fixed.
/// </summary>
public class QUESTCODE_AUTOMOVE : CQuestCondition
{
	public QUESTCODE_AUTOMOVE() {}


    public override bool IsServerCheck()
    {
        return false;
    }

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        if (i64Param == 0 && i64ParamVal >= 1)
            return true;

		return false;
	}

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "2");

		return buftextQuestTitle;
	}
}
