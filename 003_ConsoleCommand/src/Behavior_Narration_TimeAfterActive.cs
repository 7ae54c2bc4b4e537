/*
 * Delays the inherited Behavior_Narration action by m_WaitTime_Second from Init. Excute returns
 * true while waiting and calls base.Init() as the wait ends. Afterwards it sets m_Excute and
 * returns the result of base.Excute().
 */
using UnityEngine;

public class Behavior_Narration_TimeAfterActive : Behavior_Narration, EventTriggerItem_TimeAfterActive
{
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
        if( m_bExcute == false )
        {
            if (  System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second ) 
            {
                // Initialising the base here rather than in Init means it starts at the end of the
                // wait. With a 3 s wait and Init at 5.0, that is at 8.0 or later.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override string GetComment()
    {
        return m_WaitTime_Second + "초 후 " + base.GetComment();
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
