/// <summary>
/// Checks and describes a return-to-place condition whose quest parameter is either a character
/// kind or 0 for any. The check compares the reported parameter and count against the quest's
/// parameter and target. The text uses key "3" with the kind's name when the parameter is positive,
/// and key "3_0" without a name when it is 0.
/// </summary>
public class QUESTCODE_BACK_GEN_TO_PLACE : CQuestCondition
{
	public QUESTCODE_BACK_GEN_TO_PLACE() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        // A quest parameter of 0 accepts any reported parameter; e.g. parameter 7 with target 2
        // passes for (7, 2) or (7, 5) but not for (8, 5) or (7, 1).
        if ((i64Param == GetParam() && i64ParamVal >= GetParamVal()) || (GetParam() == 0 && i64ParamVal >= GetParamVal()))
        {
            
            return true;
        }

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
        string buftextQuestTitle = System.String.Empty;

        if (0 < GetParam())
        {
            string strBackGenPlace = System.String.Empty;

            CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO((int)GetParam());
            // An unknown kind leaves the text empty, as does a negative parameter, which matches
            // neither branch.
            if (kindInfo != null)
            {
                // 부대를 귀환시키시오
                strBackGenPlace = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "3");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strBackGenPlace
                                                                , "targetname", kindInfo.GetName()
                                                                , "count1", i64ParamVal.ToString()
                                                                , "count2", GetParamVal().ToString());

            }
        }
        else if (GetParam() == 0)
        {
            string strBackGenPlace = System.String.Empty;

            // 부대를 귀환시키시오
            strBackGenPlace = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "3_0");

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strBackGenPlace
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }

	
		return buftextQuestTitle;
	}
}
