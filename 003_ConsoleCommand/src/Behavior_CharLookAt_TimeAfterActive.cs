/*
 * Turns a character to face another object after a delay, over Time_Second. It can play a looped
 * clip while turning and another looped clip on arrival. Once the wait ends, the first Excute
 * records the start rotation q1 and the target q2. Later calls interpolate between them by elapsed
 * fraction. When Time_Second has passed, it snaps to q2, plays the arrival clip and returns false.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_CharLookAt_TimeAfterActive : EventTriggerItem_Behavior
												  , EventTriggerItem_TimeAfterActive {
	public GameObject	Character;
	public GameObject	LookAt;
	public float		Time_Second;
	public AnimationClip m_LookAtAni;
	public AnimationClip m_ArrivalAni;
	public float		m_FadeLength			= 0.3f;

	float				fStartTime 	= 0;
	
	/// <summary>
	/// Rotation at the moment turning starts; q2 is the rotation it ends at.
	/// </summary>
	Quaternion			q1;
	Quaternion			q2;
	public float		WaitTime_Second 		= 0;

	protected  bool			bInit 		= false;
	private float			m_fWaitStartTime;

	public float m_fWaitTime_Second {
		get{ return WaitTime_Second;  }
		set{ WaitTime_Second = value;}
	}

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
	}

	public override bool Excute()
	{
		if(Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && !bInit )
		{
			fStartTime = Time.time;
			
			// Direction in local space from the character to the target; LookRotation turns it
			// into a facing rotation.
			Vector3 direction = LookAt.transform.localPosition - Character.transform.localPosition;
			q2 = Quaternion.LookRotation(direction);
			// The x and z components come from q1, so only y and w come from the look rotation.
			q2.x = q1.x;
			q2.z = q1.z;
			// Snapshots the current rotation into q1 and writes it back unchanged as the lerp's
			// start point.
			Character.transform.localRotation = q1 = new Quaternion(	Character.transform.localRotation.x,
					Character.transform.localRotation.y,
					Character.transform.localRotation.z,
					Character.transform.localRotation.w);

			if(m_LookAtAni != null)
			{
				if(EventTriggerHelper.AddAniClip(Character,m_LookAtAni))
				{
					m_LookAtAni.wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>()[m_LookAtAni.name].wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>().playAutomatically	= false;
					Character.GetComponent<Animation>().clip 				= m_LookAtAni;
					Character.GetComponent<Animation>().CrossFade(m_LookAtAni.name,m_FadeLength);
				}
				
				// Cleared after the attempt, so the turning clip is started at most once.
				m_LookAtAni = null;
			}
			
			bInit = true;
		}
		
		if(bInit)
		{
			m_Excute = true;
			
			// This completion check runs before the division below, so a Time_Second of 0 finishes
			// on the first call without dividing by zero.
			if (Math.Abs(fStartTime - Time.time) >= Time_Second)
			{
				Character.transform.localRotation = q2;
				
				if(m_ArrivalAni != null)
				{
					if(EventTriggerHelper.AddAniClip(Character,m_ArrivalAni))
					{
						m_ArrivalAni.wrapMode = WrapMode.Loop;
						Character.GetComponent<Animation>()[m_ArrivalAni.name].wrapMode = WrapMode.Loop;
						Character.GetComponent<Animation>().playAutomatically	= false;
						Character.GetComponent<Animation>().clip 				= m_ArrivalAni;
						Character.GetComponent<Animation>().CrossFade(m_ArrivalAni.name,m_FadeLength);
					}
				}
				
				// Cleared so the arrival clip is not restarted if Excute is called again.
				m_ArrivalAni = null;
				
				return false;
			}
			
			// Fraction of the turn done. Example: Time_Second 2 with 0.5 s elapsed gives t 0.25, a
			// quarter of the way from q1 to q2.
			float t = (Time.time - fStartTime)/(Time_Second);
			Character.transform.localRotation = Quaternion.Lerp(q1, q2, t);
		}
		
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		// Only the turning time; the initial wait is not included.
		return Time_Second;
	}

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		string strCharName = string.Empty;
		if(Character != null)
			strCharName = Character.name;

		string strLookAtName = string.Empty;
		if(LookAt != null)
			strLookAtName = LookAt.name;
		
		return WaitTime_Second + "초 후 " + strCharName + "캐릭터가 " + strLookAtName + "를 향해 회전한다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}
}
