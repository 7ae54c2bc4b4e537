/// <summary>
/// Go-to-place condition whose description is the fixed text for key "22", with no parameters
/// filled.
/// </summary>
public class QUESTCODE_GOPLACE : CQuestCondition
{
	public QUESTCODE_GOPLACE() {}

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "22");
		return buftextQuestTitle;
	}
}
