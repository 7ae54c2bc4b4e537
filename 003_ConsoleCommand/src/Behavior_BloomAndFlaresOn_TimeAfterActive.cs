/*
 * Holds a BloomAndFlares effect on this object as a disabled template and, once the wait has
 * passed, copies it onto the main camera; Excute returns true until the copy is made.
 */
using UnityEngine;

[RequireComponent(typeof(BloomAndFlares))]
public class Behavior_BloomAndFlaresOn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//블룸효과 시작하는 시간
	public float m_WaitTime_Second;
	//실행 여부
	protected bool m_bExcute;
	protected float m_fWaitStartTime;

	public override void Init ()
	{
		m_fWaitStartTime = Time.time;
		m_bExcute = false;
		// Both the effect and this object's Camera are switched off, so neither renders from this
		// object.
		MonoBehaviour tEffect = gameObject.GetComponent<BloomAndFlares>();
		tEffect.enabled = false;
		Camera effectCamera = gameObject.GetComponent<Camera>();
		effectCamera.enabled = false;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		if(m_bExcute == false)
		{
			if(System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{
				m_bExcute = true;
			}
		}
		else
		{
			m_Excute = true;
			// The copy happens one call after the wait ends: the call that sees the time has
			// passed only sets the flag, and this next call copies and returns false.
			BloomAndFlares tEffect = gameObject.GetComponent<BloomAndFlares>();
			if(tEffect != null)
			{
				EventTriggerHelper.ComponentCopy(tEffect, Camera.main.gameObject, true);
			}
			return false;
		}
		return true;
	}

	public override bool IsPopNext ()
	{
		return true;
	}
	
	public override string GetComment ()
	{
		return m_WaitTime_Second + "초 후 메인 카메라에 BloomAndFlares 이펙트 적용";
	}
	//블룸효과 시작하는 시간
	public float m_fWaitTime_Second
	{
		get
		{
			return m_WaitTime_Second;
		}
		set
		{
			m_WaitTime_Second = value;
		}
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.CAMERA;
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		return 0;
	}
}
