/// <summary>
/// Soldier-opening condition that overrides IsServerCheck to return false and shows the fixed text
/// for key "91".
/// </summary>
public class QUESTCODE_OPENSOLDIER : CQuestCondition
{
	public QUESTCODE_OPENSOLDIER() {}

    public override bool IsServerCheck()
    {
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
        string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "91");

		return buftextQuestTitle;
	}
}
