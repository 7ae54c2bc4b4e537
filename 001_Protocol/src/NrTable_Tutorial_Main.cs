/// <summary>
/// Turns each row under the "Tuto_main" tag into a Tutorial_Main and passes it to the shared
/// NrTable_Tutorial_Main_Manager through Set_Value.
/// </summary>
public class NrTable_Tutorial_Main : NrTableBase
{
	public NrTable_Tutorial_Main( string a_strFilePath )
		:base( a_strFilePath , false, DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName		= "Tuto_main";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		Tutorial_Main cData = new Tutorial_Main();
		cData.SetData(tsRow);

		NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.Set_Value(cData);
	}
}
