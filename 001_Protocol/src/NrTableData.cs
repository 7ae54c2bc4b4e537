using ValtaNix;

/// <summary>
/// One row of a game table, filled from its columns by SetData. A row kept by
/// NrBaseTableManager names its kind with SetTypeIndex.
/// </summary>
public abstract class NrTableData : ISetRow
{
	/// <summary>
	/// The kinds of rows NrBaseTableManager keeps, one store each.
	/// </summary>
	public enum eResourceType
	{
		eRT_NONE = 0,
		eRT_CHARKIND_INFO,
		eRT_CHARKIND_ANIINFO,
		eRT_CHARKIND_ATTACKINFO,
		eRT_CHARKIND_CLASSINFO,
		eRT_CHARKIND_STATINFO,
		eRT_CHARKIND_MONSTERINFO,
		eRT_CHARKIND_MONSTATINFO,
		eRT_CHARKIND_NPCINFO,
		eRT_CHARKIND_SOLDIERINFO,
		eRT_CHARKIND_SOLGRADEINFO,
		eRT_CHARKIND_RIVAL,
		eRT_CHARKIND_RIVALGROUP,
		eRT_CHARNPC_INFO,
		eRT_MONARCH_INFO,
		eRT_GENERAL_GRADE_INFO,
		eRT_GENERALLEARNLIMIT,
		eRT_WEAPON_INFO,
		eRT_MONSTERDETAILINFO,
		eRT_BATTLE_BOSS_CHAR,
		eRT_LIMITINFO_NPC,
		eRT_LIMITINFO_ITEM,
		eRT_QUEST_NPC_POS_INFO,
		eRT_EVENTGIVEITEM,
		eRT_HEARSAY_INFO,
		eRT_ECO_TALK,
	}

	private eResourceType m_eTypeIndex = eResourceType.eRT_NONE;

	public void SetTypeIndex(eResourceType eTypeIndex)
	{
		m_eTypeIndex = eTypeIndex;
	}

	public eResourceType GetTypeIndex()
	{
		return m_eTypeIndex;
	}

	public abstract void SetData(NDataReader.Row tsRow);
}
