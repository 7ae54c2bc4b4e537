/// <summary>
/// Checks and describes sending a unit out, with the quest parameter naming a character kind or 0
/// for any. The check passes when the reported parameter matches, or for any parameter when the
/// quest's is 0, and the reported count reaches the target. The text uses key "4" with the kind's
/// name for a positive parameter and key "4_0" without it for 0. A negative parameter leaves the
/// text empty.
/// </summary>
public class QUESTCODE_GO_GEN_TO_WORLD : CQuestCondition
{
	public QUESTCODE_GO_GEN_TO_WORLD() {}

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        // For example, quest parameter 0 with target 1 passes for any reported parameter whose
        // count is 1 or more.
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
            string strGoGenPlace = System.String.Empty;

            // 부대를 출전시키시오
            strGoGenPlace = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "4");

            CHARKIND_INFO kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO((int)GetParam());
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strGoGenPlace
                                                            , "targetname", kindInfo.GetName()
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }
        else if (GetParam() == 0)
        {
            string strGoGenPlace = System.String.Empty;

            // 부대를 출전시키시오
            strGoGenPlace = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "4_0");

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strGoGenPlace
                                                            , "count1", i64ParamVal.ToString()
                                                            , "count2", GetParamVal().ToString());
        }

		return buftextQuestTitle;
	}
}
