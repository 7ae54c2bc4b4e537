using ValtaNix;

/// <summary>
/// A text file loaded as a table: each row's first column is a text key and its second the
/// text, kept in the shared text manager under the table's group.
/// </summary>
public class NrTextTable_ForTsTxtMgr : NrTableBase
{
	public string m_strGroupKey;

	public NrTextTable_ForTsTxtMgr(string strGroupKey, string strFilePath)
		: base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		m_strGroupKey = strGroupKey;
		NTextManager.Instance.RegistTextGroup(strGroupKey);
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		string strKey = tsRow.GetColumn(0).Trim();
		if (strKey.Length > 0)
			NTextManager.Instance.SetText(m_strGroupKey, strKey, tsRow.GetColumn(1));
	}
}
