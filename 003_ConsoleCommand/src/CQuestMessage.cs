/// <summary>
/// A quest message the quest system keeps in its list (NrQuestSystem.m_MessageList).
/// </summary>
public class CQuestMessage
{
    public string strQuestUnique = string.Empty;
    public string strMessage = string.Empty;
}
