using UnityEngine;

public class Behavior_BloomAndFlaresOff_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//블룸효과 끝나는 시간
	public float m_WaitTime_Second;
	//실행 여부
	protected bool m_bExcute;
	protected float m_fWaitStartTime;
	
	public override void Init ()
	{
		m_fWaitStartTime = Time.time;
		m_bExcute = false;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		if(m_bExcute == false)
		{
			// Waiting and removing happen on separate frames, so the effect is removed one frame
			// after the wait ends.
			if(System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{
				m_bExcute = true;
			}
		}
		else
		{
			m_Excute = true;
			//카메라에 등록된 이펙트를 삭제한다.
			MonoBehaviour tEffect = Camera.main.gameObject.GetComponent<BloomAndFlares>();
			if(tEffect != null)
			{
				// Only the BloomAndFlares component is removed from the main camera; the camera
				// itself stays.
				Object.Destroy(tEffect);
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
		return m_WaitTime_Second + "초 후 메인 카메라에 BloomAndFlares 이펙트 해제";
	}
	//블룸효과 끝나는 시간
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
