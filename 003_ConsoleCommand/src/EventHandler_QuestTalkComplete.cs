/// <summary>
/// Raises the quest-talk-complete event. Because Value is one reused object, a subscriber that
/// keeps a reference to it also sees later Set calls.
/// </summary>
public class EventHandler_QuestTalkComplete
{
    public EventArgs_QuestTalkComplete Value = new EventArgs_QuestTalkComplete();

    public event System.EventHandler QuestTalkComplete = null;

    public void OnTrigger()
    {
        if (null != QuestTalkComplete) QuestTalkComplete(this, Value);
    }
}

public class EventArgs_QuestTalkComplete : System.EventArgs
{
    public string m_DialogUnique = string.Empty;
    public int m_OrderUnique = 0;
    public string m_QuestUnique = string.Empty;

    /// <summary>
    /// Overwrites dialog, order and quest together. An order of 0 never matches a condition that
    /// passed IsVaildValue.
    /// </summary>
    public void Set(string DialogUnique, int OrderUnique, string QuestUnique)
    {
        m_DialogUnique = DialogUnique;
        m_OrderUnique = OrderUnique;
        m_QuestUnique = QuestUnique;
    }
}
