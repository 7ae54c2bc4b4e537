/// <summary>
/// Volunteer condition whose check always returns false and whose description is the fixed text for
/// key "46".
/// </summary>
public class QUESTCODE_MAKEVOLUNTEER : CQuestCondition
{
	public QUESTCODE_MAKEVOLUNTEER() {}


    public override bool CheckCondition(long i64Param, ref long i64PramVal)
    {
        return false;
    }
	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "46");
		return buftextQuestTitle;
	}
}
