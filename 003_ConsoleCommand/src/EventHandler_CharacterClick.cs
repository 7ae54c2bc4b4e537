/// <summary>
/// Fires the character-click event with one reused argument object, which callers fill before
/// calling OnTrigger.
/// </summary>
public class EventHandler_CharacterClick
{
    public EventArgs_CharacterClick Value = new EventArgs_CharacterClick();

    public event System.EventHandler CharacterClick = null;
    public void OnTrigger()
    {
        // With no subscribers, the call does nothing.
        if (null != CharacterClick) CharacterClick(this, Value);
    }
}

public class EventArgs_CharacterClick : System.EventArgs
{
    public string m_NPCKind = string.Empty;

    public void Set(string NPCKind)
    {
        m_NPCKind = NPCKind;
    }
}
