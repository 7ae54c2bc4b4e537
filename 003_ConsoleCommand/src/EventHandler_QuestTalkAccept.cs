/// <summary>
/// Raises the quest-talk-accept event, handing every subscriber this handler and its single reused
/// Value argument.
/// </summary>
public class EventHandler_QuestTalkAccept
{
    public EventArgs_QuestTalkAccept Value = new EventArgs_QuestTalkAccept();

    public event System.EventHandler QuestTalkAccept = null;

    public void OnTrigger()
    {
        if (null != QuestTalkAccept) QuestTalkAccept(this, Value);
    }
}

public class EventArgs_QuestTalkAccept : System.EventArgs
{
    public string m_DialogUnique = string.Empty;
    public int m_OrderUnique = 0;
    public string m_QuestUnique = string.Empty;

    /// <summary>
    /// Replaces all three keys in one call, so no earlier dialog, order or quest value carries into
    /// the next trigger.
    /// </summary>
    public void Set(string DialogUnique, int OrderUnique, string QuestUnique)
    {
        m_DialogUnique = DialogUnique;
        m_OrderUnique = OrderUnique;
        m_QuestUnique = QuestUnique;
    }
}
