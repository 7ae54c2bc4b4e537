/*
 * Waits WaitTime_Second seconds from Init, then moves the active camera to DestCamera's transform
 * and takes its field of view, ending the step.
 */
using UnityEngine;

public class Behavior_CameraChange_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	//이동시킬 카메라
	public Camera DestCamera;
	public float WaitTime_Second;
	
	//실행 되는 시간
	private float m_fWaitStartTime;

	public override void Init ()
	{
		m_fWaitStartTime = Time.time;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		// With no DestCamera the step ends at once, without waiting or moving any camera.
		if(DestCamera == null)
		{
			return false;
		}
		if(System.Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
		{
			m_Excute = true;
			if (DestCamera == null)
			{
				return false;
			}
			// The active camera is moved rather than swapped for DestCamera, which here supplies
			// only a pose, a field of view and a name.
			Camera tCamera = EventTriggerHelper.ActiveCamera();
			EventTriggerHelper.CameraMove (tCamera, DestCamera.transform);
			tCamera.fieldOfView = DestCamera.fieldOfView;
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
		string msg = string.Empty;
		if(DestCamera != null)
		{
			msg = DestCamera.name;
		}
		return WaitTime_Second + "초 후 " + msg + "카메라로 이동시킨다.";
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
	
	//실행되는 시간
	public float m_fWaitTime_Second
	{
		get
		{
			return WaitTime_Second;
		}
		set
		{
			WaitTime_Second = value;
		}
	}
}
