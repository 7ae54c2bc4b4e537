/// <summary>
/// A row of a quest list: the quest, the condition it points at, whether that condition (or the
/// quest) is done, its text, and its kind (0 not yet accepted, 1 accepted, QUEST_CONST.QUEST_TITLE
/// or QUEST_CONST.QUEST_CONDITION in the quest menu).
/// </summary>
public class CSelQuestInfo
{
    public CQuest m_SelQuest;
    public QUEST_CONDITION m_SeldQuestCondition;
    public bool m_bComplete;
    public string strCon = string.Empty;
    public byte bType;
    public bool bTitle;

    public void Init()
    {
        m_SelQuest = null;
        m_SeldQuestCondition = null;
        m_bComplete = false;
        strCon = string.Empty;
        bType = 0;
        bTitle = false;
    }
}
