/// <summary>
/// A step that waits m_fWaitTime_Second after the trigger starts it before it does its work.
/// </summary>
public interface EventTriggerItem_TimeAfterActive
{
	float m_fWaitTime_Second { get; set; }
}
