/*
 * Adds the timed interface to Behavior_Comment. Init only clears m_Excute, and the wait is simply
 * stored.
 */
using UnityEngine;

public class Behavior_Comment_TimeAfterActive : Behavior_Comment, EventTriggerItem_TimeAfterActive
{
    public override void Init()
    {
        m_Excute = false;
    }

	#region Set-Get TimeAfterActive Attribute
		public float m_fWaitTime_Second { get; set; }
	#endregion
}
