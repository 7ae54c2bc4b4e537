/*
 * Plays and sequences one character's animations on its parent 3D character. PushNextAniType
 * either plays a type at once or queues it, and SetNextAnimation then appends the follow-up chain
 * that GetNextAniType defines. ProcessAnimation runs each pass: it pops the queue when the current
 * clip has stopped or is inside its cross-fade window, and falls back to a safe idle or walk when
 * the queue is empty. m_bProcessStatus is the shared gate: a successful SetCurrentAniType clears
 * it, while queueing, Init and CheckProcessStatus set it. Init must be given the parent before
 * animations play, because several methods use the parent without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NrCharAnimation
{
    /// <summary>
    /// Default cross-fade length in seconds, used when no blending helper is on the skeleton or the
    /// next type name is not a known enum value.
    /// </summary>
    public const float G_FCROSS_LENGTH = 0.2f;
	/// <summary>
	/// Cross-fade used whenever the next animation is an idle type; it is also subtracted from a
	/// clip's length to get the idle replay interval.
	/// </summary>
	public const float G_FCROSS_LENGTH_IDLE = 0.3f;
    /// <summary>
    /// Owning character, set in Init; methods read it through the implicit conversion to
    /// Nr3DCharBase.
    /// </summary>
    private TsWeakReference<Nr3DCharBase>			m_pkParent3DChar;
	// 현재 애니메이션 타입
    private NrCharDefine.eCharAnimationType		m_eCurrentAniType;
	/// <summary>
	/// True when the last clip played had WrapMode.Loop; a facial animation sets it false. It lets
	/// PushNextAniType ignore a repeat of a looping type and gates CheckProcessStatus.
	/// </summary>
	private bool								m_bLoop;

	/// <summary>
	/// Pending animations in play order; index 0 is the next to play and PopNextAniType removes
	/// from there.
	/// </summary>
	public List<NrCharAniInfo>					m_eNextAniTypeList;

	
	/// <summary>
	/// True means ProcessAnimation may move to the next animation on its next pass.
	/// </summary>
	private bool								m_bProcessStatus;
	/// <summary>
	/// Set only when FacialAnimation_Manager was asked to play, so StopFacialAnimation stops only
	/// what this object started.
	/// </summary>
	private bool m_isFacialAnimationStart;

    /// <summary>
    /// State of the clip last played, read by IsProcessByCrossFading; it stays null until a clip is
    /// found for the current type.
    /// </summary>
    private UnityEngine.AnimationState m_CurrentAniState;
    /// <summary>
    /// Idle variant that GetSuitableAnimation substitutes whenever plain Idle is requested.
    /// </summary>
    private NrCharDefine.eCharAnimationType _eIdleAnimation = NrCharDefine.eCharAnimationType.Idle;
    /// <summary>
    /// Seconds between idle replays in IdleAnimationAction; recomputed from each played clip.
    /// </summary>
    private float m_fIdleAnimationLength = 2.5f;
    /// <summary>
    /// Time of the last idle replay check, compared against m_fIdleAnimationLength.
    /// </summary>
    private float m_idletime = Time.time;

    public NrCharAnimation()
    {
        // The list must exist before Init, because Init clears it.
        m_eNextAniTypeList = new List<NrCharAniInfo>();
        // No parent yet, so the defaults are set without a character.
        Init(null);
    }

    public NrCharDefine.eCharAnimationType IdleAnimation
    {
        get { return _eIdleAnimation; }
        set { _eIdleAnimation = value; }
    }

    public void Init(Nr3DCharBase k3DChar)
    {
        m_pkParent3DChar = k3DChar;// GameObject 가 완벽하게 만들어 진후에 차후에 만들어줌..
        // Starting type; PushNextAniType compares requests against it.
        m_eCurrentAniType = NrCharDefine.eCharAnimationType.Vehicle_Ride;
        m_bLoop = false;
        m_eNextAniTypeList.Clear();
        m_bProcessStatus = true;

        m_isFacialAnimationStart = false;
        m_CurrentAniState = null;
        m_idletime = Time.time;
    }


    /// <summary>
    /// AniType으로 지정된 Name으로 애니메이션을 Play한다.
    /// </summary>
    public void SetCurrentAniType(NrCharDefine.eCharAnimationType sourceanitype , bool bBlend)
    {
        // The parent looks the clip up by the enum's name and applies blending and the loop
        // request. A type whose clip is missing returns early without recording anything, so
        // m_bProcessStatus keeps its value. TalkA skips the clip check and goes to the facial
        // manager instead.
        Nr3DCharBase k3DChar = m_pkParent3DChar;

        // 애니메이션 설정
        AnimationClip kAniClip = k3DChar.SetAnimation((sourceanitype).ToString(), bBlend,IsLoopAnimation(sourceanitype) );

        // Idle_Seat Animation 이 없으면 Idle로 설정하자.
        if( kAniClip == null && sourceanitype == NrCharDefine.eCharAnimationType.Idle_Seat )
        {
            // Only Idle_Seat gets this second lookup; other missing types fall to the failure
            // branch below.
            sourceanitype = NrCharDefine.eCharAnimationType.Idle;
            kAniClip = k3DChar.SetAnimation((sourceanitype).ToString(), bBlend,IsLoopAnimation(sourceanitype) );
        }

        if (IsFacialAnimation(sourceanitype) == false)
        {
	        if( kAniClip != null )
			{
				// Example: a 2.5 s clip gives 2.5 − 0.3 = 2.2 s before IdleAnimationAction may
				// replay.
				m_fIdleAnimationLength = kAniClip.length - G_FCROSS_LENGTH_IDLE;
				m_bLoop = (kAniClip.wrapMode == WrapMode.Loop);
			}
			else
			{
                // Only actor characters log the failure; any other character returns silently.
                var playerChar = k3DChar as Nr3DCharActor;
                if (playerChar != null)
                {
                    string szLog = "[" + sourceanitype.ToString() + "] Character Animation Setting failed. Contact me(QRT).";
                    TsLog.Assert(true, szLog);
                }
				// Returning here leaves the previous current type and process flag unchanged.
				return;
			}
        }
        else
        {
            // For characters that are not Nr3DCharNonePart, TalkA is recorded as current without
            // being handed to the facial manager.
            if ((k3DChar as Nr3DCharNonePart) != null)
            {
                NrTSingleton<FacialAnimation_Manager>.Instance.Play_FacialAnimation(sourceanitype, k3DChar as Nr3DCharNonePart);
                m_bLoop = false;
                m_isFacialAnimationStart = true;
            }
        }

        m_eCurrentAniType = sourceanitype;
		_SetCurrentAniState(sourceanitype);

        // From here ProcessAnimation waits until CheckProcessStatus or the cross-fade window
        // allows the next animation.
        m_bProcessStatus = false;
    }

    public NrCharDefine.eCharAnimationType GetCurrentAniType()
    {
        return m_eCurrentAniType;
    }

	public int GetNextAniCount()
	{
		return m_eNextAniTypeList.Count;
	}

	/// <summary>
	/// Caches the AnimationState under the parent's file name for the type. When no such clip
	/// exists, the previously cached state is kept.
	/// </summary>
	private void _SetCurrentAniState(NrCharDefine.eCharAnimationType _anitype)
	{
		Nr3DCharBase k3DChar = m_pkParent3DChar;
		string szFilename = null;
		
		if(k3DChar == null)
		{
			return;
		}
		GameObject skeleton = k3DChar.GetBaseObject();
		if(skeleton == null)
		{
			return;
		}
		szFilename = k3DChar.MakeAnimationFileName(_anitype.ToString());
		if(IsValidAniState(_anitype))
		{
			m_CurrentAniState = skeleton.GetComponent<Animation>()[szFilename];	
		}
	}

	/// <summary>
	/// True only when the skeleton's Animation component has a clip under the name
	/// MakeAnimationFileName builds for the type.
	/// </summary>
	public bool IsValidAniState(NrCharDefine.eCharAnimationType _anitype)
	{
		Nr3DCharBase k3DChar = m_pkParent3DChar;
		
		if(k3DChar == null)
		{
			return false;
		}
		GameObject skeleton = k3DChar.GetBaseObject();
		if(skeleton == null)
		{
			return false;
		}
		string szFilename = k3DChar.MakeAnimationFileName(_anitype.ToString());
		AnimationClip fclip= null;
		fclip = skeleton.GetComponent<Animation>().GetClip( szFilename );
		if(fclip != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clip length in seconds, or 0 when there is no parent, no skeleton or no clip.
	/// </summary>
	public float PlayTimeAniState(NrCharDefine.eCharAnimationType _anitype)
	{
		Nr3DCharBase k3DChar = m_pkParent3DChar;
		string szFilename = null;
		
		if(k3DChar == null)
		{
			return 0.0f;
		}
		GameObject skeleton = k3DChar.GetBaseObject();
		if(skeleton == null)
		{
			return 0.0f;
		}
		szFilename = k3DChar.MakeAnimationFileName(_anitype.ToString());
		if(IsValidAniState(_anitype))
		{
			return skeleton.GetComponent<Animation>()[szFilename].length;	
		}
		return 0.0f;
	}

    /// <summary>
    /// Plays now or queues, then appends the type's follow-up chain. Example: an immediate
    /// Attack_Bow_Ready plays it and queues Attack_Bow_Attack, then Attack_Bow_Idle.
    /// </summary>
    public void PushNextAniType(NrCharDefine.eCharAnimationType anitype, bool bForceAction, bool bForceReserved, bool bBlend)   // bForceAction:강제 수행, bForceReserved:강제 예약(큐에 넣기)
    {
        // NO MOTION은 루프동작 중이면, 처리하지 않는다.
        if (bForceAction == false && m_eCurrentAniType == anitype && m_bLoop == true)
        {
            return;
        }

        // Substitution happens before queueing, so the queue holds the resolved type.
        anitype = GetSuitableAnimation(anitype);

        // With bForceAction false, a non-empty queue makes the request wait behind earlier entries
        // instead of interrupting them.
        if (bForceReserved == true || (bForceAction == false && GetNextAniCount() > 0))
        {
            m_eNextAniTypeList.Add(new NrCharAniInfo(anitype, bBlend));
            // 애니매이션 정보 추가시, 캐릭터(랜드 컬렉션 오브젝트 중심) 처리
			SetNextAnimation(anitype);

            // 예약을 할 경우, Idle로 상태변화는 수행되지 않는다.
            m_bProcessStatus = true;
        }
        else
        {
            // The immediate path discards anything still pending.
            m_eNextAniTypeList.Clear();

            SetCurrentAniType(anitype, bBlend);

            // 애니매이션 정보 추가시, 캐릭터(랜드 컬렉션 오브젝트 중심) 처리
			SetNextAnimation(anitype);
        }
    }

	/// <summary>
	/// Returns the type unchanged when there is no parent or parent character. Idle becomes the
	/// configured idle, except that IsCharStateAtb(64L), or a PC in Fight_Idle while that dialog is
	/// shown, gives plain Idle. TalkA for a PC whose configured idle is Idle_Seat becomes
	/// Idle_Seat. For Nr3DCharNonePart, a type missing from the actor object's clips becomes
	/// Water_Walk for a Water_Run request and Idle otherwise.
	/// </summary>
	public NrCharDefine.eCharAnimationType GetSuitableAnimation(NrCharDefine.eCharAnimationType anitype)
	{
		NrCharDefine.eCharAnimationType NewAnitype;
		Nr3DCharBase Actor = m_pkParent3DChar;

		NewAnitype = anitype;
		if(Actor == null)
		{
			return NewAnitype;
		}

		if (Actor.GetParentChar() == null)
		{
			return NewAnitype;
		}

		if(anitype == NrCharDefine.eCharAnimationType.Idle)
		{
			NewAnitype = _eIdleAnimation;
			if(Actor.GetParentChar().IsCharStateAtb(64L))
			{
				NewAnitype = NrCharDefine.eCharAnimationType.Idle;
			}

			if( Actor.GetParentChar() != null &&
				Actor.GetParentChar().Get_Kind_Type() == NrCharDefine.eCharKindType.PC &&
				_eIdleAnimation == NrCharDefine.eCharAnimationType.Fight_Idle &&
				NrTSingleton<UnityForms.FormsManager>.Instance.IsShow(G_ID.XMAS_WARN_DLG))
            {
                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
            }
        }
        else if (anitype == NrCharDefine.eCharAnimationType.TalkA)
        {
            if (Actor.GetParentChar() != null &&
               Actor.GetParentChar().Get_Kind_Type() == NrCharDefine.eCharKindType.PC &&
               _eIdleAnimation == NrCharDefine.eCharAnimationType.Idle_Seat)
            {
                NewAnitype = _eIdleAnimation;
            }
        }

        if(Actor is Nr3DCharNonePart)
        {
            // Only types ordered before None in the enum are checked, so None passes through and
            // can still end a chain.
            if ((int)NewAnitype < (int)NrCharDefine.eCharAnimationType.None)
            {
                Nr3DCharNonePart kNonePart = Actor as Nr3DCharNonePart;
                if (kNonePart != null)
                {
                    if (null != kNonePart.GetActorObject())
                    {
                        // This lookup uses the plain enum name, not MakeAnimationFileName.
                        AnimationClip kClip = kNonePart.GetActorObject().GetComponent<Animation>().GetClip(NewAnitype.ToString());
                        if( null == kClip )
                        {
                            // This tests the original request, so a configured idle that is
                            // missing still falls to Idle.
                            if(anitype == NrCharDefine.eCharAnimationType.Water_Run)
                            {
                                NewAnitype = NrCharDefine.eCharAnimationType.Water_Walk;
                            }
                            else
                            {
                                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
                            }
                        }
                    }
                }
            }
        }

        return NewAnitype;
    }

    /// <summary>
    /// Appends follow-ups recursively with blending on until GetNextAniType returns None. Example:
    /// TalkC appends TalkD, then TalkE, then stops. Every chain in GetNextAniType must end at None
    /// for the recursion to stop.
    /// </summary>
    public void SetNextAnimation(NrCharDefine.eCharAnimationType anitype)
    {
        NrCharDefine.eCharAnimationType eNextAniType = GetNextAniType(anitype);
        if (eNextAniType != NrCharDefine.eCharAnimationType.None)
        {
            m_eNextAniTypeList.Add(new NrCharAniInfo(eNextAniType, true));
            SetNextAnimation(eNextAniType);
        }
    }

	/// <summary>
	/// Returns null for an empty queue. A null entry at the front is also returned as null and is
	/// not removed.
	/// </summary>
	public NrCharAniInfo PopNextAniType()
	{
		if (m_eNextAniTypeList.Count == 0)
		{
			return null;	
		}

		NrCharAniInfo info = m_eNextAniTypeList[0];

        if (info == null)
            return null;

        m_eNextAniTypeList.Remove(info);

		return info;
	}

    /// <summary>
    /// Does nothing unless this object started a facial animation.
    /// </summary>
    public void StopFacialAnimation( GameObject _gameObject )
    {
        if (m_isFacialAnimationStart == true)
        {
            NrTSingleton<FacialAnimation_Manager>.Instance.Stop_FacialAnimation(_gameObject);
            m_isFacialAnimationStart = false;
        }
    }

    public void StopAnimation()
    {
 
    }

    /// <summary>
    /// Asks the parent whether its animation is playing.
    /// </summary>
    public bool IsPlaying()
    {
        Nr3DCharBase Actor = (Nr3DCharBase)m_pkParent3DChar;

        return Actor.IsAniPlay();
    }

    /// <summary>
    /// True when the current non-looping clip's remaining time is shorter than the cross-fade to
    /// the next type. The next type is the queue front, or Idle when the queue is empty.
    /// </summary>
    bool IsProcessByCrossFading()
    {
        Nr3DCharBase Actor = m_pkParent3DChar;
        float crosslength = 0.0f;
        NrCharDefine.eCharAnimationType nextanitype = NrCharDefine.eCharAnimationType.Idle;

        if (Actor == null)
        {
            return false;
        }

        if (null == m_CurrentAniState)
        {
            return false;
        }

        if (m_CurrentAniState.wrapMode == WrapMode.Loop)
        {
            return false;
        }

        if (GetNextAniCount() == 0)
        {
            nextanitype = NrCharDefine.eCharAnimationType.Idle;
        }
        else
        {
            nextanitype = m_eNextAniTypeList[0].eAnimationType;
        }

        // An idle-type next animation always gives 0.3 s here.
        crosslength = NrCharAnimation.GetNextAnimationCrossLength(m_eCurrentAniType, nextanitype, Actor.GetBaseObject());

        if ( null != m_CurrentAniState)
        {
            // The modulo keeps the position inside one cycle. Example: length 1.0, time 0.85,
            // remaining 0.15 < 0.2, so the switch starts early.
            float playTime = m_CurrentAniState.time % m_CurrentAniState.length;
            float remainTime = m_CurrentAniState.length - playTime;
            if (remainTime < crosslength)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Acts only when the current type is non-looping and the parent still reports that type's
	/// name. A stopped clip opens the gate; a facial type whose clip no longer plays switches to
	/// Idle, which clears the gate again.
	/// </summary>
	public bool CheckProcessStatus()
	{
		Nr3DCharBase Actor = (Nr3DCharBase)m_pkParent3DChar;

		if (m_bLoop == false && Actor.GetCurrentAniType() == m_eCurrentAniType.ToString())
		{
			if (IsPlaying() == false)
			{
				m_bProcessStatus = true;
			}
			else
			{
				if (IsFacialAnimation(m_eCurrentAniType) == true && IsTalkAnimationPlaying() == false)
				{
					SetCurrentAniType(NrCharDefine.eCharAnimationType.Idle, true);
				}
			}
		}
		return m_bProcessStatus;
	}

    /// <summary>
    /// Checks the skeleton's Animation component by the plain enum name of the current type.
    /// </summary>
    public bool IsTalkAnimationPlaying()
    {
        Nr3DCharBase Actor = (Nr3DCharBase)m_pkParent3DChar;
        if (Actor == null)
        {
            return false;
        }

        GameObject skeleton = Actor.GetBaseObject();
        if (skeleton == null)
        {
            return false;
        }

        if (skeleton.GetComponent<Animation>().IsPlaying(m_eCurrentAniType.ToString()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	///<summary>
	///	
	///		AniType에 맞게 해당 Play를 수행한다.
	///
	/// </summary>
	public void ProcessAnimation(bool bDie, bool bIsMakeSpecialChar)
	{
        // Idle replay runs first, except for a dying character.
        if (bDie == false)
        {
            IdleAnimationAction();
        }

        // Short-circuit order: the cross-fade check and CheckProcessStatus run only while the gate
        // is closed, and any of the three being true lets the queue advance.
        if (m_bProcessStatus == false && IsProcessByCrossFading() == false && CheckProcessStatus() == false)
        {
            return;
        }

		NrCharAniInfo info = PopNextAniType();
		if ( info != null )
		{
			SetCurrentAniType(info.eAnimationType, info.bBlend);

		}
		else
		{
            // With an empty queue a dying character keeps its last clip; any other character falls
            // back to a safe type.
            if (bDie == false)
            {
                // On the character select scene the fallback comes from GetSafeAniType(Walk),
                // which maps to Vehicle_Ride before the suitability check.
                if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.SELECT_CHAR)
                {
                    SetCurrentAniType(GetSafeAniType(NrCharDefine.eCharAnimationType.Walk), true);
                }
                else
                {
                    bool bBlend = true;
                    // A special character switches to its fallback without blending.
                    if (bIsMakeSpecialChar == true)
                        bBlend = false;
					
					SetCurrentAniType(GetSafeAniType(NrCharDefine.eCharAnimationType.Idle), bBlend);
                }
            }
        }
    }

    /// <summary>
    /// Maps a type to the fallback for its group: riding and movement types give Vehicle_Ride, Dash
    /// gives Walk, the listed idle, talk, attack and water types give Idle, and any other type
    /// gives None. The result then passes GetSuitableAnimation, so Idle becomes the configured
    /// idle.
    /// </summary>
    public NrCharDefine.eCharAnimationType GetSafeAniType(NrCharDefine.eCharAnimationType sourceanitype)
    {
        //동작이 없을 경우 IDLE 상태로 변경하고자 하는 경우..
        NrCharDefine.eCharAnimationType NewAnitype = NrCharDefine.eCharAnimationType.None;

        switch (sourceanitype)
        {
            case NrCharDefine.eCharAnimationType.Vehicle_Ride:
            case NrCharDefine.eCharAnimationType.FootR:
            case NrCharDefine.eCharAnimationType.FootL:
            case NrCharDefine.eCharAnimationType.Run:
            case NrCharDefine.eCharAnimationType.Walk:
            case NrCharDefine.eCharAnimationType.Vehicle_Walk:
            case NrCharDefine.eCharAnimationType.Idle_BT_Wgt_Tp:
            case NrCharDefine.eCharAnimationType.Idle_SpearS_Tp:
                NewAnitype = NrCharDefine.eCharAnimationType.Vehicle_Ride;
                break;
            case NrCharDefine.eCharAnimationType.Dash:
                NewAnitype = NrCharDefine.eCharAnimationType.Walk;
                break;
            case NrCharDefine.eCharAnimationType.Idle:
            case NrCharDefine.eCharAnimationType.Water_Run:
            case NrCharDefine.eCharAnimationType.Water_Walk:
            case NrCharDefine.eCharAnimationType.Attack_K_A_1:
            case NrCharDefine.eCharAnimationType.Attack_K_A_2:
            case NrCharDefine.eCharAnimationType.Attack_K_A_3:
            case NrCharDefine.eCharAnimationType.Attack_K_A_4:
            case NrCharDefine.eCharAnimationType.Attack_K_A_5:
            case NrCharDefine.eCharAnimationType.Attack_K_B_1:
            case NrCharDefine.eCharAnimationType.Attack_K_B_2:
            case NrCharDefine.eCharAnimationType.Spot:
            case NrCharDefine.eCharAnimationType.Respawn:
            case NrCharDefine.eCharAnimationType.Attack_Bow_Idle:
            case NrCharDefine.eCharAnimationType.Attack_Bow_Ready:
            case NrCharDefine.eCharAnimationType.Attack_Bow_Attack:
            case NrCharDefine.eCharAnimationType.Die:
			case NrCharDefine.eCharAnimationType.Dual_Dash:
            case NrCharDefine.eCharAnimationType.DAsh_None:
            case NrCharDefine.eCharAnimationType.Fight_Idle:
            case NrCharDefine.eCharAnimationType.TalkA:
            case NrCharDefine.eCharAnimationType.TalkC:
            case NrCharDefine.eCharAnimationType.TalkD:
            case NrCharDefine.eCharAnimationType.TalkE:
            case NrCharDefine.eCharAnimationType.Idle_Fly_Normal:
            case NrCharDefine.eCharAnimationType.Idle_Hide:
            case NrCharDefine.eCharAnimationType.Idle_novehicle:
            case NrCharDefine.eCharAnimationType.Idle_NVC_BT_Wgt_Tp:
            case NrCharDefine.eCharAnimationType.Run_novehicle:
            case NrCharDefine.eCharAnimationType.Idle_Back:
            case NrCharDefine.eCharAnimationType.Idle_Back_HIDE:
                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
                break;
            case NrCharDefine.eCharAnimationType.Idle_Seat:
                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
                break;
        }

		NewAnitype = GetSuitableAnimation(NewAnitype);
        return NewAnitype;
    }

	/// <summary>
	/// ConvertToRideState : 탈 것이 있는 캐릭터 일 경우에 novehicleAni 전환이라 판단, sourceAniType의 list에서 novehicleAni 가 있다면 aniType_토큰제거 / novehicleAni 없다면 aniType_novehicleAni  
	/// </summary>
	/// <example> ConvertToRideState(eCharAnimationType.IdleAni)의 return 값 : novehicleAni 가 있다면 IdleAni / novehicleAni 없다면 IdleAni_novehicleAni  
	/// </example>
	/// <param  name = "sourceanitype" > 현재 Animation Type</param>
	/// <returns>eCharAnimationType</returns>
	public NrCharDefine.eCharAnimationType ConvertToRideState(NrCharDefine.eCharAnimationType sourceanitype)
	{
		// Only actor characters are converted; any other parent returns the type unchanged.
		// Parsing ignores case. Example: while not riding, Idle becomes Idle_novehicle because
		// that name is defined.
		Nr3DCharBase Actor = (Nr3DCharBase)m_pkParent3DChar;
		NrCharDefine.eCharAnimationType NewAnitype = sourceanitype;
		string keyStr = sourceanitype.ToString();
		string resultStr = (string)keyStr.Clone();
		
		Nr3DCharActor characterActor = Actor as Nr3DCharActor ;
		
		if (characterActor == null)
		{
			return NewAnitype;
		}
		
		if (characterActor.IsRideState() == false)
		{
			// A name that already carries the suffix is kept as it is while not riding.
			if (keyStr.Contains("novehicle") == false)
			{
				// Not riding: use the "_novehicle" variant only if that enum name exists,
				// otherwise keep the original type.
				resultStr = keyStr + "_novehicle";
				if(Enum.IsDefined(typeof (NrCharDefine.eCharAnimationType), resultStr) == true)
				{
					NewAnitype = (NrCharDefine.eCharAnimationType)Enum.Parse(typeof (NrCharDefine.eCharAnimationType), resultStr, true);
				}
			}
		}
		else if(keyStr.Contains("novehicle") == true)
		{
			// Riding: drop the suffix and use the base type if it exists.
			resultStr = resultStr.Replace("_novehicle", string.Empty);
			
			if(Enum.IsDefined (typeof (NrCharDefine.eCharAnimationType), resultStr) == true)
			{
				NewAnitype = (NrCharDefine.eCharAnimationType)Enum.Parse(typeof (NrCharDefine.eCharAnimationType), resultStr, true);
			}
		}
		return NewAnitype;
	}

	/// <summary>
	/// Follow-up table read by SetNextAnimation. The listed types and any unlisted type have no
	/// follow-up (None). Dash leads to Walk only on the character select scene. The bow chain runs
	/// Ready → Attack → Idle, and the talk chain runs TalkC → TalkD → TalkE. Idle follow-ups pass
	/// GetSuitableAnimation, so they become the configured idle.
	/// </summary>
	public NrCharDefine.eCharAnimationType GetNextAniType(NrCharDefine.eCharAnimationType sourceanitype)
	{
		NrCharDefine.eCharAnimationType NewAnitype = NrCharDefine.eCharAnimationType.None;

		switch (sourceanitype)
		{
			case NrCharDefine.eCharAnimationType.Vehicle_Ride:
			case NrCharDefine.eCharAnimationType.FootR:
			case NrCharDefine.eCharAnimationType.FootL:
			case NrCharDefine.eCharAnimationType.Walk:
			case NrCharDefine.eCharAnimationType.Run:
			case NrCharDefine.eCharAnimationType.Vehicle_Walk:
			case NrCharDefine.eCharAnimationType.Water_Run:
			case NrCharDefine.eCharAnimationType.Attack_Bow_Idle:
			case NrCharDefine.eCharAnimationType.TalkE:
			case NrCharDefine.eCharAnimationType.Die:
			case NrCharDefine.eCharAnimationType.Fight_Idle:
			case NrCharDefine.eCharAnimationType.Idle_Back:
			case NrCharDefine.eCharAnimationType.Attack_K_A_1:
			case NrCharDefine.eCharAnimationType.Attack_K_A_2:
			case NrCharDefine.eCharAnimationType.Transform_MonToPc:
			case NrCharDefine.eCharAnimationType.Attack_K_A_3:
			case NrCharDefine.eCharAnimationType.Attack_K_A_4:
			case NrCharDefine.eCharAnimationType.Attack_K_A_5:
			case NrCharDefine.eCharAnimationType.Idle:
			case NrCharDefine.eCharAnimationType.Respawn:
			case NrCharDefine.eCharAnimationType.Water_Walk:
			case NrCharDefine.eCharAnimationType.Attack_K_B_1:
			case NrCharDefine.eCharAnimationType.Idle_Fly_Normal:
			case NrCharDefine.eCharAnimationType.Idle_Hide:
			case NrCharDefine.eCharAnimationType.Idle_novehicle:
			case NrCharDefine.eCharAnimationType.Idle_NVC_BT_Wgt_Tp:
			case NrCharDefine.eCharAnimationType.Run_novehicle:
			case NrCharDefine.eCharAnimationType.Idle_Back_HIDE:
                NewAnitype = NrCharDefine.eCharAnimationType.None;
                break;
			case NrCharDefine.eCharAnimationType.Dash:
				if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.SELECT_CHAR)
				{
					NewAnitype = NrCharDefine.eCharAnimationType.Walk;
				}
				break;
            case NrCharDefine.eCharAnimationType.Attack_Bow_Ready:
                NewAnitype = NrCharDefine.eCharAnimationType.Attack_Bow_Attack;
                break;
			case NrCharDefine.eCharAnimationType.DAsh_None:
				NewAnitype = NrCharDefine.eCharAnimationType.Idle;
				break;
            case NrCharDefine.eCharAnimationType.Attack_Bow_Attack:
                NewAnitype = NrCharDefine.eCharAnimationType.Attack_Bow_Idle;
                break;
            case NrCharDefine.eCharAnimationType.Attack_K_B_2:
                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
                break;
            case NrCharDefine.eCharAnimationType.TalkC:
                NewAnitype = NrCharDefine.eCharAnimationType.TalkD;
                break;
            case NrCharDefine.eCharAnimationType.TalkD:
                NewAnitype = NrCharDefine.eCharAnimationType.TalkE;
                break;
            case NrCharDefine.eCharAnimationType.TalkA:
                NewAnitype = NrCharDefine.eCharAnimationType.Idle;
                break;
        }

		NewAnitype = GetSuitableAnimation(NewAnitype);
		return NewAnitype;
    }

    /// <summary>
    /// TalkA is the only type treated as facial.
    /// </summary>
    public static bool IsFacialAnimation(NrCharDefine.eCharAnimationType sourceanitype)
    {
        NrCharDefine.eCharAnimationType anitype = sourceanitype;
        if( anitype == NrCharDefine.eCharAnimationType.TalkA )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The answer is passed to SetAnimation as the loop request. DAsh_None and Respawn are answered
    /// false by the first check, before the switch.
    /// </summary>
    public bool IsLoopAnimation(NrCharDefine.eCharAnimationType sourceanitype)
    {
        if(sourceanitype == NrCharDefine.eCharAnimationType.DAsh_None
        ||sourceanitype == NrCharDefine.eCharAnimationType.Respawn)
        {
            return false;
        }

        switch (sourceanitype)
        {
            case NrCharDefine.eCharAnimationType.Vehicle_Ride:
            case NrCharDefine.eCharAnimationType.Walk:
            case NrCharDefine.eCharAnimationType.Run:
            case NrCharDefine.eCharAnimationType.Idle_Seat:
            case NrCharDefine.eCharAnimationType.Water_Run:
            case NrCharDefine.eCharAnimationType.Attack_Bow_Idle:
            case NrCharDefine.eCharAnimationType.TalkD:
            case NrCharDefine.eCharAnimationType.TalkA:
            case NrCharDefine.eCharAnimationType.Fight_Idle:
            case NrCharDefine.eCharAnimationType.Idle:
            case NrCharDefine.eCharAnimationType.Respawn:
            case NrCharDefine.eCharAnimationType.DAsh_None:
            case NrCharDefine.eCharAnimationType.Water_Walk:
            case NrCharDefine.eCharAnimationType.Idle_Fly_Normal:
            case NrCharDefine.eCharAnimationType.Idle_Hide:
            case NrCharDefine.eCharAnimationType.Idle_novehicle:
            case NrCharDefine.eCharAnimationType.Idle_NVC_BT_Wgt_Tp:
            case NrCharDefine.eCharAnimationType.Run_novehicle:
            case NrCharDefine.eCharAnimationType.Idle_Back_HIDE:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Idle-type set: these use the 0.3 s cross-fade and are the only types IdleAnimationAction
    /// replays.
    /// </summary>
    public static bool IsIdleAnimation(NrCharDefine.eCharAnimationType anitype)
    {
        switch (anitype)
        {
            case NrCharDefine.eCharAnimationType.Vehicle_Ride:
            case NrCharDefine.eCharAnimationType.FootR:
            case NrCharDefine.eCharAnimationType.FootL:
            case NrCharDefine.eCharAnimationType.Idle_Seat:
            case NrCharDefine.eCharAnimationType.Fight_Idle:
            case NrCharDefine.eCharAnimationType.Idle_Back:
            case NrCharDefine.eCharAnimationType.Idle:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for Run, Water_Run and Water_Walk; Walk is not among them.
    /// </summary>
    public bool IsMovingAnimation()
    {
        switch (m_eCurrentAniType)
        {
            case NrCharDefine.eCharAnimationType.Run:
            case NrCharDefine.eCharAnimationType.Water_Run:
            case NrCharDefine.eCharAnimationType.Water_Walk:
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// Example: with a 2.2 s interval and a last check at 10.0, a call at 11.0 returns, while a
    /// call at 12.3 resets the timer and replays. The timer resets even when the current type is
    /// not idle.
    /// </summary>
    public void IdleAnimationAction()
    {
        if ((Time.time - m_idletime) < m_fIdleAnimationLength)
            return;

        m_idletime = Time.time;
        if (!IsIdleAnimation(m_eCurrentAniType))
            return;
        
		// Replaying through GetSafeAniType lets a changed configured idle take over, for example
		// Fight_Idle → Idle → the current _eIdleAnimation.
		SetCurrentAniType(GetSafeAniType(m_eCurrentAniType), true);
	}

    /// <summary>
    /// The next type is given by name and parsed ignoring case; a name that is not an enum value
    /// gives 0.2 s.
    /// </summary>
    static public float GetNextAnimationCrossLength( NrCharDefine.eCharAnimationType _CurrentAni , string _NextAni , GameObject _gobjSceleton)
    {
        float kCrossValue = NrCharAnimation.G_FCROSS_LENGTH;
        if (Enum.IsDefined(typeof(NrCharDefine.eCharAnimationType), _NextAni) == true)
        {
            NrCharDefine.eCharAnimationType eNextAni = (NrCharDefine.eCharAnimationType)Enum.Parse(typeof(NrCharDefine.eCharAnimationType), _NextAni, true);

            kCrossValue = _GetCrossValue(_CurrentAni, eNextAni, _gobjSceleton);
        }
        return kCrossValue;
    }

    /// <summary>
    /// The initial 0.2 s is always overwritten by _GetCrossValue.
    /// </summary>
    static public float GetNextAnimationCrossLength( NrCharDefine.eCharAnimationType _CurrentAni , NrCharDefine.eCharAnimationType _NextAni , GameObject _gobjSceleton )
    {
        float kCrossValue = NrCharAnimation.G_FCROSS_LENGTH;

        kCrossValue = _GetCrossValue(_CurrentAni, _NextAni, _gobjSceleton);

        return kCrossValue;
    }
    /// <summary>
    /// Without a skeleton the result is 0.2 s. With a TsAnimationBlendingHelper, its time for the
    /// name pair is used. An idle-type next animation then overrides both with 0.3 s, for example
    /// Run → Idle gives 0.3.
    /// </summary>
    static float _GetCrossValue(NrCharDefine.eCharAnimationType _CurrentAni, NrCharDefine.eCharAnimationType _NextAni, GameObject _gobjSceleton)
    {
        float kCrossValue = NrCharAnimation.G_FCROSS_LENGTH;

        if (null == _gobjSceleton)
            return kCrossValue;

        TsAnimationBlendingHelper helper = null;

        helper = _gobjSceleton.GetComponent<TsAnimationBlendingHelper>();
        if (null != helper)
        {
            kCrossValue = helper.GetBlendingTime(_CurrentAni.ToString(), _NextAni.ToString());
        }

        if (NrCharAnimation.IsIdleAnimation(_NextAni) == true)
        {
			kCrossValue = NrCharAnimation.G_FCROSS_LENGTH_IDLE;
        }
        return kCrossValue;
    }
};
