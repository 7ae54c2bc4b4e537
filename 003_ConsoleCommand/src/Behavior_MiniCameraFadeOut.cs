/*
 * Starts a screen fade-out with the given colour and duration. Init passes m_Red, m_Green, m_Blue
 * and m_ActionTime to the mini-direction singleton and records the start time. Excute then keeps
 * returning true until m_ActionTime seconds have passed since Init.
 */
using System;
using UnityEngine;

public class Behavior_MiniCameraFadeOut : EventTriggerItem_Behavior
{
	public float	m_ActionTime = 0;
	public float m_Red = 0;	
	public float m_Green = 0;	
	public float m_Blue = 0;	

	private float _StartTime = 0;

	#region OverrideMethod
	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.CameraFadeOut( m_Red, m_Green, m_Blue, m_ActionTime );
		_StartTime = Time.time;
	}

	public override bool Excute()
	{
		m_Excute = true;
		// If m_ActionTime is 0 or negative, the first Excute returns false. For example, with
		// m_ActionTime 1.5 and Init at 4.0, Excute returns false from 5.5 on.
		if ( Math.Abs( _StartTime - Time.time ) >= m_ActionTime )
			return false;

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format( "화면을 페이드 아웃한다." );
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override void Draw()
	{}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.CAMERA;
	}
	#endregion OverrideMethod
}
