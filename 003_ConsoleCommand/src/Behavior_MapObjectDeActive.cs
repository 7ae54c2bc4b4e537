/*
 * Deactivates the object found by m_ObjectName once in Init, then finishes at once with no
 * duration.
 */
using UnityEngine;

/// <summary>
/// Switches off the map's object of that name.
/// </summary>
public class Behavior_MapObjectDeActive : EventTriggerItem_Behavior
{
	public string m_ObjectName = string.Empty;

	public override void Init()
	{
		// GameObject.Find looks only at active objects, so an object that is already inactive, or
		// a name that matches nothing, is skipped silently.
		GameObject go = GameObject.Find(m_ObjectName);
		if (go != null)
			go.SetActive(false);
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
		return m_ObjectName + " 맵 오브젝트를 비활성화 한다.";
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
		return !string.IsNullOrEmpty(m_ObjectName);
	}
}
