/// <summary>
/// What the client knows of one character kind: its table row, its attack info and the battle
/// skills (unique and level) its units use in the current battle.
/// </summary>
public class NrCharKindInfo
{
	/// <summary>
	/// The character ID of the player's own character.
	/// </summary>
	public const int USER = 1;

	public const int MAX_BATTLESKILL = 6;

	private CHARKIND_INFO m_kCharKindInfo;
	private int[] m_nBattleSkillUnique = new int[MAX_BATTLESKILL];
	private int[] m_nBattleSkillLevel = new int[MAX_BATTLESKILL];

	public NrCharKindInfo(CHARKIND_INFO a_kCharKindInfo)
	{
		m_kCharKindInfo = a_kCharKindInfo;
	}

	public CHARKIND_INFO GetCHARKIND_INFO()
	{
		return m_kCharKindInfo;
	}

	public int GetCharKind()
	{
		return m_kCharKindInfo.CHARKIND;
	}

	public string GetCode()
	{
		return m_kCharKindInfo.CHARCODE;
	}

	public string GetName()
	{
		return m_kCharKindInfo.GetName();
	}

	public CHARKIND_ATTACKINFO GetCHARKIND_ATTACKINFO()
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindAttackInfo(GetCharKind());
	}

	/// <summary>
	/// Cells the kind takes on the battle grid, across and deep: its scale, at least one.
	/// </summary>
	public int GetBattleSizeX()
	{
		return System.Math.Max(1, (int)m_kCharKindInfo.SCALE);
	}

	public int GetBattleSizeY()
	{
		return System.Math.Max(1, (int)m_kCharKindInfo.SCALE);
	}

	/// <summary>
	/// The slot that holds the skill, else the first free slot, else -1.
	/// </summary>
	public int GetBattleSkillIndexByUnique(int a_nSkillUnique)
	{
		int nFree = -1;
		for (int i = 0; i < MAX_BATTLESKILL; i++)
		{
			if (m_nBattleSkillUnique[i] == a_nSkillUnique)
				return i;
			if (nFree < 0 && m_nBattleSkillUnique[i] <= 0)
				nFree = i;
		}
		return nFree;
	}

	public void SetBattleSkillData(int a_nIndex, int a_nSkillUnique, int a_nSkillLevel)
	{
		if (a_nIndex < 0 || a_nIndex >= MAX_BATTLESKILL)
			return;
		m_nBattleSkillUnique[a_nIndex] = a_nSkillUnique;
		m_nBattleSkillLevel[a_nIndex] = a_nSkillLevel;
	}

	/// <summary>
	/// The level the kind uses the skill at, 0 when it has not got it.
	/// </summary>
	public int GetBattleSkillLevel(int a_nSkillUnique)
	{
		for (int i = 0; i < MAX_BATTLESKILL; i++)
		{
			if (a_nSkillUnique > 0 && m_nBattleSkillUnique[i] == a_nSkillUnique)
				return m_nBattleSkillLevel[i];
		}
		return 0;
	}
}
