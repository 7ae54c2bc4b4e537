/// <summary>
/// Describes a won-war condition by filling key "14" with the passed progress as count1 and the
/// target as count2; it has no name and no check override.
/// </summary>
public class QUESTCODE_VICTORYWAR : CQuestCondition
{
	public QUESTCODE_VICTORYWAR() {}

	public override string GetConditionText(long i64ParamVal)
	{
		string strVictoryWar = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "14");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strVictoryWar
		                                                , "count1", i64ParamVal.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
