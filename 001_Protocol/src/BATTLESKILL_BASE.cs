using ValtaNix;

/// <summary>
/// One battle skill: its name and text key, its kind (m_nSkillType), whom and which grid cells it
/// targets, its ranges, the weapons it needs (bits: 1, 2, 4...), its icons and effects, and how
/// the user moves with it (m_nSkillJobMove: 1 moves, 2 moves half way).
/// </summary>
public class BATTLESKILL_BASE : NrTableData
{
	public int m_nSkillUnique;
	public string m_waSkillName = string.Empty;
	public string m_strTextKey = string.Empty;
	public int m_nSkillType;
	public int m_nSkillTargetType;
	public int m_nSkillGridType;
	public int m_nSkillItemType;
	public int m_nSkillRange;
	public int m_nSkillMoveRange;
	public int m_nSkilNeedWeapon;
	public int m_nSkillJobMove;
	public string m_szIconFile = string.Empty;
	public int m_nIconIndex;
	public string m_szRangeIcon = string.Empty;
	public string m_szCasterEffectCode = string.Empty;
	public string m_szBuffEndEffectCode = string.Empty;

	/// <summary>
	/// Columns: unique, name, text key, kind, target type, grid type, item type, range, move range,
	/// needed weapons, move kind, icon file, icon index, range icon, caster effect, buff end effect.
	/// </summary>
	public override void SetData(NDataReader.Row dr)
	{
		int i = 0;
		dr.GetColumn(i++, out m_nSkillUnique);
		dr.GetColumn(i++, out m_waSkillName);
		dr.GetColumn(i++, out m_strTextKey);
		dr.GetColumn(i++, out m_nSkillType);
		dr.GetColumn(i++, out m_nSkillTargetType);
		dr.GetColumn(i++, out m_nSkillGridType);
		dr.GetColumn(i++, out m_nSkillItemType);
		dr.GetColumn(i++, out m_nSkillRange);
		dr.GetColumn(i++, out m_nSkillMoveRange);
		dr.GetColumn(i++, out m_nSkilNeedWeapon);
		dr.GetColumn(i++, out m_nSkillJobMove);
		dr.GetColumn(i++, out m_szIconFile);
		dr.GetColumn(i++, out m_nIconIndex);
		dr.GetColumn(i++, out m_szRangeIcon);
		dr.GetColumn(i++, out m_szCasterEffectCode);
		dr.GetColumn(i++, out m_szBuffEndEffectCode);
	}

	public bool ChecJobTypeMove()
	{
		return m_nSkillJobMove == 1;
	}

	public bool ChecJobTypeHalfMove()
	{
		return m_nSkillJobMove == 2;
	}

	public string GetBSkillCasterEffectCode()
	{
		return m_szCasterEffectCode;
	}

	public string GetBSkillBuffEndEffectCode()
	{
		return m_szBuffEndEffectCode;
	}
}
