/// <summary>
/// Marks this trigger condition met when the quest-accept event reports the configured quest
/// unique. RegisterEvent subscribes IsVerify and CleanEvent removes it.
/// </summary>
public class EventCondition_QuestAccept : EventTriggerItem_EventCondition
{
    public string m_QuestUnique = string.Empty;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestAccept.QuestAccept += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestAccept.QuestAccept -= IsVerify;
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
        // Arguments of any other type are ignored, so they can never set Verify.
        EventArgs_QuestAccept EventArgs = e as EventArgs_QuestAccept;
        
        if(null==EventArgs)
        {
            return;
        }

        if (m_QuestUnique == EventArgs.m_QuestUnique)
        {
            Verify = true;
        }
    }

    public override string GetComment()
    {
        // Builds a description reading roughly "when quest m_QuestUnique is accepted".
        return m_QuestUnique + " 퀘스트를 수락 했을 때";
    }
}
