/// <summary>
/// Item-collecting condition driven by the live inventory count of the item whose ID is the quest
/// parameter. The check ignores the reported values, writes the count back and passes once the
/// target is reached. The text reads the same count again instead of using its argument.
/// </summary>
public class QUESTCODE_GETITEM : CQuestCondition
{
	public QUESTCODE_GETITEM() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        long nowitemnum = Common_Item.GetItemNum(GetParam());
        i64ParamVal = nowitemnum;

        // 현재 인벤에 있는 갯수가 퀘스트에서 원하는 갯수를 넘어 선 경우
        if (nowitemnum >= GetParamVal())
            return true;

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
		NrQuestSystem questsystem = NrTSingleton<NrQuestSystem>.Instance;
		if (questsystem == null)
			return System.String.Empty;

        // Recounting here keeps the text current even when it is built without a prior check.
        long nowitemnum = Common_Item.GetItemNum(GetParam());
        string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());
		
		// 아이템 획득하시오
		string strHaveItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "7");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strHaveItem
		                                                , "targetname", new string(title.ToCharArray())
		                                                , "count1", nowitemnum.ToString()
		                                                , "count2", GetParamVal().ToString());
		
		return buftextQuestTitle;
	}
}
