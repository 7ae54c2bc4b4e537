/*
 * Describes an item-breaking condition by filling key "12" with the name of the item whose ID is
 * the quest parameter, the passed progress as count1 and the target as count2; no check is
 * overridden in this class.
 */
using Protocol;

public class QUESTCODE_BREAKITEM : CQuestCondition
{
	public QUESTCODE_BREAKITEM() {}

	public override string GetConditionText(long i64ParamVal)
	{
        string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());
		
		string strBreakItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "12");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strBreakItem
		                                                , "targetname", new string(title.ToCharArray())
		                                                , "count1", i64ParamVal.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
