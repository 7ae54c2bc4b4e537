/// <summary>
/// Describes a monster-kill condition for the character kind given by the quest parameter, filling
/// key "36" with the kind's name, the passed progress as count1 and the target as count2.
/// </summary>
public class QUESTCODE_KILLMONSTER : CQuestCondition
{
	public QUESTCODE_KILLMONSTER() {}

	public override string GetConditionText(long i64ParamVal)
	{
		NrQuestSystem questsystem = NrTSingleton<NrQuestSystem>.Instance;
		// Returns an empty string, not a partial text, when the quest system singleton or the kind
		// lookup is missing.
		if (questsystem == null)
			return System.String.Empty;

		CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO((int)GetParam());
		if (kindInfo == null)
			return System.String.Empty;

		string textQuestTitle = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "36");
		string monsterName = kindInfo.GetName();
		
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle
		                                                ,textQuestTitle, "targetname"
		                                                ,new string(monsterName.ToCharArray())
		                                                , "count1", i64ParamVal.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
