/// <summary>
/// Quest condition codes that are counted by the client's own screens rather than by the quest
/// table's mission kinds (QUEST_CONST.eQUESTCODE); each takes a code none of those use.
/// </summary>
public enum QuestParamKind
{
	/// <summary>
	/// A help page was opened (one count for each page).
	/// </summary>
	PARAM_KIND_QUESTUI_CHECK_ADD = 190,
}
