/*
 * Starts a tween of the main panel camera to (m_X, m_Y) with orthographic size m_CameraOrthoSize
 * over m_ActionTime seconds. Init also records the start time, and Excute returns true until that
 * time has passed.
 */
using System;
using UnityEngine;

public class Behavior_MainPanelMoveTo : EventTriggerItem_Behavior
{
	public float m_X;
	public float m_Y;
	public float m_ActionTime;
	private float _StartTime;
	public float m_CameraOrthoSize = 2.5f;

	public Behavior_MainPanelMoveTo() : base()
	{
	}

	public override void Init()
	{
		iTweenMainPanelMover.MoveMainPanel(m_ActionTime, new Vector2(m_X, m_Y), m_CameraOrthoSize);
		_StartTime = Time.time;
	}

	public override bool Excute()
	{
		m_Excute = true;

		// Example: with m_ActionTime 2 and a start at 10.0, the call returns true at 11.5 and
		// false from 12.0. With m_ActionTime 0, the first call returns false.
		if (Math.Abs(_StartTime - Time.time) >= m_ActionTime)
			return false;

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("Territory Camera를 X:{0} Y:{1}, Orthosize 는 {2}로 {3} 동안 움직인다.", m_X.ToString(), m_Y.ToString(), m_CameraOrthoSize.ToString(), m_ActionTime.ToString());
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override void Draw()
	{
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		return true;
	}
}
