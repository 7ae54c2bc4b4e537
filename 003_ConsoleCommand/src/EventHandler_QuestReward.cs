/// <summary>
/// Raises the quest-reward event. All subscribers receive the same Value object, whose quest unique
/// Set replaces before each OnTrigger.
/// </summary>
public class EventHandler_QuestReward
{
    public EventArgs_QuestReward Value = new EventArgs_QuestReward();

    public event System.EventHandler QuestReward = null;

    public void OnTrigger()
    {
        if (null != QuestReward) QuestReward(this, Value);
    }
}

public class EventArgs_QuestReward : System.EventArgs
{
    public string m_QuestUnique = string.Empty;

    public void Set(string QuestUnique)
    {
        m_QuestUnique = QuestUnique;
    }
}
