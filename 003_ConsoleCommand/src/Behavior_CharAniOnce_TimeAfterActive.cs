/*
 * After a wait counted from Init, plays Ani once on Character's legacy Animation, starting at
 * m_AniStartTime. When m_AniEndTime is greater than the start, the clip is stopped at that point.
 * The first Excute call past the wait starts the clip and sets m_Excute. Later calls return true
 * until CurAniEndTime passes, then stop a trimmed clip and return false.
 */
using UnityEngine;

public class Behavior_CharAniOnce_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public GameObject Character;
    public AnimationClip Ani;

    /// <summary>
    /// Offsets into the clip in seconds. m_AniEndTime is used by Excute only when it is greater
    /// than m_AniStartTime.
    /// </summary>
    public float m_AniStartTime = 0;
    public float m_AniEndTime = 0;
    public float m_FadeLength = 0.3f;

    public float WaitTime_Second = 0;

    private float m_fWaitStartTime;
    private float CurAniEndTime = 0;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
    }

    public override bool Excute()
    {
        if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second && m_Excute == false)
        {
            if (EventTriggerHelper.AddAniClip(Character, Ani))
            {
                Ani.wrapMode = WrapMode.Default;
                Character.GetComponent<Animation>()[Ani.name].wrapMode = WrapMode.Once;
                Character.GetComponent<Animation>().playAutomatically = false;
                Character.GetComponent<Animation>().clip = Ani;
                Character.GetComponent<Animation>().CrossFade(Ani.name, m_FadeLength);

                AnimationState state = Character.GetComponent<Animation>()[Ani.name] as AnimationState;
                if (state != null)
                {
                    state.time = m_AniStartTime;
                    state.wrapMode = WrapMode.Once;
                }

                // The end time is the clip time left after the start offset, minus the trimmed
                // tail. A 4 s clip with start 1 and end 3, started at 10.0, gives 10 + 4 - 1 - (4
                // - 3) = 12.0.
                CurAniEndTime = Time.time + Ani.length - m_AniStartTime;
                if (m_AniEndTime > m_AniStartTime)
                {
                    CurAniEndTime -= Ani.length - m_AniEndTime;
                }

                if (CurAniEndTime <= 0)
                {
                    CurAniEndTime = Time.time + Ani.length;
                }
            }
            // m_Excute is set even when the clip could not be added. CurAniEndTime then keeps its
            // previous value, so the next call can finish at once.
            m_Excute = true;
        }
        else if (m_Excute == true && Time.time >= CurAniEndTime)
        {
            if (m_AniEndTime > m_AniStartTime && Ani != null)
            {
                Character.GetComponent<Animation>().Stop(Ani.name);
            }
            Ani = null;
            return false;
        }

        return true;
    }

    public override float ExcuteTiemSecond()
    {
        float ExcuteTime = 0f;
        if (Ani != null)
        {
            ExcuteTime += Ani.length - m_AniStartTime;
            // For example, a 4 s clip with start 1 and end 3 reports 4 - 1 - (4 - 3) = 2 s.
            if (m_AniEndTime > 0)
                ExcuteTime -= Ani.length - m_AniEndTime;
        }

        return ExcuteTime;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override string GetComment()
    {
        string CharName = string.Empty;
        if (Character != null)
            CharName = Character.name;

        string AniName = string.Empty;
        if (Ani != null)
            AniName = Ani.name;

        return WaitTime_Second.ToString() + "초 후 " + CharName + "가 " + AniName + "을(를) 재생한다.";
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
