using ValtaNix;

/// <summary>
/// A battle skill at one level: the anger points it costs, its tooltip text key (in the "Magic"
/// group) and its parameters, each a type and a value.
/// </summary>
public class BATTLESKILL_DETAIL : NrTableData
{
	public const int MAX_PARAM = 5;

	public int m_nSkillUnique;
	public int m_nSkillLevel;
	public int m_nSkillNeedAngerlyPoint;
	public string m_nSkillTooltip = string.Empty;
	public int[] m_nParamType = new int[MAX_PARAM];
	public int[] m_nParamValue = new int[MAX_PARAM];

	/// <summary>
	/// Columns: unique, level, anger points, tooltip key, then type and value of each parameter.
	/// </summary>
	public override void SetData(NDataReader.Row dr)
	{
		int i = 0;
		dr.GetColumn(i++, out m_nSkillUnique);
		dr.GetColumn(i++, out m_nSkillLevel);
		dr.GetColumn(i++, out m_nSkillNeedAngerlyPoint);
		dr.GetColumn(i++, out m_nSkillTooltip);
		for (int p = 0; p < MAX_PARAM; p++)
		{
			dr.GetColumn(i++, out m_nParamType[p]);
			dr.GetColumn(i++, out m_nParamValue[p]);
		}
	}

	/// <summary>
	/// The value of the first parameter of the type; 0 when the skill has none.
	/// </summary>
	public int GetSkillDetalParamValue(int nParamType)
	{
		for (int p = 0; p < MAX_PARAM; p++)
		{
			if (m_nParamType[p] == nParamType)
				return m_nParamValue[p];
		}
		return 0;
	}
}
