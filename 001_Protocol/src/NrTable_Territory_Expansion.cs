/// <summary>
/// Turns each row under the "Territory/territory_expansion" tag into a Territory_Expansion and adds
/// it to the shared Territory_Total_Manager, which keeps only positive indexes.
/// </summary>
public class NrTable_Territory_Expansion : NrTableBase
{
	public NrTable_Territory_Expansion(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Territory/territory_expansion";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
	{
		Territory_Expansion cData = new Territory_Expansion();
		cData.SetData(a_cDateReader);

		Territory_Total_Manager.Get_Instance().Add_Territory_Expansion_Value(cData);
	}
}
