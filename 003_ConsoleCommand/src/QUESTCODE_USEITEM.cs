/// <summary>
/// Describes an item-use condition by filling key "68" with the name of the item whose ID is the
/// quest parameter, the passed progress as count1 and the target as count2; no check is overridden
/// in this class.
/// </summary>
public class QUESTCODE_USEITEM : CQuestCondition
{
	public QUESTCODE_USEITEM() {}

	public override string GetConditionText(long i64ParamVal)
	{
        string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());
		
		string strUseItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "68");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strUseItem
		                                                , "targetname", new string(title.ToCharArray())
		                                                , "count1", i64ParamVal.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
