/*
 * Deactivates m_Object once in Init; Excute ends at once, and the step takes no time.
 */
using UnityEngine;

/// <summary>
/// Switches the object off.
/// </summary>
public class Behavior_ObjectDeActive : EventTriggerItem_Behavior
{
	public GameObject m_Object = null;

	public override void Init()
	{
		// Only the object's own flag is cleared. Its children keep their flags and reappear with
		// it if it is activated again.
		if (m_Object != null)
			m_Object.SetActive(false);
	}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return ((m_Object != null) ? m_Object.name : string.Empty) + "를(을) 비활성화 한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}

	public override bool IsVaildValue()
	{
		return m_Object != null;
	}
}
