/*
 * After a wait counted from Init, rewinds each legacy Animation component on m_Object and on its
 * children. Excute returns true while waiting and sets m_bExcute once the wait is over. On the
 * next call it rewinds the animations and returns false.
 */
using UnityEngine;

public class Behavior_AnimationRewind_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public GameObject m_Object;
    public float m_WaitTime_Second = 0;
    protected bool m_bExcute = false;
    protected float m_fWaitStartTime;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }

    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;
            }
        }
        else
        {
            // GetComponentsInChildren below also returns components on m_Object itself, so the
            // object's own Animation is rewound a second time in that loop.
            if (m_Object.GetComponent<Animation>() != null)
            {
                AniRewind(m_Object.GetComponent<Animation>());
            }

            Animation[] childrenAnimation = m_Object.transform.GetComponentsInChildren<Animation>();
            if (childrenAnimation != null)
            {
                foreach (Animation animation in childrenAnimation)
                {
                    AniRewind(animation);
                }
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Rewinds one Animation component and skips a null reference.
    /// </summary>
    private void AniRewind(Animation Ani)
    {
        if (Ani != null)
            Ani.Rewind();
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

    public override float ExcuteTiemSecond()
    {
        return 0f;
    }

    public override string GetComment()
    {
        // When m_Object is unset, the description uses an empty name.
        string ObjectName = string.Empty;
        if (m_Object != null)
            ObjectName = m_Object.name;

        return m_WaitTime_Second + "초 후 " + ObjectName + "에 설정된 애니메이션을 처음 부터 다시 재생한다.";
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
