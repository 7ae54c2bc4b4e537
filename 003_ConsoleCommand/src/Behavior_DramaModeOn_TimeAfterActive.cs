/*
 * Delays the inherited Behavior_DramaModeOn action by m_WaitTime_Second from Init. While waiting,
 * Excute returns true. At the end of the wait it runs base.Init(), and on later calls it sets
 * m_Excute and passes on the result of base.Excute().
 */
using UnityEngine;

public class Behavior_DramaModeOn_TimeAfterActive : Behavior_DramaModeOn, EventTriggerItem_TimeAfterActive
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
                // The base is initialised only once the wait has elapsed, not in this class's
                // Init.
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
