using System.Collections.Generic;

/// <summary>
/// Keeps the battle skills and their levels the skill tables hand in, and answers them with their
/// icons. Skill texts can be switched off (they are on).
/// </summary>
public class BattleSkill_Manager : NrTSingleton<BattleSkill_Manager>
{
	private Dictionary<int, BATTLESKILL_BASE> m_kBase = new Dictionary<int, BATTLESKILL_BASE>();
	private Dictionary<long, BATTLESKILL_DETAIL> m_kDetail = new Dictionary<long, BATTLESKILL_DETAIL>();
	private bool m_bSkillTextUse = true;

	private BattleSkill_Manager()
	{
	}

	private static long DetailKey(int a_nUnique, int a_nLevel)
	{
		return ((long)a_nUnique << 32) | (uint)a_nLevel;
	}

	public void SetBattleSkillBase(BATTLESKILL_BASE a_kBase)
	{
		if (a_kBase != null)
			m_kBase[a_kBase.m_nSkillUnique] = a_kBase;
	}

	public void SetBattleSkillDetail(BATTLESKILL_DETAIL a_kDetail)
	{
		if (a_kDetail != null)
			m_kDetail[DetailKey(a_kDetail.m_nSkillUnique, a_kDetail.m_nSkillLevel)] = a_kDetail;
	}

	public BATTLESKILL_BASE GetBattleSkillBase(int a_nUnique)
	{
		BATTLESKILL_BASE kBase;
		return m_kBase.TryGetValue(a_nUnique, out kBase) ? kBase : null;
	}

	public BATTLESKILL_DETAIL GetBattleSkillDetail(int a_nUnique, int a_nLevel)
	{
		BATTLESKILL_DETAIL kDetail;
		return m_kDetail.TryGetValue(DetailKey(a_nUnique, a_nLevel), out kDetail) ? kDetail : null;
	}

	public UIBaseInfoLoder GetBattleSkillIconTexture(int a_nUnique)
	{
		BATTLESKILL_BASE kBase = GetBattleSkillBase(a_nUnique);
		if (kBase == null)
			return null;
		return NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(kBase.m_strIconFile, kBase.m_nIconIndex);
	}

	/// <summary>
	/// The texture key of the skill's reach.
	/// </summary>
	public string GetBattleSkillRangeIconTexture(int a_nUnique)
	{
		BATTLESKILL_BASE kBase = GetBattleSkillBase(a_nUnique);
		return (kBase != null) ? kBase.m_strRangeIcon : string.Empty;
	}

	public bool GetSkillTextUse()
	{
		return m_bSkillTextUse;
	}

	public void SetSkillTextUse(bool a_bUse)
	{
		m_bSkillTextUse = a_bUse;
	}
}
