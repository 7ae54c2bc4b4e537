public class QUESTCODE_OPENIVENTORY : CQuestCondition
{
	public QUESTCODE_OPENIVENTORY() {}

    /// <summary>
    /// The client counts it: the inventory window raises it each time it opens (Inventory_Dlg.OnShow,
    /// the bag shown as the param), and only a kind the client counts is sent on. The text is fixed.
    /// </summary>
    public override bool IsServerCheck()
    {
        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "63");

		return buftextQuestTitle;
	}
}
