/// <summary>
/// Table loader: each row becomes a Territory_Thief_Location passed to ThiefManager, which turns it
/// into a thief cell.
/// </summary>
public class NrTableTerrotoryThiefLocation : NrTableBase
{
	public NrTableTerrotoryThiefLocation(string a_strFilePath) : 	base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		Territory_Thief_Location territory_Thief_Location = new Territory_Thief_Location();
		territory_Thief_Location.SetData(row);
		NrTSingleton<ThiefManager>.Instance.Set_LocationDataValue(territory_Thief_Location);
	}
}
