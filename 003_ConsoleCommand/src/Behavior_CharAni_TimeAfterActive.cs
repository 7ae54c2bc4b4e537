/*
 * Delays a character animation and then hands over to a follow-up clip. Init stores the start
 * time. Each Excute call waits until WaitTime_Second has passed, then crossfades Ani in once,
 * starting at AniStartTime. When Ani is near its end, it crossfades to LaterAni on loop; if
 * LaterAni is unset, it uses the Animation component's current default clip. Excute returns false
 * once the hand-over fade has finished, and true before that.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_CharAni_TimeAfterActive : EventTriggerItem_Behavior
											  , EventTriggerItem_TimeAfterActive {

	public GameObject			Character;
	public AnimationClip		Ani;
	public float				AniStartTime 		= 0.0f;

	public AnimationClip		LaterAni;
	public float				WaitTime_Second 	= 0;

	public float				FadeLength 			= 0.3f;

	protected  bool			bInit 		= false;
	private float			m_fWaitStartTime;
	private float			CurAniEndTime;

	public float m_fWaitTime_Second {
		get{ return WaitTime_Second;  }
		set{ WaitTime_Second = value;}
	}

	public override void Init()
	{
		// Only records the start of the wait; all playback is deferred to Excute.
		m_fWaitStartTime = Time.time;
	}

	public override bool Excute()
	{
		// Elapsed time since Init, compared with the delay; bInit makes this start block run only
		// once.
		if(Math.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && !bInit )
		{
			// Captures the clip the Animation component was playing, so the character returns to
			// it after Ani.
			if(LaterAni == null && Character.GetComponent<Animation>() != null )
			{
				LaterAni = Character.GetComponent<Animation>().clip;
			}	
			
			if(EventTriggerHelper.AddAniClip(Character,Ani))
			{
				// The clip asset's own wrap mode is reset, while the state in the component plays
				// once, so Ani stops on its last frame instead of looping.
				Ani.wrapMode = WrapMode.Default;
				Character.GetComponent<Animation>()[Ani.name].wrapMode = WrapMode.Once;
				Character.GetComponent<Animation>().playAutomatically	= false;
				Character.GetComponent<Animation>().clip 				= Ani;
				Character.GetComponent<Animation>().CrossFade(Ani.name,FadeLength);
				AnimationState anistate = Character.GetComponent<Animation>()[Ani.name];
				if ( anistate != null )
				{
					// Seeks into the clip so playback begins AniStartTime seconds in rather than
					// at the start.
					anistate.time = AniStartTime;
				}
				
				// Moment to begin fading to LaterAni, so the fade ends as Ani ends. Example: now
				// 10, length 2, FadeLength 0.3, AniStartTime 0.5 gives 11.2.
				CurAniEndTime = Time.time + Ani.length - FadeLength - AniStartTime;
				if( CurAniEndTime <= 0)
				{
					// Fallback when the subtraction is not positive: use the full clip length from
					// now.
					CurAniEndTime = Time.time + Ani.length;
				}
			}

			// Cleared whether or not AddAniClip succeeded, so ExcuteTiemSecond and GetComment no
			// longer count or name it.
			Ani = null;
			
			bInit = true;
		}
		
		bool check = true;
		if(bInit)
		{
			// Sets the inherited m_Excute flag once the delayed part has started.
			m_Excute = true;
			
			if( CurAniEndTime > 0 &&
				Time.time >= CurAniEndTime && LaterAni != null)
			{	
				// LaterAni plays looped and is then cleared, so this hand-over happens only once.
				if(EventTriggerHelper.AddAniClip(Character,LaterAni))
				{
					LaterAni.wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>()[LaterAni.name].wrapMode = WrapMode.Loop;
					Character.GetComponent<Animation>().playAutomatically	= false;
					Character.GetComponent<Animation>().clip 				= LaterAni;
					Character.GetComponent<Animation>().CrossFade(LaterAni.name,FadeLength);
				}
				
				LaterAni = null;
			}
			

			// If AddAniClip failed, CurAniEndTime keeps its initial 0 and the behavior finishes on
			// this same call; otherwise it finishes one FadeLength after the hand-over began.
			if( CurAniEndTime <= 0 || Time.time >=  CurAniEndTime + FadeLength )
				check = false;
			else
				return check;
		}
		
		return check;
	}

	public override float ExcuteTiemSecond()
	{
		// Remaining duration: the rest of Ani after its start offset plus one pass of LaterAni,
		// counting only clips not yet cleared.
		float time = 0.0f;
		if( Ani != null )
			time += Ani.length - AniStartTime;
		
		if( LaterAni != null )
			time += LaterAni.length;
	
		return time;
	}

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		// Builds a readable description from the delay, the character name and both clip names;
		// unassigned or already played items appear as empty text.
		string strCharName = string.Empty;
		if(Character != null)
			strCharName = Character.name;
		
		string strAniName = string.Empty;
		if(Ani != null)
			strAniName = Ani.name;
		
		string strLaterAniName = string.Empty;
		if(LaterAni != null)
			strLaterAniName = LaterAni.name;
		
		return WaitTime_Second + "초 후 " + strCharName + "가 " + strAniName + "을(를) 재생하고 마지막에 " + strLaterAniName + "을(를) 재생한다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}
}
