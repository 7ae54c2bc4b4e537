/// <summary>
/// Builds the auto-battle condition text: a target value of 0 gives the fixed text for key "0", and
/// any other target fills key "1" with the target as count2 and the passed progress as count1.
/// </summary>
public class QUESTCODE_AUTOBATTLE : CQuestCondition
{
	public QUESTCODE_AUTOBATTLE() {}

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;

		
		
		// 자동 전투 키시오
		if (GetParamVal() == 0)
		{
			buftextQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "0");
		}	
		// 지정시간 동안 자동 전투 하시오
		else
		{
			string strAutoBattle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "1");
			buftextQuestTitle = System.String.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strAutoBattle
															, "count2", GetParamVal().ToString()
															, "count1", i64ParamVal.ToString());
		}

		
		
		return buftextQuestTitle;
	}
}
