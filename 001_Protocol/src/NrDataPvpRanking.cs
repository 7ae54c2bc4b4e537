/// <summary>
/// One rank grade of the arena: the band of ranks it covers, either as ranks (m_nType2 1: from
/// m_nDistribute_Min to m_nDistribute_Max) or as the top share of all ranked players in percent
/// (any other type: up to m_nDistribute_Max percent), and the key of its rank mark image. A
/// maximum of 0 leaves the band open downwards.
/// </summary>
public class NrDataPvpRanking : NrTableData
{
	public int m_nRank;
	public int m_nType2;
	public int m_nDistribute_Min;
	public int m_nDistribute_Max;
	public string m_strRankMarkKey = string.Empty;

	/// <summary>
	/// Columns: grade, band type, band minimum, band maximum, rank mark key.
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int num = 0;
		row.GetColumn(num++, out m_nRank);
		row.GetColumn(num++, out m_nType2);
		row.GetColumn(num++, out m_nDistribute_Min);
		row.GetColumn(num++, out m_nDistribute_Max);
		row.GetColumn(num++, out m_strRankMarkKey);
	}
}
