/// <summary>
/// Is met while the trigger named m_EventTriggerName has not had its flag set in
/// NrEventTriggerInfoManager. The name is converted to a unique ID on every Verify.
/// </summary>
public class StateCondition_EventTriggerNoAction : EventTriggerItem_StateCondition
{
    //EventTrigger.xml에 작성한 이벤트 이름
    public string m_EventTriggerName = string.Empty;

    public override bool IsVaildValue()
    {
        if(string.IsNullOrEmpty(m_EventTriggerName))
        {
            return false;
        }
        return true;
    }

    public override bool Verify()
    {
        int EventTriggerUnique = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetUnique(m_EventTriggerName);
        // The result is negated, so the condition turns false once the flag is set.
        return !NrTSingleton<NrEventTriggerInfoManager>.Instance.IsEventTriggerFlag(EventTriggerUnique);
    }

    public override string GetComment()
    {
        return m_EventTriggerName + " 트리거가 발동 하지 않았다면";
    }
}
