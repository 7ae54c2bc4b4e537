/// <summary>
/// Describes a resource-production condition. Quest parameters 1 to 4 each map to a building looked
/// up by a fixed info ID, and key "67" is filled with that building's name, the passed progress and
/// the target.
/// </summary>
public class QUESTCODE_PRODUCERESOURCE : CQuestCondition
{
	public QUESTCODE_PRODUCERESOURCE() {}

	public override string GetConditionText(long i64ParamVal)
	{
		
		// Any parameter outside 1 to 4 keeps this default name in the text.
		string szBuild = "NoName";
		
		// The branches differ only in the info ID, so adding a resource means adding one more
		// branch here.
		if (GetParam() == 1)
		{
			Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(2001L);
			szBuild = binfo.BUILDING_NAME;
		}
        else if (GetParam() == 2)
        {
            Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(1801L);
            szBuild = binfo.BUILDING_NAME;
        }
        else if (GetParam() == 3)
        {
            Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(2201L);
            szBuild = binfo.BUILDING_NAME;
        }
        else if (GetParam() == 4)
        {
            Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(2401L);
            szBuild = binfo.BUILDING_NAME;
        }

        // 자원 i배 생산하시오.
        string ResProduce = NrTSingleton<TableText>.Instance.GetText("Quest_Code", "67");
        string buftextQuestTitle = System.String.Empty;

        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buftextQuestTitle, ResProduce
                                                        , "targetname", new string(szBuild.ToCharArray())
                                                        , "count1", i64ParamVal.ToString()
                                                        , "count2", GetParamVal().ToString());
							
		return buftextQuestTitle;
	}

}
