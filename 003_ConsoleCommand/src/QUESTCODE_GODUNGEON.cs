/// <summary>
/// Dungeon-entry condition using the shared parameter-or-any count check, with a text that names
/// the dungeon section packed into the quest parameter.
/// </summary>
public class QUESTCODE_GODUNGEON : CQuestCondition
{
	public QUESTCODE_GODUNGEON() {}

    public override bool IsServerCheck()
    {
        return false;
    }

    public override bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        if ((i64Param == GetParam() && i64ParamVal >= GetParamVal()) || (GetParam() == 0 && i64ParamVal >= GetParamVal()))
            return true;

        return false;
    }

	public override string GetConditionText(long i64ParamVal)
	{
        // The parameter packs the group times 100 plus the section; e.g. 1203 gives group 12 and
        // section 3, so a section must stay below 100.
        int group_no = (int)(GetParam() / 100);
        int iSectionID = (int)(GetParam() - group_no * 100);

        string title = DUNGEON_SECTION_Manager.Get_Instance().GetSectionName((short)group_no, (byte)iSectionID);

		string strGoDUNGEON = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "29");
		string buftextQuestTitle = System.String.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, strGoDUNGEON
		                                                , "targetname", new string(title.ToCharArray()));
		                                               
		
		return buftextQuestTitle;
	}
}
