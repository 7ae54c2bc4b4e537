/*
 * Init records both characters' rotations and, for each, a target rotation about Y toward the
 * other's position at that moment. Excute slerps both by the same elapsed share of Time_Second and
 * returns true until that share reaches 1.
 */
using UnityEngine;

/// <summary>
/// Turns two characters about Y to face each other over Time_Second.
/// </summary>
public class Behavior_FaceLookAt : EventTriggerItem_Behavior
{
	public GameObject Character1 = null;
	public GameObject Character2 = null;
	public float Time_Second = 0f;

	private Quaternion _From1, _To1, _From2, _To2;
	private float _StartTime = 0f;

	public override void Init()
	{
		_StartTime = Time.time;
		if (Character1 == null || Character2 == null)
			return;

		_From1 = Character1.transform.rotation;
		_From2 = Character2.transform.rotation;
		_To1 = YawTo(Character1.transform.position, Character2.transform.position, _From1);
		_To2 = YawTo(Character2.transform.position, Character1.transform.position, _From2);
	}

	/// <summary>
	/// The height difference is dropped, so only the yaw changes. When the two stand at the same X
	/// and Z, the current rotation is kept.
	/// </summary>
	static Quaternion YawTo(Vector3 from, Vector3 to, Quaternion current)
	{
		Vector3 direction = to - from;
		direction.y = 0f;
		return (direction == Vector3.zero) ? current : Quaternion.LookRotation(direction);
	}

	public override bool Excute()
	{
		m_Excute = true;
		if (Character1 == null || Character2 == null)
			return false;

		// Example: with Time_Second 4 and 3 seconds elapsed, rate is 0.75. Characters that move
		// after Init still turn toward the positions recorded then.
		float rate = (Time_Second > 0f) ? Mathf.Clamp01((Time.time - _StartTime) / Time_Second) : 1f;
		Character1.transform.rotation = Quaternion.Slerp(_From1, _To1, rate);
		Character2.transform.rotation = Quaternion.Slerp(_From2, _To2, rate);
		return rate < 1f;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0}와(과) {1}가 {2}초 동안 서로 마주 본다.", (Character1 != null) ? Character1.name : string.Empty, (Character2 != null) ? Character2.name : string.Empty, Time_Second);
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
		return Character1 != null && Character2 != null;
	}
}
