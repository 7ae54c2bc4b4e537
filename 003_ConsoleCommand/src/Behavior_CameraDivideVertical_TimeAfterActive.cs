using UnityEngine;

/// <summary>
/// Delays Behavior_CameraDivideVertical: its Init runs only once the wait has passed, and its
/// Excute from the next frame on.
/// </summary>
public class Behavior_CameraDivideVertical_TimeAfterActive : Behavior_CameraDivideVertical, EventTriggerItem_TimeAfterActive
{
	//분할뷰 활성화 시간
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
			if(System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{
				// The base Init is deferred so the base start time counts from the end of the
				// wait.
				base.Init();
				m_bExcute = true;
			}
		}
		else
		{
			m_Excute = true;
			return base.Excute();
		}
		return true;
	}
	
	public override bool IsPopNext ()
	{
		return true;
	}
	
	public override string GetComment ()
	{
		return m_WaitTime_Second + "초 후 " + base.GetComment();
	}
	//분할뷰 활성화 시간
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
}
