/// <summary>
/// Marks this trigger condition met once the quest-reward event reports the configured quest
/// unique. RegisterEvent attaches IsVerify and CleanEvent detaches it.
/// </summary>
public class EventCondition_QuestReward : EventTriggerItem_EventCondition
{
    public string m_QuestUnique = string.Empty;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestReward.QuestReward += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestReward.QuestReward-= IsVerify;
    }

    public override bool IsVaildValue()
    {
        if (string.IsNullOrEmpty(m_QuestUnique))
        {
            return false;
        }
        return true;
    }

    public override void IsVerify(object sender, System.EventArgs e)
    {
        EventArgs_QuestReward EventArgs = e as EventArgs_QuestReward;

        if(null==EventArgs)
        {
            return;
        }

        // This is an exact, case-sensitive string match: for example, "Q1" does not match "q1". A
        // miss leaves Verify as it was.
        if (m_QuestUnique == EventArgs.m_QuestUnique)
        {
            Verify = true;
        }
    }

    public override string GetComment()
    {
        return m_QuestUnique + " 퀘스트의 보상을 받았을 때";
    }
}
