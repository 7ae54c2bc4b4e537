using ValtaNix;

/// <summary>
/// One level of a battle skill: the anger it costs, its tooltip text key and up to five
/// parameters, each a type and its value.
/// </summary>
public class BATTLESKILL_DETAIL
{
	public const int MAX_PARAM = 5;

	public int m_nSkillUnique;
	public int m_nSkillLevel;
	public int m_nSkillNeedAngerlyPoint;
	public string m_nSkillTooltip = string.Empty;
	public int[] m_nParamType = new int[MAX_PARAM];
	public int[] m_nParamValue = new int[MAX_PARAM];

	/// <summary>
	/// Columns: unique, level, anger, tooltip, then the parameters as type, value pairs.
	/// </summary>
	public void SetData(NDataReader.Row tsRow)
	{
		int i = 0;
		tsRow.GetColumn(i++, out m_nSkillUnique);
		tsRow.GetColumn(i++, out m_nSkillLevel);
		tsRow.GetColumn(i++, out m_nSkillNeedAngerlyPoint);
		tsRow.GetColumn(i++, out m_nSkillTooltip);
		for (int p = 0; p < MAX_PARAM; p++)
		{
			tsRow.GetColumn(i++, out m_nParamType[p]);
			tsRow.GetColumn(i++, out m_nParamValue[p]);
		}
	}

	/// <summary>
	/// The value of the parameter of that type, 0 when the level has none.
	/// </summary>
	public int GetSkillDetalParamValue(int a_nParamType)
	{
		for (int p = 0; p < MAX_PARAM; p++)
		{
			if (m_nParamType[p] == a_nParamType)
				return m_nParamValue[p];
		}
		return 0;
	}
}
