/*
 * Moves the active camera along an arc around a centre object. Init records where the camera and
 * DestCamera sit relative to Center, along with both rotations. Each Excute call then spherically
 * blends those two offset vectors and adds the centre back. When Time_Second has passed, it snaps
 * to the destination pose and returns false. Init must run before Excute, because Excute relies on
 * the start time, offsets and camera that Init stores.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Behavior_CameraMoveCircle_Wait : EventTriggerItem_Behavior
{
	public Camera DestCamera;

	public GameObject Center;

	public float Time_Second;

	/// <summary>
	/// Time.time at Init, the zero point for both the blend fraction and IsPopNext.
	/// </summary>
	private float fStartTime;

	private Vector3 v1;

	private Vector3 v2;

	/// <summary>
	/// Centre position copied once in Init, so the arc does not follow Center if it moves later.
	/// </summary>
	private Vector3 vCenter;

	private Quaternion q1;

	private Quaternion q2;

	private Camera MoveCamera;

	public Behavior_CameraMoveCircle_Wait()
	{
	}

	public override void Init()
	{
		if (this.DestCamera == null)
		{
			// With no DestCamera nothing is captured; Excute checks the same field and ends at
			// once, so the unset MoveCamera is never touched.
			return;
		}
		this.MoveCamera = EventTriggerHelper.ActiveCamera();
		this.fStartTime = Time.time;
		// Center is read without a null check here, so it must be assigned whenever DestCamera is.
		this.vCenter = new Vector3(this.Center.transform.position.x, this.Center.transform.position.y, this.Center.transform.position.z);
		// Offsets are taken from the centre so that Slerp in Excute rotates around Center rather
		// than around the world origin.
		this.v1 = this.MoveCamera.transform.position - this.vCenter;
		this.v2 = this.DestCamera.transform.position - this.vCenter;
		this.q1 = new Quaternion(this.MoveCamera.transform.rotation.x, this.MoveCamera.transform.rotation.y, this.MoveCamera.transform.rotation.z, this.MoveCamera.transform.rotation.w);
		this.q2 = new Quaternion(this.DestCamera.transform.rotation.x, this.DestCamera.transform.rotation.y, this.DestCamera.transform.rotation.z, this.DestCamera.transform.rotation.w);
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (this.DestCamera == null)
		{
			return false;
		}
		// IsPopNext is checked before the division below, so a Time_Second of 0 ends the move
		// without dividing by zero.
		if (this.IsPopNext())
		{
			this.MoveCamera.transform.position = this.v2 + this.vCenter;
			this.MoveCamera.transform.rotation = this.q2;
			return false;
		}
		// Fraction of the move done; with Time_Second 2 and 0.5 s elapsed this gives 0.25.
		float time = (Time.time - this.fStartTime) / this.Time_Second;
		// Slerp turns the offset's direction and blends its length linearly, so a radius of 4 at
		// the start and 6 at the end is 5 halfway, and the path curves around the centre.
		this.MoveCamera.transform.position = Vector3.Slerp(this.v1, this.v2, time);
		this.MoveCamera.transform.position = this.MoveCamera.transform.position + this.vCenter;
		this.MoveCamera.transform.rotation = Quaternion.Lerp(this.q1, this.q2, time);
		return true;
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
		string str = string.Empty;
		if (this.Center != null)
		{
			str = this.Center.name;
		}
		return string.Concat(new string[] { empty, "카메라로 ", str, "을(를) 중심으로", string.Format("{0:0.0}", this.Time_Second), "초 동안 이동시킨다." });
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsPopNext()
	{
		// The move counts as finished once at least Time_Second seconds have passed since Init.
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
