/*
 * Drives the camera to a stored position, set of Euler angles and field of view as one
 * event-trigger step. The target is kept in separate float fields, which GetPosition and GetAngles
 * pack into Vector3 values. Init passes these, with their own move times, to the direction
 * singleton and records the start time. Once m_ActionTime seconds have passed, Excute sets the end
 * position, angles and field of view directly and returns false.
 */
using UnityEngine;
using System;

public class Behavior_MiniCamera : EventTriggerItem_Behavior, IEventTrigger_MiniCameraMake
{
	public float m_PositionX = 0;
	public float m_PositionY = 0;
	public float m_PositionZ = 0;

	public float m_AngleX = 0;
	public float m_AngleY = 0;
	public float m_AngleZ = 0;

	/// <summary>
	/// Each move time and the field of view default to -1. IsVaildValue treats any field of view
	/// below zero as unset.
	/// </summary>
	public float m_PosotionMoveTime	= -1;
	public float m_AngleMoveTime	= -1;

	public float m_fieldOfView		= -1;
	public float m_FOVMoveTime		= -1;

	public float m_ActionTime	= 0.0f;

	[HideInInspector]
	private EventTriggerMiniCamera _Camera = null;
	float	_StartTime = 0.0f;

	public Behavior_MiniCamera()
	{

	}

	public override void Init()
	{
		NrTSingleton<EventTriggerMiniDirection>.Instance.Move( GetPosition(), m_PosotionMoveTime, GetAngles(), m_AngleMoveTime, m_fieldOfView, m_FOVMoveTime, m_ActionTime );
		_StartTime = Time.time;
	}

	public override bool Excute()
	{
		m_Excute = true;
		if( Math.Abs( _StartTime - Time.time ) >= m_ActionTime )
		{
			// The stored target is set directly once the time is up, after the timed move that
			// Init started.
			NrTSingleton<EventTriggerMiniDirection>.Instance.Position( GetPosition() );
			NrTSingleton<EventTriggerMiniDirection>.Instance.Angle( GetAngles() );
			NrTSingleton<EventTriggerMiniDirection>.Instance.FieldOfView( m_fieldOfView );
			return false;
		}
		return true;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("카메라를 X:{0}Y:{1}Z:{2}으로 {3}초 동안 움직니다.", m_PositionX, m_PositionY, m_PositionZ, m_ActionTime );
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
		// The step is invalid only when all three values are unset: position and angles both zero
		// and field of view negative. Setting any one of them, for example a position of (0,5,0),
		// makes it valid.
		if( GetPosition() == Vector3.zero && GetAngles() == Vector3.zero && m_fieldOfView < 0.0f )
		{
			return false;
		}
		return true;
	}

	public EventTriggerMiniCamera GetCamera()
	{
		return _Camera;
	}

	public void SetMiniCameraInfo( Vector3 Position, Vector3 Angles, float FieldOfView )
	{
		SetPosition( Position );
		SetAngles( Angles );
		SetFieldOfView( FieldOfView );
	}

	public void SetPosition(Vector3 Position)
	{
		m_PositionX = Position.x;
		m_PositionY = Position.y;
		m_PositionZ = Position.z;
	}

	public Vector3 GetPosition()
	{
		return new Vector3( m_PositionX, m_PositionY, m_PositionZ );
	}

	public void SetAngles(Vector3 Angles)
	{
		m_AngleX = Angles.x;
		m_AngleY = Angles.y;
		m_AngleZ = Angles.z;
	}

	public Vector3 GetAngles()
	{
		return new Vector3( m_AngleX, m_AngleY, m_AngleZ );
	}

	public void SetFieldOfView( float FieldOfView )
	{
		m_fieldOfView = FieldOfView;
	}

	public float GetFieldOfView()
	{
		return m_fieldOfView;
	}

	public string GetCameraName()
	{
		return name;
	}

	public void OnDrawGizmos()
	{
		// Draws a blue unit cube at the camera's position, then restores the gizmo color that was
		// in use before.
		if( _Camera != null )
		{
			// 그리기
			Color TempColor = Gizmos.color;
			Gizmos.color = Color.blue;
			Gizmos.DrawCube( _Camera.transform.position, new Vector3( 1, 1, 1 ) );
			Gizmos.color = TempColor;
		}
	}
	
}
