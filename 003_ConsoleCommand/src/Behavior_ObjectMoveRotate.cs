/*
 * Hands m_Object to ObjectMove and ObjectRotate components added in Init, each set with m_Dest's
 * transform and m_Time_Second, and may crossfade in a looping walk clip. Excute returns true until
 * that time has passed and both added components are gone, then crossfades to an optional arrival
 * clip and ends the step.
 */
using UnityEngine;

public class Behavior_ObjectMoveRotate : EventTriggerItem_Behavior
{
	//회전시킬 오브젝트
	public GameObject m_Object;
	//회전하고자 하는 목표물, 계산된 목표물인 경우는 Coordinate 컴포넌드를 붙여야 한다.
	public GameObject m_Dest;
	//이동시 사용할 에니매이션
	public AnimationClip m_WalkAni;
	//도착시 사용할 에니매이션
	public AnimationClip m_ArrivalAni;
	//회전에 걸리는 시간
	public float m_Time_Second;
	//애니메이션 블렌딩 시간
	public float m_FadeLength = 0.3f;
	private float fStartTime;

	//이동 스크립트
	private ObjectMove Move;
	//회전 스크립트
	private ObjectRotate Rotate;

	public override void Init ()
	{
		fStartTime = Time.time;
		Move = m_Object.AddComponent<ObjectMove>();
		Move.Set(m_Dest.transform, m_Time_Second);
		Rotate = m_Object.AddComponent<ObjectRotate>();
		Rotate.Set(m_Dest.transform, m_Time_Second);
		if(m_WalkAni != null)
		{
			if(EventTriggerHelper.AddAniClip(m_Object, m_WalkAni))
			{
				m_WalkAni.wrapMode = WrapMode.Loop;
				m_Object.GetComponent<Animation>()[m_WalkAni.name].wrapMode = WrapMode.Loop;
				m_Object.GetComponent<Animation>().playAutomatically = false;
				m_Object.GetComponent<Animation>().clip = m_WalkAni;
				m_Object.GetComponent<Animation>().CrossFade(m_WalkAni.name, m_FadeLength);
			}
		}
		// Clearing m_WalkAni after Init means a repeated Init starts no walk clip.
		m_WalkAni = null;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		m_Excute = true;
		if(System.Math.Abs(fStartTime - Time.time) >= m_Time_Second)
		{
			// Unity reports destroyed components as null, so the step ends only after both
			// components added in Init have been destroyed; until then it stays active even past
			// m_Time_Second.
			if(Move == null && Rotate == null)
			{
				if(m_ArrivalAni != null)
				{
					if(EventTriggerHelper.AddAniClip(m_Object, m_ArrivalAni))
					{
						m_ArrivalAni.wrapMode = WrapMode.Loop;
						m_Object.GetComponent<Animation>()[m_ArrivalAni.name].wrapMode = WrapMode.Loop;
						m_Object.GetComponent<Animation>().playAutomatically = false;
						m_Object.GetComponent<Animation>().clip = m_ArrivalAni;
						m_Object.GetComponent<Animation>().CrossFade(m_ArrivalAni.name, m_FadeLength);
					}
					m_ArrivalAni = null;
				}
				return false;
			}
			else
				return true;
		}
		else
			return true;
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		// The arrival clip's length is added only while it is still set: m_Time_Second 2 with a
		// 1.5 s clip gives 3.5, but after the clip plays and m_ArrivalAni is cleared this returns
		// 2.
		float time = m_Time_Second;
		if(m_ArrivalAni != null)
		{
			time += m_ArrivalAni.length;
		}
		return time;
	}

	public override bool IsPopNext ()
	{
		return true;
	}
	
	public override string GetComment ()
	{
		string msg = string.Empty;
		if(m_Object != null)
		{
			msg = m_Object.name;
		}
		string dest = string.Empty;
		if(m_Dest != null)
		{
			dest = m_Dest.name;
		}
		return msg + "이(가) " + dest + "(와)과 같은 방향 보도록 " + m_Time_Second + "초 동안에 회전시킨다.";
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.OBJECT;
	}
}
