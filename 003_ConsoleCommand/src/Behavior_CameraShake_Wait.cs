/*
 * Shakes the active camera around the local position it had at Init. It jumps to a new random
 * offset every 0.05 seconds until Time_Second has passed. Excute returns false once that time is
 * up.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Behavior_CameraShake_Wait : EventTriggerItem_Behavior
{
	public float Shake_Value;

	public float Time_Second;

	protected float fStartTime;

	/// <summary>
	/// Time built up since the last jump; it is reset to 0 after each one.
	/// </summary>
	protected float deltaTime;

	/// <summary>
	/// Offsets are always added to this saved position rather than the current one, so the camera
	/// never drifts away.
	/// </summary>
	protected Vector3 original_pos;

	protected Camera ShakeCamera;

	public Behavior_CameraShake_Wait()
	{
		// Default amplitude: each axis offset falls in -1 to 1 unless the field is changed.
		this.Shake_Value = 1f;
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		Vector3 vector3 = this.ShakeCamera.transform.localPosition;
		this.deltaTime = this.deltaTime + Time.deltaTime;
		// At 60 frames per second this is roughly every third frame, about 20 jumps a second.
		if ((double)this.deltaTime >= 0.05)
		{
			Vector3 vector31 = this.ShakeCamera.transform.up * UnityEngine.Random.Range(-this.Shake_Value, this.Shake_Value);
			Vector3 vector32 = this.ShakeCamera.transform.right * UnityEngine.Random.Range(-this.Shake_Value, this.Shake_Value);
			vector3 = this.original_pos + vector32 + vector31;
			this.ShakeCamera.transform.localPosition = vector3;
			this.deltaTime = 0f;
		}
		// The jitter step runs before this check, so even the final call may move the camera once
		// more.
		return !this.IsPopNext();
	}

	public override float ExcuteTiemSecond()
	{
		// Goes through the virtual PopTimeSecond, so a subclass returning 0 there also reports 0
		// here.
		return this.PopTimeSecond();
	}

	public override string GetComment()
	{
		return "카메라를 흔든다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.CAMERA;
	}

	public override bool IsPopNext()
	{
		if (Math.Abs(this.fStartTime - Time.time) < this.Time_Second)
		{
			return false;
		}
		return true;
	}

	public override void Init()
	{
		this.fStartTime = Time.time;
		this.ShakeCamera = EventTriggerHelper.ActiveCamera();
		this.original_pos = this.ShakeCamera.transform.localPosition;
		this.deltaTime = 0f;
	}

	public override float PopTimeSecond()
	{
		return this.Time_Second;
	}
}
