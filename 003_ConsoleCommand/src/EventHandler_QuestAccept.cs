/// <summary>
/// Raises the quest-accept event with a reused argument object. Callers set its quest unique via
/// Value.Set and then call OnTrigger.
/// </summary>
public class EventHandler_QuestAccept
{
    public EventArgs_QuestAccept Value = new EventArgs_QuestAccept();

    public event System.EventHandler QuestAccept = null;

    public void OnTrigger()
    {
        if (null != QuestAccept) QuestAccept(this, Value);
    }
}

public class EventArgs_QuestAccept : System.EventArgs
{
    public string m_QuestUnique = string.Empty;

    public void Set(string QuestUnique)
    {
        m_QuestUnique = QuestUnique;
    }
}
