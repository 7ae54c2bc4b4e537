/// <summary>
/// The text groups by the number the tables and packets name them with (a row's language type);
/// TableText._GetTextGroupKey turns each into its group's name.
/// </summary>
public static class ConstTextGroup
{
	public enum Const_TextGroupType
	{
		Item = 2,
		ItemHelper = 3,
		MsgBox = 4,
		Magic = 5,
		Interface = 7,
		CharInfo = 8,
		Notify = 9,
		ToolTip = 11,
		GRecruit = 12,
		Map = 13,
		TalkSelect = 14,
		CharDialog = 25,
		QuestCode = 27,
		Tbs = 28,
		GM_Command = 29,
		EventTrigger = 30,
		Buddy = 31,
		QuestDialog = 32,
		QuestTitle = 33,
		GuideHelp = 36,
		ECO_Talk = 37,
		Guide = 45,
		BTE = 60,
	}
}
