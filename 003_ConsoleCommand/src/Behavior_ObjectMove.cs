/*
 * Moves MoveObject in a straight line from its local position at Init to Dest's local position
 * over Time_Second, optionally crossfading a looping walk clip at the start and an arrival clip at
 * the end. Init stores the endpoints, direction and distance; each Excute call advances by that
 * frame's share of the distance and, once the time is up, snaps to the end point.
 */
using UnityEngine;

public class Behavior_ObjectMove : EventTriggerItem_Behavior
{
	//오브젝트
	public GameObject MoveObject;
	//계산된 목표 위치의 오브젝트
	public GameObject Dest;
	//이동에 걸리는 시간
	public float Time_Second;
	//이동시 사용할 에니매이션
	public AnimationClip WalkAni;
	//도착시 사용할 에니매이션
	public AnimationClip ArrivalAni;
	//애니메이션 블렌딩 시간
	public float FadeLength = 0.3f;
	protected float fStartTime;
	protected Vector3 v1;
	protected Vector3 v2;
	protected Vector3 vMoveDir;
	protected float MoveDistance;
	public override void Init ()
	{
		fStartTime = Time.time;
		// Both endpoints are read as localPosition, each relative to its own object's parent.
		v1 = new Vector3(MoveObject.transform.localPosition.x, MoveObject.transform.localPosition.y, MoveObject.transform.localPosition.z);
		v2 = new Vector3(Dest.transform.localPosition.x, Dest.transform.localPosition.y, Dest.transform.localPosition.z);
		vMoveDir = v2 - v1;
		vMoveDir.Normalize();
		MoveDistance = Vector3.Distance(v1, v2);
		MoveObject.transform.localPosition = v1;
		if(WalkAni != null)
		{
			if(MoveObject.GetComponent<Animation>() != null && EventTriggerHelper.AddAniClip(MoveObject, WalkAni))
			{
				WalkAni.wrapMode = WrapMode.Loop;
				MoveObject.GetComponent<Animation>()[WalkAni.name].wrapMode = WrapMode.Loop;
				MoveObject.GetComponent<Animation>().playAutomatically = false;
				MoveObject.GetComponent<Animation>().clip = WalkAni;
				MoveObject.GetComponent<Animation>().CrossFade(WalkAni.name, FadeLength);
			}
			// Clearing WalkAni means a later Init on this instance plays no walk clip.
			WalkAni = null;
		}
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		m_Excute = true;
		if(System.Math.Abs(fStartTime - Time.time) >= Time_Second)
		{
			// Snapping to v2 removes any overshoot or shortfall left by summing per-frame steps.
			MoveObject.transform.localPosition = v2;
			if(ArrivalAni != null)
			{
				if(MoveObject.GetComponent<Animation>() != null && EventTriggerHelper.AddAniClip(MoveObject, ArrivalAni))
				{
					MoveObject.GetComponent<Animation>().playAutomatically = false;
					MoveObject.GetComponent<Animation>().clip = ArrivalAni;
					MoveObject.GetComponent<Animation>().CrossFade(ArrivalAni.name, FadeLength);
				}
				ArrivalAni = null;
			}
			return false;
		}
		else
		{
			// Each frame moves MoveDistance * deltaTime / Time_Second along vMoveDir: with a
			// 5-unit path, Time_Second 2 and deltaTime 0.02, that is 0.05 units per frame.
			MoveObject.transform.localPosition = MoveObject.transform.localPosition + (vMoveDir * (MoveDistance*(Time.deltaTime/Time_Second)));
			return true;
		}
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		return Time_Second;
	}

	public override bool IsPopNext ()
	{
		return true;
	}

	public override string GetComment ()
	{
		string msg = string.Empty;
		if(MoveObject != null)
		{
			msg = MoveObject.name;
		}
		string dest = string.Empty;
		if(Dest != null)
		{
			dest = Dest.name;
		}
		return msg + "이(가) " + dest + "으로 " + Time_Second.ToString()+ "초 동안 이동한다.";
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.OBJECT;
	}
}
