/// <summary>
/// Reads each row under the SoldierResearch_detail tag into a new SOLDIER_RESEARCH_DETAIL. It then
/// hands the row to the research manager singleton, which stores it by research index and level.
/// </summary>
public class NrSOLDIER_RESEARCH_DETAIL_Table : NrTableBase
{
    public NrSOLDIER_RESEARCH_DETAIL_Table(string strFilePath)
        : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { XMLTagName = "SoldierResearch_detail"; }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        SOLDIER_RESEARCH_DETAIL cSOLDIER_RESEARCH_DETAIL = new SOLDIER_RESEARCH_DETAIL();
        cSOLDIER_RESEARCH_DETAIL.SetData(tsRow);

        NrTSingleton<NrSoldierResearchInfoManager>.Instance.AddDetailInfo(cSOLDIER_RESEARCH_DETAIL);
    }
}
