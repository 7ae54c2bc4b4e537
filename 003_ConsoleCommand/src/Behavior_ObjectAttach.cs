/*
 * Once in Init, picks the parent (m_Parent, or its first descendant named m_BoneName when one is
 * found), reparents m_Object there and zeroes its local position and rotation. Excute ends at
 * once.
 */
using UnityEngine;

/// <summary>
/// Puts the object under another (under its child of the bone name when one is given), at that
/// object's place and turn.
/// </summary>
public class Behavior_ObjectAttach : EventTriggerItem_Behavior
{
	public GameObject m_Object = null;
	public GameObject m_Parent = null;
	public string m_BoneName = string.Empty;

	public override void Init()
	{
		if (m_Object == null || m_Parent == null)
			return;

		Transform parent = m_Parent.transform;
		if (!string.IsNullOrEmpty(m_BoneName))
		{
			Transform bone = FindBone(parent, m_BoneName);
			// A bone name with no match falls back to m_Parent itself instead of skipping the
			// attach.
			if (bone != null)
				parent = bone;
		}

		// Assigning parent keeps the world pose, so the next two lines snap the object onto the
		// parent. Local scale is not reset.
		m_Object.transform.parent = parent;
		m_Object.transform.localPosition = Vector3.zero;
		m_Object.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Searches only the descendants of t, depth-first in child order; the first exact name match
	/// wins.
	/// </summary>
	static Transform FindBone(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name)
				return child;

			Transform found = FindBone(child, name);
			if (found != null)
				return found;
		}
		return null;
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
		return string.Format("{0}를(을) {1}{2}에 붙인다.", (m_Object != null) ? m_Object.name : string.Empty, (m_Parent != null) ? m_Parent.name : string.Empty, string.IsNullOrEmpty(m_BoneName) ? string.Empty : "/" + m_BoneName);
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
		return m_Object != null && m_Parent != null;
	}
}
