using ValtaNix;

/// <summary>
/// How much a skill grows at one level of one level line (m_nLevelIDX, the line a character kind
/// names): the rate its effect is multiplied by.
/// </summary>
public class MagicLevelInfo : NrTableData
{
	public int m_nLevelIDX;
	public int m_nLevel;
	public float m_fRate;

	/// <summary>
	/// Columns: level line, level, rate.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out m_nLevelIDX);
		row.GetColumn(1, out m_nLevel);
		row.GetColumn(2, out m_fRate);
	}
}
