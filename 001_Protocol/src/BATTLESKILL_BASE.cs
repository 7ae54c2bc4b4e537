using ValtaNix;

/// <summary>
/// One battle skill: its name and text key, its type (1 charge), the weapons that can use it
/// (bit per weapon type), whom and where it targets, its reach, whether it moves its caster (1
/// all the way, 2 half), its effects and icons.
/// </summary>
public class BATTLESKILL_BASE
{
	public int m_nSkillUnique;
	public string m_waSkillName = string.Empty;
	public string m_strTextKey = string.Empty;
	public int m_nSkillType;
	public int m_nSkilNeedWeapon;
	public int m_nSkillTargetType;
	public int m_nSkillGridType;
	public int m_nSkillRange;
	public int m_nSkillMoveRange;
	public int m_nSkillItemType;
	public int m_nJobTypeMove;
	public string m_strCasterEffectCode = string.Empty;
	public string m_strBuffEndEffectCode = string.Empty;
	public string m_strIconFile = string.Empty;
	public int m_nIconIndex;
	public string m_strRangeIcon = string.Empty;

	/// <summary>
	/// Columns in the order of the fields above.
	/// </summary>
	public void SetData(NDataReader.Row tsRow)
	{
		int i = 0;
		tsRow.GetColumn(i++, out m_nSkillUnique);
		tsRow.GetColumn(i++, out m_waSkillName);
		tsRow.GetColumn(i++, out m_strTextKey);
		tsRow.GetColumn(i++, out m_nSkillType);
		tsRow.GetColumn(i++, out m_nSkilNeedWeapon);
		tsRow.GetColumn(i++, out m_nSkillTargetType);
		tsRow.GetColumn(i++, out m_nSkillGridType);
		tsRow.GetColumn(i++, out m_nSkillRange);
		tsRow.GetColumn(i++, out m_nSkillMoveRange);
		tsRow.GetColumn(i++, out m_nSkillItemType);
		tsRow.GetColumn(i++, out m_nJobTypeMove);
		tsRow.GetColumn(i++, out m_strCasterEffectCode);
		tsRow.GetColumn(i++, out m_strBuffEndEffectCode);
		tsRow.GetColumn(i++, out m_strIconFile);
		tsRow.GetColumn(i++, out m_nIconIndex);
		tsRow.GetColumn(i++, out m_strRangeIcon);
	}

	public string GetBSkillCasterEffectCode()
	{
		return m_strCasterEffectCode;
	}

	public string GetBSkillBuffEndEffectCode()
	{
		return m_strBuffEndEffectCode;
	}

	/// <summary>
	/// True when the skill moves its caster toward the target.
	/// </summary>
	public bool ChecJobTypeMove()
	{
		return m_nJobTypeMove != 0;
	}

	/// <summary>
	/// True when the caster goes only half way.
	/// </summary>
	public bool ChecJobTypeHalfMove()
	{
		return m_nJobTypeMove == 2;
	}
}
