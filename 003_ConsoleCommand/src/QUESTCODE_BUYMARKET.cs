public class QUESTCODE_BUYMARKET : CQuestCondition
{
	public QUESTCODE_BUYMARKET() {}

	/// <summary>
	/// Buy (0) or sell (1) at the market: the quest's text type.
	/// </summary>
	private int LagnType = 0;

	public override void SetExData(Protocol.QUEST_COMMON cQuestCommon)
	{
		LagnType = cQuestCommon.i32LangType;
	}

	/// <summary>
	/// i64Param must match the item in GetParam(), unless GetParam() is 0, which accepts any item.
	/// The reported value must reach GetParamVal().
	/// </summary>
	public override bool CheckCondition(long i64Param, ref long i64ParamVal)
	{
		// 조건 체크
        if ((i64Param == GetParam() && i64ParamVal >= GetParamVal()) || (GetParam() == 0 && i64ParamVal >= GetParamVal()))
            return true;

		return false;
	}
	
	/// <summary>
	/// A LagnType other than 0 or 1 leaves strItem empty before the substitution. A negative
	/// GetParam() returns empty text. count2 is the target and count1 the progress passed in.
	/// </summary>
	public override string GetConditionText(long i64ParamVal)
	{
		string buftextQuestTitle = System.String.Empty;

		// 시장에서 ? (0 : 구매, 1 : 판매) 해야 하는 타입에 따른 분기
		string strItem = string.Empty;

        if (0 < GetParam()) // 아이템 있는 경우
        {
            string title = Item_Total_Manager.Get_Instance().GetItemNameByItemID(GetParam());


            if (LagnType == 0)
            {
                // 시장에서 아이템을 구매하시오.
                strItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "10");
            }
            else if (LagnType == 1)
            {
                // 시장에서 아이템을 판매하시오.
                strItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "10_1");
            }
            // 아이템 이름을 넣어준다.

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strItem
                                                            , "targetname", new string(title.ToCharArray())
                                                            , "count2", GetParamVal().ToString()
                                                            , "count1", i64ParamVal.ToString());
        }
        else if (GetParam() == 0) // 아이템 없는 경우 지만 갯수가 있을때
        {
            // 시장에서 아이템을 구매하시오.
            strItem = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "10_0");

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strItem
                                                            , "count2", GetParamVal().ToString()
                                                            , "count1", i64ParamVal.ToString());
        }
                                                        

		return buftextQuestTitle;
	}
}
