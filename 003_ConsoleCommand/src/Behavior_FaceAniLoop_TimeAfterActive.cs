/*
 * After a delay, starts a looped face animation on the character's Animation component in layer 1,
 * then finishes. Init records the start time. Excute returns true while waiting, then does all its
 * work on one call and returns false on that same call.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_FaceAniLoop_TimeAfterActive : EventTriggerItem_Behavior
												  , EventTriggerItem_TimeAfterActive {

	public GameObject			Character;
	[HideInInspector]
	public string				Character_Key;
	public AnimationClip		FaceAni;
	[HideInInspector]
	public string				FaceAni_Key;
	public float				WaitTime_Second 	= 0;
	public float				FadeLength 			= 0.3f;

	private float				m_fWaitStartTime;
	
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
		if(Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second )
		{
			// Everything happens on this one call: the flag is set, the clip is started, and false
			// is returned.
			m_Excute = true;
			
			if(EventTriggerHelper.AddAniClip(Character,FaceAni))
			{
				FaceAni.wrapMode = WrapMode.Loop;
				Character.GetComponent<Animation>()[FaceAni.name].wrapMode = WrapMode.Loop;
				// Layer 1 puts the face clip above layer-0 animations, so it can play on top of
				// body clips instead of replacing them.
				Character.GetComponent<Animation>()[FaceAni.name].layer = 1;
				Character.GetComponent<Animation>().CrossFade(FaceAni.name,FadeLength);
			}

			// Cleared after the attempt, so ExcuteTiemSecond then reports 0 and GetComment shows
			// an empty clip name.
			FaceAni = null;

			return false;
		}
		
		return true;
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
		
		string strFaceAniName = string.Empty;
		if(FaceAni != null)
			strFaceAniName = FaceAni.name;
		
		return WaitTime_Second + "초 후 " + strCharName + "캐릭터의 얼굴이 " + strFaceAniName + "에니메이션을 루프로 재생한다.";
	}
	
	public override float ExcuteTiemSecond()
	{
		// Reports one pass of the face clip while it is still assigned, although it keeps looping
		// after Excute finishes.
		if( FaceAni != null )
			return FaceAni.length;
		else
			return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}
}
