/*
 * Moves the active camera from its current pose, or from an optional source camera's pose, to
 * DestCamera's position, rotation and field of view over Time_Second seconds. Init snapshots both
 * ends and builds a field-of-view curve keyed on absolute time. Each Excute call blends position
 * and rotation by elapsed fraction and reads the curve at the current time. After the time is up,
 * Excute sets the exact target values and returns false. Behavior_CameraMove derives from this
 * class and reuses Init, the fields and the timing.
 */
using System;
using UnityEngine;

public class Behavior_CameraMove_Wait : EventTriggerItem_Behavior
{
	/// <summary>
	/// Optional start pose; when set, the active camera jumps to it before the move begins.
	/// </summary>
	public Camera m_SrcCamera;

	public Camera DestCamera;

	public float Time_Second;

	protected float fStartTime;

	protected Vector3 v1;

	protected Vector3 v2;

	protected Quaternion q1;

	protected Quaternion q2;

	/// <summary>
	/// Straight-line field-of-view ramp built in Init from the start FOV to DestCamera's FOV.
	/// </summary>
	protected AnimationCurve FOVCurve;

	protected Camera MoveCamera;

	public Behavior_CameraMove_Wait()
	{
	}

	public override void Init()
	{
		if (this.DestCamera == null)
		{
			// Leaves MoveCamera unset; Excute's null check then ends the item on its first call.
			return;
		}
		this.fStartTime = Time.time;
		this.MoveCamera = EventTriggerHelper.ActiveCamera();
		// The camera is snapped to the source pose first, so v1, q1 and the starting FOV below are
		// read from that pose.
		if (this.m_SrcCamera != null)
		{
			this.MoveCamera.transform.position = this.m_SrcCamera.transform.position;
			this.MoveCamera.transform.rotation = this.m_SrcCamera.transform.rotation;
			this.MoveCamera.fieldOfView = this.m_SrcCamera.fieldOfView;
		}
		this.v1 = new Vector3(this.MoveCamera.transform.position.x, this.MoveCamera.transform.position.y, this.MoveCamera.transform.position.z);
		this.q1 = new Quaternion(this.MoveCamera.transform.rotation.x, this.MoveCamera.transform.rotation.y, this.MoveCamera.transform.rotation.z, this.MoveCamera.transform.rotation.w);
		// The curve's keys are absolute times (now and now + Time_Second), so Excute evaluates it
		// with Time.time directly; FOV 60 to 30 over 2 s reads 45 one second in.
		this.FOVCurve = AnimationCurve.Linear(Time.time, this.MoveCamera.fieldOfView, Time.time + this.Time_Second, this.DestCamera.fieldOfView);
		this.v2 = new Vector3(this.DestCamera.transform.position.x, this.DestCamera.transform.position.y, this.DestCamera.transform.position.z);
		this.q2 = new Quaternion(this.DestCamera.transform.rotation.x, this.DestCamera.transform.rotation.y, this.DestCamera.transform.rotation.z, this.DestCamera.transform.rotation.w);
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (this.MoveCamera == null || this.DestCamera == null)
		{
			return false;
		}
		// This call is virtual, which is why the derived Behavior_CameraMove, whose override
		// returns true, calls base.IsPopNext in its own Excute.
		if (!this.IsPopNext())
		{
			float single = (Time.time - this.fStartTime) / this.Time_Second;
			this.MoveCamera.transform.position = Vector3.Lerp(this.v1, this.v2, single);
			this.MoveCamera.transform.rotation = Quaternion.Lerp(this.q1, this.q2, single);
			this.MoveCamera.fieldOfView = this.FOVCurve.Evaluate(Time.time);
			return true;
		}
		// The final frame's fraction usually falls short of 1, so the exact target pose and FOV
		// are applied here.
		this.MoveCamera.transform.position = this.v2;
		this.MoveCamera.transform.rotation = this.q2;
		this.MoveCamera.fieldOfView = this.DestCamera.fieldOfView;
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return this.Time_Second;
	}

	public override string GetComment()
	{
		string empty = string.Empty;
		if (this.DestCamera != null)
		{
			empty = this.DestCamera.name;
		}
		return string.Concat(empty, "카메라로 ", string.Format("{0:0.0}", this.Time_Second), "초 동안 이동시킨다.");
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsPopNext()
	{
		// Finished once at least Time_Second has elapsed since Init; a Time_Second of 0 ends at
		// once, and the division in Excute is never reached.
		if (Math.Abs(this.fStartTime - Time.time) < this.Time_Second)
		{
			return false;
		}
		return true;
	}

	public override float PopTimeSecond()
	{
		return this.Time_Second;
	}
}
