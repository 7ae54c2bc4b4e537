/*
 * After a wait counted from Init, hides the background of the UI_GAME_DRAMA_TALK form by calling
 * ShowBG(false). Excute returns true while waiting and sets m_bExcute once the wait is over. It
 * acts on the next call, which returns false.
 */
using UnityEngine;

public class Behavior_TalkBGOff_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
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
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;
            }
        }
        else
        {
			// When GetForm gives null or a form that is not a UI_GameDramaTalk, the ShowBG step is
			// skipped, but Excute still returns false and the item finishes.
			UI_GameDramaTalk GameDramaTalk = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK) as UI_GameDramaTalk;
			if( GameDramaTalk != null )
			{
				GameDramaTalk.ShowBG( false );
			}
			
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
        return m_WaitTime_Second + "초 후 대사창을 닫는다.";
    }

    public override float ExcuteTiemSecond()
    {
        return 0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.DRAMA;
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
