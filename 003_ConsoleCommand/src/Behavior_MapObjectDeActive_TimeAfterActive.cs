/*
 * Delays Behavior_MapObjectDeActive by WaitTime_Second: it waits, runs base.Init once, then
 * forwards each later call to base.Excute. IsPopNext is not overridden here, so the base result
 * applies.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_MapObjectDeActive_TimeAfterActive : Behavior_MapObjectDeActive
													   , EventTriggerItem_TimeAfterActive
{
	public float WaitTime_Second;

	private float m_fWaitStartTime;
	protected bool m_bExcute;

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
		// The flag starts out false, and Init resets it so the delay restarts on each Init.
		m_bExcute = false;
	}

	public override bool Excute()
	{
		if (!m_bExcute)
		{
			if (Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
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
	
	public override string GetComment()
	{
		return WaitTime_Second + "초 후 " + base.GetComment();
	}

	public float m_fWaitTime_Second {
		get{ return WaitTime_Second;  }
		set{ WaitTime_Second = value;}
	}
}
