/*
 * Moves the camera to a target X/Y, angle and distance over m_ActionTime seconds as one
 * event-trigger step. Init starts the move on the direction singleton and records the start time.
 * Excute then returns true until that many seconds have passed.
 */
using System;
using UnityEngine;

public class Behavior_CameraMoveTo : EventTriggerItem_Behavior, IEventTrigger_Camera
{
	public float m_X = 0.0f;
	public float m_Y = 0.0f;

	public float m_Angle = 0.0f;	// 이동 할 각도.
	public float m_Distance = 0.0f;	// 이동 할 거리.

	public float	m_ActionTime = 0.0f;	// 이동 되는데 걸리는 시간.

	float	_StartTime = 0.0f;

	public Behavior_CameraMoveTo()
	{

	}

	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.CameraMoveTo( m_X, m_Y, m_Angle, m_Distance, m_ActionTime );
		_StartTime = Time.time;
	}

	public override bool Excute ()
	{
		m_Excute = true;
		// With m_ActionTime left at its default of 0, the first Excute call already returns false.
		if( Math.Abs( _StartTime - Time.time ) >= m_ActionTime )
		{
			return false;
		}
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment ()
	{
		return string.Format("카메라를 X:{0} Y:{1} 각:{2} 거리:{3}으로 {4} 동안 움직인다.", m_X.ToString(), m_Y.ToString(), m_Angle.ToString(), m_Distance.ToString(), m_ActionTime.ToString() );
	}

	public override float ExcuteTiemSecond ()
	{
		return 0.0f;
	}

	public override void Draw ()
	{

	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsVaildValue() 
	{
		return true;
	}

	/// <summary>
	/// This only stores the values. Init reads them once, so changes made after Init are not passed
	/// to a move that has already started.
	/// </summary>
	public void SetCameraValue( float x, float y, float Angle, float Distance )
	{
		m_X = x;
		m_Y = y;
		m_Angle = Angle;
		m_Distance = Distance;
	}
}
