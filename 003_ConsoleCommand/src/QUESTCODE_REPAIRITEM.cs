/// <summary>
/// Describes an item-repair condition. A quest parameter of 0 fills key "11_1" with only the
/// counts. Any other value is treated as an item ID whose name fills key "11", along with the
/// passed progress and the target.
/// </summary>
public class QUESTCODE_REPAIRITEM : CQuestCondition
{
	public QUESTCODE_REPAIRITEM() {}

	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;

        if(0L == GetParam()) {
			string strBreakItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "11_1");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strBreakItem
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }

		
		else {

            // The lookup below overwrites this default before it is used, so it never reaches the
            // text.
            string title = "NoName";

			string strBreakItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "11");
			// 아이템 이름을 넣어준다.
            title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strBreakItem
                                                        , "targetname", new string(title.ToCharArray())
                                                        , "count1", i64ParamVal.ToString()
                                                        , "count2", GetParamVal().ToString());
			
        }
		return buftextQuestTitle;
	}
}
