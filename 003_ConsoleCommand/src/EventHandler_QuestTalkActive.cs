/// <summary>
/// Raises the quest-talk-active event with the shared Value argument. OnTrigger does nothing when
/// no condition has subscribed.
/// </summary>
public class EventHandler_QuestTalkActive
{
    public EventArgs_QuestTalkActive Value = new EventArgs_QuestTalkActive();

    public event System.EventHandler QuestTalkActive = null;

    public void OnTrigger()
    {
        if (null != QuestTalkActive) QuestTalkActive(this, Value);
    }
}

public class EventArgs_QuestTalkActive : System.EventArgs
{
    public string m_DialogUnique = string.Empty;
    public int m_OrderUnique = 0;
    public string m_QuestUnique = string.Empty;

    /// <summary>
    /// Callers should fill dialog, order and quest here before OnTrigger, because subscribers
    /// compare all three.
    /// </summary>
    public void Set(string DialogUnique, int OrderUnique, string QuestUnique)
    {
        m_DialogUnique = DialogUnique;
        m_OrderUnique = OrderUnique;
        m_QuestUnique = QuestUnique;
    }
}
