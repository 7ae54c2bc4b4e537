/// <summary>
/// The auto path running for a quest: the character it heads for and the quest-list row it came
/// from.
/// </summary>
public class QuestAutoPathInfo
{
    public int i32CharKind;
    public CSelQuestInfo kCurSelCondition;
}
