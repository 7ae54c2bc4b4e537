/// <summary>
/// Passes each row to the BASE_TERRITORY_CELL singleton, which builds and stores the cell. The
/// constructor sets XMLTagName but, unlike the other loaders here, clears no store.
/// </summary>
public class NrTableTrritoryCell : NrTableBase
{
	public NrTableTrritoryCell(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
        XMLTagName = "TERRITORY_CELL";
	}
	
	//--------------------------------------------------------------------------------
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		NrTSingleton<BASE_TERRITORY_CELL>.Instance.ParseRowData(tsRow);
	}
} // public class NrTableTrritoryCell : NrTableBase
