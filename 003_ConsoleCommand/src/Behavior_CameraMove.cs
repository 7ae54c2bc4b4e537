/*
 * Camera move that inherits the Init and target capture of Behavior_CameraMove_Wait but drives the
 * active camera's local position and rotation instead of world ones, and answers true from
 * IsPopNext at once.
 */
using UnityEngine;

public class Behavior_CameraMove : Behavior_CameraMove_Wait
{
	public Behavior_CameraMove()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// base.IsPopNext calls the inherited elapsed-time check directly; calling the override
		// here would always return true and snap the camera on the first frame.
		if (!base.IsPopNext())
		{
			float single = (Time.time - this.fStartTime) / this.Time_Second;
			base.MoveCamera.transform.localPosition = Vector3.Lerp(this.v1, this.v2, single);
			base.MoveCamera.transform.localRotation = Quaternion.Lerp(this.q1, this.q2, single);
			base.MoveCamera.fieldOfView = this.FOVCurve.Evaluate(Time.time);
			return true;
		}
		base.MoveCamera.transform.localPosition = this.v2;
		base.MoveCamera.transform.localRotation = this.q2;
		base.MoveCamera.fieldOfView = this.DestCamera.fieldOfView;
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return this.Time_Second;
	}

	public override bool IsPopNext()
	{
		return true;
	}
}
