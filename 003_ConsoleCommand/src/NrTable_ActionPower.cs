using ValtaNix;

/// <summary>
/// Loads the most action power per building level (columns: level, most action power) into
/// ActionPowerManager.
/// </summary>
public class NrTable_ActionPower : NrTableBase
{
	public NrTable_ActionPower(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<ActionPowerManager>.Instance.Clear();
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		int iLevel, iMaxActionPower;
		row.GetColumn(0, out iLevel);
		row.GetColumn(1, out iMaxActionPower);
		NrTSingleton<ActionPowerManager>.Instance.SetMaxActionPower(iLevel, iMaxActionPower);
	}
}
