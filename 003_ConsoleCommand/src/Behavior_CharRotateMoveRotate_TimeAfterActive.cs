/*
 * Moves a character to Dest in three timed phases after a delay. First it turns toward Dest for
 * Rotate1_Second. Then it walks there through a CharacterController for Move_Second. Finally it
 * turns to match Dest's forward direction for Rotate2_Second. The start block captures positions
 * and the three rotations and sums the phase times into Time_Second. Step then picks the phase
 * each frame from time elapsed since the start. When the total has elapsed, the character is
 * snapped to Dest with the final rotation, the arrival clip is crossfaded, and Excute returns
 * false.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_CharRotateMoveRotate_TimeAfterActive : EventTriggerItem_Behavior
														   , EventTriggerItem_TimeAfterActive {
	public GameObject			Character;
	public GameObject			Dest;
	public AnimationClip		WalkAni;
	public AnimationClip		ArrivalAni;
	public float				Rotate1_Second;
	public float				Move_Second;
	public float				Rotate2_Second;
	/// <summary>
	/// Sum of the three phase durations, computed only when the delayed start runs; it stays 0
	/// until then.
	/// </summary>
	protected float				Time_Second	= 0;
	
	protected float				fStartTime 	= 0;
	
	protected Vector3			v1;
	protected Vector3			v2;
	
	protected Quaternion		q1;
	protected Quaternion		q2;
	/// <summary>
	/// q1 is the start rotation, q2 faces Dest with q1's x and z, and q3 is the rotation looking
	/// along Dest's forward vector.
	/// </summary>
	protected Quaternion		q3;
	
	protected Vector3			vMoveDir;
	protected float				MoveDistance;
	
	/// <summary>
	/// Current phase: 0 is the first turn, 1 is the move, 2 is the final turn.
	/// </summary>
	protected int 				Step = 0;
	public float				WaitTime_Second 		= 0;
	public float				FadeLength 				= 0.3f;

	protected  bool			bInit 		= false;
	private float			m_fWaitStartTime;

	public float m_fWaitTime_Second {
		get{ return WaitTime_Second;  }
		set{ WaitTime_Second = value;}
	}

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
	}

	public override bool Excute()
	{
		if(Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && !bInit )
		{
			fStartTime = Time.time;
			v1 = new Vector3(Character.transform.localPosition.x, Character.transform.localPosition.y, Character.transform.localPosition.z);
			v2 = new Vector3(Dest.transform.localPosition.x, Dest.transform.localPosition.y, Dest.transform.localPosition.z);
			
			q1 = new Quaternion(	Character.transform.localRotation.x, 
			                    Character.transform.localRotation.y,
								Character.transform.localRotation.z,
								Character.transform.localRotation.w );

			Vector3 direction = Dest.transform.localPosition - Character.transform.localPosition;
			q2 = Quaternion.LookRotation( direction );
			// The final rotation copies Dest's facing rather than pointing at any object.
			q3 = Quaternion.LookRotation( Dest.transform.forward );
			q2.x = q1.x;
			q2.z = q1.z;

			vMoveDir = v2 - v1;
			vMoveDir.Normalize();
			
			MoveDistance = Vector3.Distance(v1, v2);
			
			// Example: Rotate1 1 s, Move 3 s and Rotate2 1 s give a total of 5 s, so the phases
			// end at 1, 4 and 5 s after fStartTime.
			Time_Second = Rotate1_Second + Move_Second + Rotate2_Second;
			
			Character.transform.localPosition = v1;
			
			bInit = true;
		}
		
		if(bInit)
		{
			m_Excute = true;
			
			float t = 0;
			// This whole-duration check runs before the phase switch and ends the behavior as soon
			// as the total has elapsed.
			if (Mathf.Abs(fStartTime - Time.time) >= Time_Second)
			{
				Character.transform.localPosition = v2;
				Character.transform.localRotation = q3;
				
				if(ArrivalAni != null)
				{
					if(EventTriggerHelper.AddAniClip(Character,ArrivalAni))
					{
						Character.GetComponent<Animation>().playAutomatically	= false;
						Character.GetComponent<Animation>().clip 				= ArrivalAni;
						Character.GetComponent<Animation>().CrossFade(ArrivalAni.name,FadeLength);
					}
				}
					
				ArrivalAni = null;
				
				return false;
			}
			
			switch (Step)
			{
				case 0:
					if ( Math.Abs(fStartTime - Time.time) >= Rotate1_Second)
					{
						// Inside case 0 this always sets Step to 1. The walk clip starts as the
						// move phase begins, and WalkAni is then cleared.
						Step = (Step == 0) ? 1 : 0;
						
						if(EventTriggerHelper.AddAniClip(Character,WalkAni))
						{
							WalkAni.wrapMode = WrapMode.Loop;
							Character.GetComponent<Animation>()[WalkAni.name].wrapMode = WrapMode.Loop;
							Character.GetComponent<Animation>().playAutomatically	= false;
							Character.GetComponent<Animation>().clip 				= WalkAni;
							Character.GetComponent<Animation>().CrossFade(WalkAni.name,FadeLength);
						}
						
						WalkAni = null;
					}
					else
					{
						// Fraction of the first turn done, from 0 at the start to 1 at
						// Rotate1_Second.
						t = (Time.time - fStartTime)/(Rotate1_Second);
						Character.transform.localRotation = Quaternion.Lerp(q1, q2, t);
					}
					break;
				case 1:
					if ( Math.Abs(fStartTime - Time.time) >= Rotate1_Second + Move_Second)
					{
						// ArrivalAni is not cleared here, so the final block above crossfades to
						// it again when the whole sequence ends.
						Step = 2;
						
						if(ArrivalAni != null)
						{
							if(EventTriggerHelper.AddAniClip(Character,ArrivalAni))
							{
								Character.GetComponent<Animation>().playAutomatically	= false;
								Character.GetComponent<Animation>().clip 				= ArrivalAni;
								Character.GetComponent<Animation>().CrossFade(ArrivalAni.name,FadeLength);
							}
						}
					}
					else
					{
						//충돌 체크가 되지 않도록 Move함수 추가
						CharacterController controller = Character.GetComponent<CharacterController>();
						// The controller is looked up each frame. If it is missing and a
						// CapsuleCollider exists, the capsule is replaced by a controller of the
						// same size; with neither, this phase does not move the character.
						if(controller == null)
						{
							CapsuleCollider coll = Character.GetComponent<CapsuleCollider>();
							if (null != coll)
							{
								controller = Character.AddComponent<CharacterController>();
								controller.radius = coll.radius;
								controller.center = coll.center;
								controller.height = coll.height;
								UnityEngine.Object.DestroyObject(coll);	
							}							
						}
						
						//중력처리 추가
						vMoveDir.y = -20f;
						
						if(controller != null)
						{
							// Speed is MoveDistance / Move_Second. Example: 6 units over 3 s moves
							// 2 units per second along the horizontal direction parts, plus the
							// fixed downward y scaled the same way.
							Vector3 v = vMoveDir * (MoveDistance/Move_Second) * Time.deltaTime; //충돌체크 되지 않도록 Move함수 추가
							controller.Move(v);
						}
					}
					break;
				case 2:
					if ( Math.Abs(fStartTime - Time.time) >= Rotate1_Second + Move_Second + Rotate2_Second)
					{
						Step = 3;
					}
					else
					{
						// Time is measured from the start of the final turn. Example: fStartTime
						// 10, Rotate1 1, Move 3, Rotate2 1 at time 14.5 gives t 0.5.
						t = (Time.time - (fStartTime + Rotate1_Second + Move_Second))/(Rotate2_Second);
						Character.transform.localRotation = Quaternion.Lerp(q2, q3, t);
					}
					break;
			}
		}
		
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		// Because Time_Second is set only in the start block, this returns just the arrival clip
		// length before the delayed start has run.
		float time = Time_Second;
		if( ArrivalAni != null )
			time += ArrivalAni.length;

		return time;
	}

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		string strCharName = string.Empty;
		if(Character != null)
			strCharName = Character.name;
		
		string strDestName = string.Empty;
		if(Dest != null)
			strDestName = Dest.name;
		
		string strWalkAniName = string.Empty;
		if(WalkAni != null)
			strWalkAniName = WalkAni.name;
		
		string strArrivalAniName = string.Empty;
		if(ArrivalAni != null)
			strArrivalAniName = ArrivalAni.name;
		
		return  WaitTime_Second + "초 후 " + strCharName + "캐릭터가 " + strDestName + "으로 " + strWalkAniName + "에니매이션을 재생하면서 " 
					+ string.Format(@"{0:0.0}", Time_Second.ToString()) + "초 동안 도착하면 " + strArrivalAniName + "에니매이션을 재생하며 멈춘다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}
}
