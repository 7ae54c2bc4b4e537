/*
 * After a wait counted from Init, sets the scene's ambient light, fog color and fog density in a
 * single step. Init records the start time and clears m_bExcute. Each Excute call compares elapsed
 * time with m_WaitTime_Second and sets the flag once the wait is over. The following call applies
 * all three settings and returns false; every call before it returns true.
 */
using UnityEngine;
 
public class Behavior_AmbientChange_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public Color m_AmbientLight = Color.black;
    public Color m_FogColor = Color.black;
    public float m_FogDensity = 0;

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
            // The absolute difference is the time elapsed since Init. With Init at 10.0 s and a 2
            // s wait, this first holds at Time.time 12.0, so the settings change one call later.
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;
            }
        }
        else
        {
            RenderSettings.ambientLight = m_AmbientLight;
            RenderSettings.fogColor = m_FogColor;
            RenderSettings.fogDensity = m_FogDensity;

            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override _BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

    public override float ExcuteTiemSecond()
    {
        return 0f;
    }

    public override string GetComment()
    {
        return m_WaitTime_Second + "초 후  AmbientLight를" + m_AmbientLight.ToString() + " FogColor를 " + m_FogColor.ToString() + " FogDensity를 " + m_FogDensity.ToString() + " 로 변경시킨다.";
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
