/*
 * Walks a character to Dest's local position over Time_Second, after a delay. Once the wait ends,
 * the start block records start, end, direction and distance, and starts a looped walk clip. It
 * also makes sure the character has a CharacterController; later frames move it through that
 * controller at a constant speed, with a downward y component. After Time_Second the character is
 * snapped to Dest, an arrival clip is crossfaded in, and Excute returns false.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_CharMove_TimeAfterActive : EventTriggerItem_Behavior
										  , EventTriggerItem_TimeAfterActive {

	public GameObject			Character;
	public GameObject			Dest;
	public AnimationClip		WalkAni;
	public AnimationClip		ArrivalAni;
	public float				Time_Second;

	protected float				fStartTime 	= 0;
	protected Vector3			v1;
	protected Vector3			v2;
	/// <summary>
	/// Normalized travel direction; its y is overwritten every frame with a fixed downward value.
	/// </summary>
	protected Vector3			vMoveDir;
	/// <summary>
	/// Straight-line distance from start to Dest, used with Time_Second to get the speed.
	/// </summary>
	protected float				MoveDistance;
	public float				WaitTime_Second		= 0;
	public float				FadeLength 			= 0.3f;

	protected  bool			bInit 		= false;
	private float			m_fWaitStartTime;

	/// <summary>
	/// The controller that moves the character; it may be null if the character has neither a
	/// CapsuleCollider nor a CharacterController.
	/// </summary>
	protected CharacterController 	m_CharacterController = null;
	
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
			// Logs this object's name when Character or Dest is unassigned.
			if(Character == null || Dest == null)
				TsLog.Log(gameObject.name);
			
			fStartTime = Time.time;
			v1 = new Vector3(Character.transform.localPosition.x, Character.transform.localPosition.y, Character.transform.localPosition.z);
			v2 = new Vector3(Dest.transform.localPosition.x, Dest.transform.localPosition.y, Dest.transform.localPosition.z);

			vMoveDir = v2 - v1;
			vMoveDir.Normalize();

			MoveDistance = Vector3.Distance(v1, v2);
			
			Character.transform.localPosition = v1;

			if(WalkAni != null)
			{
				if(EventTriggerHelper.AddAniClip(Character,WalkAni))
				{
					WalkAni.wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>()[WalkAni.name].wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>().playAutomatically	= false;
					Character.GetComponent<Animation>().clip 				= WalkAni;
					Character.GetComponent<Animation>().CrossFade(WalkAni.name,FadeLength);
				}
				
				// Cleared after the attempt, so the walk clip is started only once and is no
				// longer reported.
				WalkAni = null;
			}

			//Collider 및 CharacterController 처리
			CapsuleCollider coll = Character.GetComponent<CapsuleCollider>();
			if (null != coll)
			{
				// Replaces the capsule with a CharacterController of the same radius, center and
				// height, then destroys the capsule. A character that already has a controller and
				// no capsule keeps its own.
				m_CharacterController = Character.AddComponent<CharacterController>();
				m_CharacterController.radius = coll.radius;
				m_CharacterController.center = coll.center;
				m_CharacterController.height = coll.height;
				UnityEngine.Object.DestroyObject(coll);	
			}
			else
			{
				m_CharacterController = Character.GetComponent<CharacterController>();		
			}
			
			bInit = true;
		}
		
		if(bInit)
		{
			m_Excute = true;
			
			// Once Time_Second has elapsed, the position is set exactly to Dest, so any distance
			// the controller missed is made up here.
			if (Math.Abs(fStartTime - Time.time) >= Time_Second)
			{
				Character.transform.localPosition = v2;
				
				if(ArrivalAni != null)
				{
					if(EventTriggerHelper.AddAniClip(Character,ArrivalAni))
					{
						// The arrival clip keeps its own wrap mode; only the walk clip is forced
						// to loop.
						Character.GetComponent<Animation>().playAutomatically	= false;
						Character.GetComponent<Animation>().clip 				= ArrivalAni;
						Character.GetComponent<Animation>().CrossFade(ArrivalAni.name,FadeLength);
					}
				}
				
				ArrivalAni = null;
				
				return false;
			}
			
			//중력처리 추가
			vMoveDir.y = -20f;
			
			//CharacterController에 Move함수를 걸어 이동처리 한다.
			if(m_CharacterController)
			{
				if ( m_CharacterController.gameObject.activeSelf &&  m_CharacterController.enabled )
				{
					// Speed is MoveDistance / Time_Second. Example: 6 units over 3 s at deltaTime
					// 0.02 moves 0.04 along the horizontal direction parts and -20 × 2 × 0.02 =
					// -0.8 on y each frame. With an inactive or disabled controller, the character
					// stays put until the final snap.
					m_CharacterController.Move(vMoveDir * (MoveDistance/Time_Second) * Time.deltaTime); //충돌체크 되지 않도록 Move함수 추가
				}
			}
		}
		
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		// Travel time plus the arrival clip's length while it has not yet been played; the initial
		// wait is not included.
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
