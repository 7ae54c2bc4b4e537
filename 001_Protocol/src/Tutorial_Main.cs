/// <summary>
/// Holds one tutorial table row of eleven values and fills it from a reader row, reading columns 0
/// to 10 in declaration order.
/// </summary>
public class Tutorial_Main : NrTableData
{
	public int m_nIdx;
	public int m_nPageSort;
	public string m_strPageSummery;
	public string m_strDLG;
	public string m_strParser;
	public int m_nQuickIdx;
	public int m_nArrow;
	public int m_nEndCheck;
	public string m_strExplainNote01;
	public string m_strExplainNote02;
	public string m_strNote;

	public Tutorial_Main()
	{
		Init();
	}

	public void Init()
	{
		m_nIdx = 0;
		m_nPageSort = 0;
		m_strPageSummery = string.Empty;
		m_strDLG = string.Empty;
		m_strParser = string.Empty;
		m_nQuickIdx = 0;
		m_nArrow = 0;
		m_nEndCheck = 0;
		m_strExplainNote01 = string.Empty;
		m_strExplainNote02 = string.Empty;
		m_strNote = string.Empty;
	}
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		// Init runs first, so an instance reused for another row starts again from zeros and empty
		// strings before the positional reads overwrite each field.
		Init();

		int iIndex = 0;
		tsRow.GetColumn(iIndex++, out m_nIdx );
		tsRow.GetColumn(iIndex++, out m_nPageSort );
		tsRow.GetColumn(iIndex++, out m_strPageSummery );
		tsRow.GetColumn(iIndex++, out m_strDLG );
		tsRow.GetColumn(iIndex++, out m_strParser );
		tsRow.GetColumn(iIndex++, out m_nQuickIdx );
		tsRow.GetColumn(iIndex++, out m_nArrow );
		tsRow.GetColumn(iIndex++, out m_nEndCheck );
		tsRow.GetColumn(iIndex++, out m_strExplainNote01 );
		tsRow.GetColumn(iIndex++, out m_strExplainNote02 );
		tsRow.GetColumn(iIndex++, out m_strNote ); 
	}
}
