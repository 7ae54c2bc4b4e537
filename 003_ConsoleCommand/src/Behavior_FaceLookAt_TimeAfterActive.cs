/*
 * Wraps Behavior_FaceLookAt so it starts only after m_WaitTime_Second. On the call where the wait
 * ends, it runs base.Init and returns true. Later calls are forwarded to base.Excute, whose result
 * ends or continues the behavior.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_FaceLookAt_TimeAfterActive : Behavior_FaceLookAt
												 , EventTriggerItem_TimeAfterActive {
	public float m_WaitTime_Second;
	
	protected  bool m_bExcute 				= false;	// 다음 기능으로 이동여부 체크 변수
	protected  float m_fWaitStartTime;

	public float m_fWaitTime_Second {
		get{ return m_WaitTime_Second;  }
		set{ m_WaitTime_Second = value;}
	}

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
		// Resetting the flag lets the same instance restart the wait when Init is called again.
		m_bExcute = false;
	}

	public override bool Excute()
	{
		if(!m_bExcute)
		{
			if(Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{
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

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		return m_WaitTime_Second + "초 후 " + base.GetComment();
	}
}
