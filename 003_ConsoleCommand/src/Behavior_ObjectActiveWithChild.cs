/*
 * Activates m_Object and all its descendants once in Init through SetActiveAll, which
 * Behavior_ObjectDeActiveWithChild also uses.
 */
using UnityEngine;

/// <summary>
/// Switches the object and every object under it on.
/// </summary>
public class Behavior_ObjectActiveWithChild : EventTriggerItem_Behavior
{
	public GameObject m_Object = null;

	public override void Init()
	{
		if (m_Object != null)
			SetActiveAll(m_Object.transform, true);
	}

	/// <summary>
	/// Sets t first, then recurses into each child in order, so every level of the hierarchy gets
	/// the same flag. The recursion depth equals the hierarchy depth.
	/// </summary>
	public static void SetActiveAll(Transform t, bool bActive)
	{
		t.gameObject.SetActive(bActive);
		for (int i = 0; i < t.childCount; i++)
			SetActiveAll(t.GetChild(i), bActive);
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
		return ((m_Object != null) ? m_Object.name : string.Empty) + "와(과) 자식들을 활성화 한다.";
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
