/// <summary>
/// The table of the steps of the sellers' quests, one of each quest category. The start loads it; no part of
/// the client reads its rows, so none are kept.
/// </summary>
public class NrTable_MGMG_QuestDetailTable : NrTableBase
{
	public eMGMG_QUEST_CATEGORY m_eCategory;

	public NrTable_MGMG_QuestDetailTable(string a_strFilePath, eMGMG_QUEST_CATEGORY eCategory)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		m_eCategory = eCategory;
	}
}
