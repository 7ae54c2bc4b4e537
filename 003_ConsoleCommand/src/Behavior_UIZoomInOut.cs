/*
 * Tweens the UI camera's fixed orthographic size from its current value to m_Zoom over
 * m_ActionTime seconds. Init starts an iTween ValueTo on this object, which feeds each
 * interpolated value to Update_UIZoomInOut to set the size and re-place the camera. Excute returns
 * true until the time is up. It then applies m_Zoom directly and removes the iTween component.
 */
using System;
using System.Collections;
using UnityEngine;

public class Behavior_UIZoomInOut : EventTriggerItem_Behavior
{
	public float	m_ActionTime = 0;

	public float	m_Zoom = 1.0f;

	private float _StartTime = 0;

	#region OverrideMethod
	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		GUICamera uiCamera = FindObjectOfType( typeof(GUICamera) ) as GUICamera;

		Hashtable hashTable = new Hashtable();
		hashTable.Add( "from", uiCamera.m_fFixedOrthographicSize );
		hashTable.Add( "to", m_Zoom );
		hashTable.Add( "time", m_ActionTime );
		// iTween calls this method by name on gameObject, so the string must match the method
		// below.
		hashTable.Add( "onupdate", "Update_UIZoomInOut" );
		iTween.ValueTo( gameObject, hashTable );

		_StartTime = Time.time;
	}

	private void Update_UIZoomInOut( float val )
	{
		GUICamera uiCamera = FindObjectOfType( typeof(GUICamera) ) as GUICamera;
		uiCamera.m_fFixedOrthographicSize = val;
		uiCamera.InitCameraPosition();
	}

	public override bool Excute()
	{
		m_Excute = true;
		if ( Math.Abs( Time.time - _StartTime ) >= m_ActionTime )
		{
			// Writing m_Zoom here sets the exact final size even if the tween's last step fell
			// short of it.
			Update_UIZoomInOut( m_Zoom );

			iTween itween = gameObject.GetComponent<iTween>();
			if ( null != itween )
				Destroy( itween );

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
		return string.Format( "UI Camera를 {0}으로 {1}초동안 Zoom In Out 한다.", m_Zoom, m_ActionTime );
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// Only a positive zoom passes; m_ActionTime is not checked.
		if ( m_Zoom <= 0.0f )
			return false;

		return true;
	}
	#endregion OverrideMethod
}
