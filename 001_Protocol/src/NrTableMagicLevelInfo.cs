/*
 * Rebuilds the shared MagicLevelInfoManager from a table: the constructor clears it, then each
 * parsed row becomes one MagicLevelInfo added to it.
 */
using ValtaNix;

/// <summary>
/// Loads the skill level rates into MagicLevelInfoManager.
/// </summary>
public class NrTableMagicLevelInfo : NrTableBase
{
	public NrTableMagicLevelInfo(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<MagicLevelInfoManager>.Instance.Clear();
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		MagicLevelInfo kInfo = new MagicLevelInfo();
		kInfo.SetData(row);
		NrTSingleton<MagicLevelInfoManager>.Instance.AddMagicLevelInfo(kInfo);
	}
}
