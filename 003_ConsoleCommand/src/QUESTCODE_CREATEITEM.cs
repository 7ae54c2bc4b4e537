/// <summary>
/// Describes an item-making condition for the item whose ID is the quest parameter. It looks up the
/// item's master name and chooses between two templates. Key "16" shows only the item name when
/// that master name is empty. Key "16_0" adds the master name as targetname1. Both templates put
/// the passed progress in count1 and the target in count2.
/// </summary>
public class QUESTCODE_CREATEITEM : CQuestCondition
{
	public QUESTCODE_CREATEITEM() {}

	public override string GetConditionText(long i64ParamVal)
	{
        string strMasterName = Common_Make.GetItemMasterName(GetParam());

        string buftextQuestTitle = System.String.Empty;

        // 소유자를 불러온다.
        string master = string.Empty;

        string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());


        // Only an exact empty string selects the template without a master name.
        if (strMasterName == System.String.Empty)
        {
            master = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "16");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, master
                                                            , "targetname", new string(title.ToCharArray())
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }
        else
        {
            master = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "16_0");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, master
                                                            , "targetname1", new string(strMasterName.ToCharArray())
                                                            , "targetname", new string(title.ToCharArray())
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }

		
		return buftextQuestTitle;
	}
}
