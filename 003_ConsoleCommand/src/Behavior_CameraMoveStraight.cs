/*
 * Slides the active camera 0.8 units to its right over Time_Second seconds. Init fixes both ends
 * of the path from the camera's pose at that moment. Excute blends linearly between the two ends
 * until the time runs out, then places the camera on the end point and returns false.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Behavior_CameraMoveStraight : EventTriggerItem_Behavior
{
	public float Time_Second;

	private float fStartTime;

	private Vector3 v1;

	private Vector3 v2;

	private Camera MoveCamera;

	public Behavior_CameraMoveStraight()
	{
	}

	public override void Init()
	{
		this.fStartTime = Time.time;
		this.MoveCamera = EventTriggerHelper.ActiveCamera();
		Vector3 vector3 = this.MoveCamera.transform.right;
		vector3.Normalize();
		// The right vector is normalised and then scaled, so the shift is always exactly 0.8 units
		// long; a camera at local (0,1,0) whose right is (1,0,0) ends at (0.8,1,0).
		vector3 = vector3 * 0.8f;
		this.v1 = new Vector3(this.MoveCamera.transform.localPosition.x, this.MoveCamera.transform.localPosition.y, this.MoveCamera.transform.localPosition.z);
		this.v2 = this.v1 + vector3;
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (this.MoveCamera == null)
		{
			return false;
		}
		// Same elapsed-time test as the other camera moves; with Time_Second 0 it goes straight to
		// the end point, so the division below is never reached.
		if (Math.Abs(this.fStartTime - Time.time) < this.Time_Second)
		{
			float single = (Time.time - this.fStartTime) / this.Time_Second;
			this.MoveCamera.transform.localPosition = Vector3.Lerp(this.v1, this.v2, single);
			return true;
		}
		// Setting the end point exactly covers the last frame, whose fraction usually stops short
		// of 1.
		this.MoveCamera.transform.localPosition = this.v2;
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return this.Time_Second;
	}

	public override string GetComment()
	{
		return string.Concat(string.Format("{0:0.0}", this.Time_Second), "초 동안 직선으로 이동시킨다.");
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	/// <summary>
	/// Answers true at once even though Excute keeps moving the camera until Time_Second has
	/// passed.
	/// </summary>
	public override bool IsPopNext()
	{
		return true;
	}
}
