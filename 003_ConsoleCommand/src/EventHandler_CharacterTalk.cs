/// <summary>
/// Raises the character-talk event, passing this handler as sender and the single Value instance as
/// the arguments.
/// </summary>
public class EventHandler_CharacterTalk
{
    public EventArgs_CharacterTalk Value = new EventArgs_CharacterTalk();

    public event System.EventHandler CharacterTalk = null;

    public void OnTrigger()
    {
        if (null != CharacterTalk) CharacterTalk(this, Value);
    }
}

public class EventArgs_CharacterTalk : System.EventArgs
{
    /// <summary>
    /// Set overwrites this shared value for every later trigger.
    /// </summary>
    public string m_NPCKind = string.Empty;

    public void Set(string NPCKind)
    {
        m_NPCKind = NPCKind;
    }
}
