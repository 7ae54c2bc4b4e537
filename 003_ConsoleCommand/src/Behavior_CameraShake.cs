/*
 * Camera shake that keeps the base class's Init and jitter but tests the time limit before moving
 * the camera, and reports IsPopNext true with a PopTimeSecond of 0. Because the base
 * ExcuteTiemSecond returns PopTimeSecond, it reports 0 as well.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Behavior_CameraShake : Behavior_CameraShake_Wait
{
	public Behavior_CameraShake()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// Once Time_Second has passed, it returns false without moving the camera again, so the
		// last jittered position is left as it is.
		if ((double)Mathf.Abs(this.fStartTime - Time.time) >= (double)this.Time_Second)
		{
			return false;
		}
		Vector3 shakePos = this.ShakeCamera.transform.localPosition;
		this.deltaTime = this.deltaTime + Time.deltaTime;
		// The camera is moved only once 0.05 s have built up, so the shake rate does not depend on
		// frame rate.
		if ((double)this.deltaTime >= 0.05)
		{
			// Each offset is picked independently from -Shake_Value to Shake_Value along the
			// camera's up and right axes.
			Vector3 upOffset = this.ShakeCamera.transform.up * UnityEngine.Random.Range(-this.Shake_Value, this.Shake_Value);
			Vector3 rightOffset = this.ShakeCamera.transform.right * UnityEngine.Random.Range(-this.Shake_Value, this.Shake_Value);
			shakePos = this.original_pos + rightOffset + upOffset;
			this.ShakeCamera.transform.localPosition = shakePos;
			this.deltaTime = 0f;
		}
		return true;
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
		return true;
	}

	public override void Init()
	{
		base.Init();
	}

	public override float PopTimeSecond()
	{
		return 0f;
	}
}
