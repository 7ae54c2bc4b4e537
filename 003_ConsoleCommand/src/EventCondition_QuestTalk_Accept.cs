/// <summary>
/// Marks this trigger condition met when the quest-talk-accept event reports the same dialog, order
/// and quest as configured. RegisterEvent and CleanEvent attach and detach IsVerify on the shared
/// handler, and IsVaildValue requires all three keys to be set.
/// </summary>
public class EventCondition_QuestTalk_Accept : EventTriggerItem_EventCondition
{
    public string m_DialogUnique = string.Empty;
    public int m_OrderUnique = 0;
    public string m_QuestUnique = string.Empty;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkAccept.QuestTalkAccept += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkAccept.QuestTalkAccept -= IsVerify;
    }

    public override bool IsVaildValue()
    {
        // An order of 0 (the default) counts as unset, just like a null or empty dialog or quest
        // string.
        if (string.IsNullOrEmpty(m_DialogUnique) ||
            0 == m_OrderUnique ||
            string.IsNullOrEmpty(m_QuestUnique))
        {
            return false;
        }
        return true;
    }

    public override void IsVerify(object sender, System.EventArgs e)
    {
        EventArgs_QuestTalkAccept EventArgs = e as EventArgs_QuestTalkAccept;

        if (null == EventArgs)
        {
            return;
        }
        
        // All three keys must match. A condition configured as ("D", 2, "Q") is met only by an
        // event filled with Set("D", 2, "Q"), not by ("D", 3, "Q").
        if (m_DialogUnique == EventArgs.m_DialogUnique)
        {
            if (m_OrderUnique == EventArgs.m_OrderUnique)
            {
                if (m_QuestUnique == EventArgs.m_QuestUnique)
                {
                    Verify = true;
                }
            }
        }
    }

    public override string GetComment()
    {
        return "퀘스트 번호: " + m_QuestUnique +
                " 수락가능 퀘스트 " + m_DialogUnique +
                " 대화창 " + m_OrderUnique +
                " 번째 대화 후 이벤트를 실행합니다.";
    }
}
