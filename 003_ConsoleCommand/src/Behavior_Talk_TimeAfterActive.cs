/*
 * Delays the inherited Behavior_Talk action by m_WaitTime_Second from Init. While waiting, Excute
 * returns true. At the end of the wait it calls base.Init(), and on later calls it sets m_Excute
 * and runs base.Excute().
 */
using UnityEngine;

public class Behavior_Talk_TimeAfterActive : Behavior_Talk, EventTriggerItem_TimeAfterActive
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
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            // The base result is both stored in m_bExcute and returned, so a false result from the
            // base also clears the flag.
            m_bExcute = base.Excute();
            return m_bExcute;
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
