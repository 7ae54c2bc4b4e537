/*
 * Init finds the head bone by FaceBone, falling back to the character's own transform, and records
 * its rotation at that moment. Each Excute slerps from that rotation toward one that looks at
 * LookAt's current position, by the share of Time_Second that has elapsed.
 */
using UnityEngine;

/// <summary>
/// Turns the character's head bone toward the target over Time_Second and holds it there.
/// </summary>
public class Behavior_CharFaceLookAt : EventTriggerItem_Behavior
{
	public GameObject Character = null;
	public GameObject LookAt = null;
	public string FaceBone = "Bip01 Head";
	public float Time_Second = 0f;

	private Transform _Face = null;
	private Quaternion _From;
	private float _StartTime = 0f;

	public override void Init()
	{
		_StartTime = Time.time;
		_Face = null;
		if (Character == null || LookAt == null)
			return;

		_Face = FindBone(Character.transform, FaceBone);
		if (_Face == null)
			_Face = Character.transform;
		_From = _Face.rotation;
	}

	/// <summary>
	/// Searches t's descendants depth-first in child order, but not t itself; the first transform
	/// with exactly that name wins.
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
		if (_Face == null || LookAt == null)
			return false;

		// The target position is read on every call, so a moving LookAt is followed, while the
		// start rotation stays fixed from Init.
		Vector3 direction = LookAt.transform.position - _Face.position;
		if (direction == Vector3.zero)
			return false;

		Quaternion to = Quaternion.LookRotation(direction);
		// Example: with Time_Second 2 and 1 second elapsed, rate is 0.5, halfway. Time_Second of 0
		// or less snaps to the target at once and returns false.
		float rate = (Time_Second > 0f) ? Mathf.Clamp01((Time.time - _StartTime) / Time_Second) : 1f;
		_Face.rotation = Quaternion.Slerp(_From, to, rate);
		return rate < 1f;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0}의 얼굴이 {1}초 동안 {2}를(을) 바라본다.", (Character != null) ? Character.name : string.Empty, Time_Second, (LookAt != null) ? LookAt.name : string.Empty);
	}

	public override float ExcuteTiemSecond()
	{
		return Time_Second;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}

	public override bool IsVaildValue()
	{
		return Character != null && LookAt != null;
	}
}
