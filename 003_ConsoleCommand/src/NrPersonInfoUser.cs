using System.Collections.Generic;

/// <summary>
/// The person info of a user's character: NrPersonBase's roster plus the guild rank, the
/// transformation kinds, the extension state and whether it is a battle copy.
/// </summary>
public class NrPersonInfoUser : NrPersonBase
{
	/// <summary>
	/// Kind the character is transformed into (0: none) and the kind waiting to be applied.
	/// </summary>
	public int REPRESENTCHARKIND;
	public int REPRESENTCHARKIND_RESERVE;

	public byte m_ui8rMemberRank;

	private int m_iExtensionStateInfo;
	private bool m_bBattleChar;

	public void SetExtensionStateInfo(int a_iExtensionStateInfo)
	{
		m_iExtensionStateInfo = a_iExtensionStateInfo;
	}

	public int GetExtensionStateInfo()
	{
		return m_iExtensionStateInfo;
	}

	public void SetBattleChar(bool a_bBattleChar)
	{
		m_bBattleChar = a_bBattleChar;
	}

	public bool IsBattleChar()
	{
		return m_bBattleChar;
	}

	/// <summary>
	/// Copies another person's info into this one; the heroes and lists are shared with it.
	/// </summary>
	public void SetPersonInfo(NrPersonInfoUser a_kPersonInfo)
	{
		if (a_kPersonInfo == null || a_kPersonInfo == this)
			return;
		m_kCharBasicInfo.Set(a_kPersonInfo.m_kCharBasicInfo);
		m_kCharBasicPart.SetData(a_kPersonInfo.m_kCharBasicPart);
		m_diGeneralList = new Dictionary<long, NrGeneral>(a_kPersonInfo.m_diGeneralList);
		m_kSoldierList = a_kPersonInfo.m_kSoldierList;
		m_kMilitaryList = a_kPersonInfo.m_kMilitaryList;
		m_kInjuryList = a_kPersonInfo.m_kInjuryList;
		m_kHospitalHistoryList = a_kPersonInfo.m_kHospitalHistoryList;
		m_kCharCoolTimeInfo = a_kPersonInfo.m_kCharCoolTimeInfo;
		m_kPlunderMessageList = a_kPersonInfo.m_kPlunderMessageList;
		m_MilitaryHuntInfo = a_kPersonInfo.m_MilitaryHuntInfo;
		m_i64LastLoginTime = a_kPersonInfo.m_i64LastLoginTime;
		a_kPersonInfo.m_DifficultyLevel.CopyTo(m_DifficultyLevel, 0);
		Difficuly = a_kPersonInfo.Difficuly;
		REPRESENTCHARKIND = a_kPersonInfo.REPRESENTCHARKIND;
		REPRESENTCHARKIND_RESERVE = a_kPersonInfo.REPRESENTCHARKIND_RESERVE;
		m_ui8rMemberRank = a_kPersonInfo.m_ui8rMemberRank;
		m_iExtensionStateInfo = a_kPersonInfo.m_iExtensionStateInfo;
		m_bBattleChar = a_kPersonInfo.m_bBattleChar;
	}
}
