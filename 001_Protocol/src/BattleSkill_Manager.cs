using System.Collections.Generic;

/// <summary>
/// Keeps the battle skills by unique and their levels, and answers the skill icons from them.
/// </summary>
public class BattleSkill_Manager : NrTSingleton<BattleSkill_Manager>
{
	private Dictionary<int, BATTLESKILL_BASE> m_kBase = new Dictionary<int, BATTLESKILL_BASE>();
	private Dictionary<int, Dictionary<int, BATTLESKILL_DETAIL>> m_kDetail = new Dictionary<int, Dictionary<int, BATTLESKILL_DETAIL>>();

	private BattleSkill_Manager()
	{
	}

	public void SetBattleSkillBase(BATTLESKILL_BASE kBase)
	{
		if (kBase != null)
			m_kBase[kBase.m_nSkillUnique] = kBase;
	}

	public void SetBattleSkillDetail(BATTLESKILL_DETAIL kDetail)
	{
		if (kDetail == null)
			return;

		Dictionary<int, BATTLESKILL_DETAIL> kLevels;
		if (!m_kDetail.TryGetValue(kDetail.m_nSkillUnique, out kLevels))
		{
			kLevels = new Dictionary<int, BATTLESKILL_DETAIL>();
			m_kDetail.Add(kDetail.m_nSkillUnique, kLevels);
		}
		kLevels[kDetail.m_nSkillLevel] = kDetail;
	}

	public BATTLESKILL_BASE GetBattleSkillBase(int nSkillUnique)
	{
		BATTLESKILL_BASE kBase;
		return m_kBase.TryGetValue(nSkillUnique, out kBase) ? kBase : null;
	}

	public BATTLESKILL_DETAIL GetBattleSkillDetail(int nSkillUnique, int nSkillLevel)
	{
		Dictionary<int, BATTLESKILL_DETAIL> kLevels;
		BATTLESKILL_DETAIL kDetail;
		if (m_kDetail.TryGetValue(nSkillUnique, out kLevels) && kLevels.TryGetValue(nSkillLevel, out kDetail))
			return kDetail;
		return null;
	}

	/// <summary>
	/// The skill's icon in its icon sheet; null for an unknown skill.
	/// </summary>
	public UIBaseInfoLoder GetBattleSkillIconTexture(int nSkillUnique)
	{
		BATTLESKILL_BASE kBase = GetBattleSkillBase(nSkillUnique);
		if (kBase == null)
			return null;
		return NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(kBase.m_szIconFile, kBase.m_nIconIndex);
	}

	/// <summary>
	/// The image of the skill's range; empty for an unknown skill.
	/// </summary>
	public string GetBattleSkillRangeIconTexture(int nSkillUnique)
	{
		BATTLESKILL_BASE kBase = GetBattleSkillBase(nSkillUnique);
		return (kBase == null) ? string.Empty : kBase.m_szRangeIcon;
	}

	/// <summary>
	/// Skill explanations are shown when their text group ("Magic") is loaded.
	/// </summary>
	public bool GetSkillTextUse()
	{
		return ValtaNix.NTextManager.Instance.GetTextGroup("Magic") != null;
	}
}
