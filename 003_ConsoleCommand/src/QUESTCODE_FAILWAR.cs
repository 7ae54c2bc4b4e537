/// <summary>
/// Describes a lost-war condition by filling key "13" with the passed progress as count1 and the
/// target as count2; it has no name and no check override.
/// </summary>
public class QUESTCODE_FAILWAR : CQuestCondition
{
	public QUESTCODE_FAILWAR() {}

	public override string GetConditionText(long i64ParamVal)
	{
		string strFailWar = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "13");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strFailWar
		                                                , "count1", i64ParamVal.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
