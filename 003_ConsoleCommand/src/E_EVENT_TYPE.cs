/// <summary>
/// What the pending quest talk is waiting for (NrQuestDlgCurrentInfo.bChekc).
/// </summary>
public enum E_EVENT_TYPE
{
    E_EVENT_TYPE_NONE = 0,
    E_EVENT_TYPE_QUEST = 1,
    E_EVENT_TYPE_PROLOG = 2,
    E_EVENT_TYPE_QUEST_RESET = 3,
}
