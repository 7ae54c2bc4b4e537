namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A quest group's importance (CQuestGroup.GetGroupImportant): 1 the main story, as the quest
	/// system sorts the current quests into its main list.
	/// </summary>
	public enum QUEST_GROUP_TYPE
	{
		MAIN = 1,
	}
}
