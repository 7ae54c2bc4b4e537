/*
 * After a wait counted from Init, ends the game drama through EventTriggerHelper and closes the
 * UI_GAME_DRAMA_TALK form. Excute returns true while waiting and sets m_bExcute once the wait is
 * over. The shutdown happens on the next call, which returns false.
 */
using UnityEngine;

public class Behavior_GameDramaOff_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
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
        if (m_bExcute == false)
        {
            // Even with a zero wait this takes two calls: the first only sets the flag and the
            // second shuts the drama down.
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;
            }
        }
        else
        {
			EventTriggerHelper.GameDramaOff();
			NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm( G_ID.UI_GAME_DRAMA_TALK );
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override string GetComment()
    {
        return m_WaitTime_Second + "초 후 게임 드라마를 종료한다.";
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.DRAMA;
    }

    public override float ExcuteTiemSecond()
    {
        return 0f;
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
