/*
 * Switches every renderer under m_Object, inactive ones included, to m_Visible once in Init.
 * Excute ends at once, and the step takes no time.
 */
using UnityEngine;

/// <summary>
/// Shows or hides the object's models: every renderer under it is switched as m_Visible says.
/// </summary>
public class Behavior_AnimateVisible : EventTriggerItem_Behavior
{
	public GameObject m_Object = null;
	public bool m_Visible = true;

	public override void Init()
	{
		if (m_Object == null)
			return;

		// The true argument also takes renderers on inactive children, so hidden parts are set
		// before they are switched on. The object's own active flag is left alone.
		foreach (Renderer renderer in m_Object.GetComponentsInChildren<Renderer>(true))
			renderer.enabled = m_Visible;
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
		return ((m_Object != null) ? m_Object.name : string.Empty) + (m_Visible ? "를(을) 보여준다." : "를(을) 숨긴다.");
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
