/// <summary>
/// Reads each SoldierResearch_kind row into a new SOLDIER_RESEARCH_KIND and registers it with the
/// research manager singleton, keyed by its research index.
/// </summary>
public class NrSOLDIER_RESEARCH_KIND_Table : NrTableBase
{
    public NrSOLDIER_RESEARCH_KIND_Table(string strFilePath)
        : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { XMLTagName = "SoldierResearch_kind"; }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
		SOLDIER_RESEARCH_KIND cSOLDIER_RESEARCH_KIND = new SOLDIER_RESEARCH_KIND();
		cSOLDIER_RESEARCH_KIND.SetData(tsRow);

		NrTSingleton<NrSoldierResearchInfoManager>.Instance.Add(cSOLDIER_RESEARCH_KIND);
    }
}
