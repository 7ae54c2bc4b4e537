/*
 * After a wait counted from Init, plays the clips in Ani one after another on Character's legacy
 * Animation, then crossfades into LaterAni as a looping clip. CurrentAniListIndex points at the
 * next clip to play. CurAniEndTime holds when the current clip hands over; it is shortened by
 * FadeLength so each crossfade overlaps the tail of the previous clip. Excute returns true until
 * every listed clip and LaterAni have started and the last end time has passed, then returns
 * false.
 */
using UnityEngine;

public class Behavior_CharAniList_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public GameObject Character;
    public AnimationClip[] Ani;
    /// <summary>
    /// Clip to loop after the list. When it is null, the character's current default clip is taken.
    /// It is cleared once started so the sequence can finish.
    /// </summary>
    public AnimationClip LaterAni;

    public float FadeLength = 0.3f;
    public float WaitTime_Second = 0;
    protected bool bInit = false;

    private float m_fWaitStartTime;
    private int CurrentAniListIndex = 0;
    /// <summary>
    /// Time.time at which the next clip may start. A value of 0 lets the next step run at once.
    /// </summary>
    private float CurAniEndTime = 0;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
    }

    public override bool Excute()
    {
        if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && bInit == false)
        {
            if (LaterAni == null)
            {
                if (Character.GetComponent<Animation>() != null)
                {
                    LaterAni = Character.GetComponent<Animation>().clip;
                }
            }

            // The first clip starts in the same frame as the wait ends; a null or unadded first
            // clip leaves CurAniEndTime at 0, so the sequence below moves on at once.
            PlayAniClip(CurrentAniListIndex);
            CurrentAniListIndex++;
            bInit = true;
        }

        if (bInit == true)
        {
            m_Excute = true;

            // Each pass starts at most one clip, so stepping through the list takes at least one
            // Excute call per clip, even when several end times have already passed.
            if (Ani != null && Time.time >= CurAniEndTime)
            {
                if (CurrentAniListIndex < Ani.Length)
                {
                    PlayAniClip(CurrentAniListIndex);
                    CurrentAniListIndex++;
                }
                else if (LaterAni != null)
                {
                    if (EventTriggerHelper.AddAniClip(Character, LaterAni))
                    {
                        AnimationState state = Character.GetComponent<Animation>()[LaterAni.name] as AnimationState;
                        state.wrapMode = WrapMode.Loop;

                        Character.GetComponent<Animation>().playAutomatically = false;
                        Character.GetComponent<Animation>().clip = LaterAni;
                        Character.GetComponent<Animation>().CrossFade(LaterAni.name, FadeLength);
                    }

                    // The end time is set even when adding the clip failed. For example, a 2 s
                    // LaterAni with a 0.3 s fade started at 20.0 gives 21.7, after which the final
                    // else branch returns false.
                    CurAniEndTime = Time.time + LaterAni.length - FadeLength;
                    LaterAni = null;
                }
                else
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Sums the lengths of the non-null list clips and adds one FadeLength. For example, clips of
    /// 1.5 s and 2 s give 3.8 s. LaterAni and the wait are not counted.
    /// </summary>
    public override float ExcuteTiemSecond()
    {
        float ExcuteTime = 0f;
        if (Ani != null)
        {
            foreach (AnimationClip clip in Ani)
            {
                if (clip == null) continue;
                ExcuteTime += clip.length;
            }
        }

        return ExcuteTime + FadeLength;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    private void PlayAniClip(int index)
    {
        // Out-of-range indices and null entries are skipped and leave CurAniEndTime unchanged.
        if (Ani.Length <= index)
            return;

        AnimationClip ani = Ani[index];
        if (ani == null)
            return;


        if (EventTriggerHelper.AddAniClip(Character, ani))
        {
            CurAniEndTime = Time.time + ani.length - FadeLength;
            // Covers a clip shorter than the fade near the start of play time. With Time.time 0.1,
            // a length of 0.1 and a fade of 0.3, the sum is -0.1, so the fade is left out of the
            // end time.
            if (CurAniEndTime <= 0)
            {
                CurAniEndTime = Time.time + ani.length;
            }

            Character.GetComponent<Animation>()[ani.name].wrapMode = WrapMode.Once;
            Character.GetComponent<Animation>().playAutomatically = false;
            Character.GetComponent<Animation>().clip = ani;
            Character.GetComponent<Animation>().CrossFade(ani.name, FadeLength);
        }
    }

    public override string GetComment()
    {
        string CharName = string.Empty;
        if (Character != null)
            CharName = Character.name;

        string LaterAniName = string.Empty;
        if (LaterAni != null)
            LaterAniName = LaterAni.name;

        string AniName = null;
        AniName = CharName + "가 ";
        if (Ani != null)
        {
            foreach( AnimationClip Clip in Ani )
            {
                if( Clip == null ) continue;
                AniName = AniName + Clip.name + " ";
            }
        }

        AniName = WaitTime_Second + "초 후 " + AniName + "애니메이션을 재생하고 마지막에 " + LaterAniName + "을(를) 재생한다.";
        return AniName; ;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.OBJECT;
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return WaitTime_Second; }
        set { WaitTime_Second = value; }
    }
    #endregion
}
