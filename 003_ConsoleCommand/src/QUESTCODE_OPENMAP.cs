/// <summary>
/// Map-opening condition that overrides IsServerCheck to return false and shows the fixed text for
/// key "64".
/// </summary>
public class QUESTCODE_OPENMAP : CQuestCondition
{
	public QUESTCODE_OPENMAP() {}

    public override bool IsServerCheck()
    {
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "64");

		return buftextQuestTitle;
	}
}
