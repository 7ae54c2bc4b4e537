/*
 * After a wait counted from Init, replaces RenderSettings.skybox with m_SkyBox. Excute returns
 * true while waiting and sets m_bExcute once the elapsed time reaches m_WaitTime_Second. It
 * assigns the skybox on the next call, which returns false.
 */
using UnityEngine;

public class Behavior_SkyBoxChange_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public Material m_SkyBox;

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
            // With Init at 4.0 and a 1.5 s wait, the flag is set on the first call at 5.5 or
            // later, and the skybox changes one call after that.
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;
            }
        }
        else
        {
            RenderSettings.skybox = m_SkyBox;

            return false;
        }

        return true;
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
        string SkyBoxName = string.Empty;
        if (m_SkyBox != null)
            SkyBoxName = m_SkyBox.name;

        return m_WaitTime_Second + "초 후 " + SkyBoxName + "을(를)로 스카이박스를 변경한다.";
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
