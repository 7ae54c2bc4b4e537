/// <summary>
/// Transport-map condition that overrides IsServerCheck to return false and shows the fixed text
/// for key "90".
/// </summary>
public class QUESTCODE_OPENTRANSMAP : CQuestCondition
{
	public QUESTCODE_OPENTRANSMAP() {}

    public override bool IsServerCheck()
    {
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "90");

		return buftextQuestTitle;
	}
}
