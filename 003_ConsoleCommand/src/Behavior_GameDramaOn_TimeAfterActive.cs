/*
 * After a wait counted from Init, begins a game drama. When the wait ends, it disables every
 * camera that has neither a GameDramaBGCamera nor a GUICamera component. On the next call it opens
 * the drama talk form with its background hidden, if EventTriggerHelper.IsCreateUI() allows it.
 * Excute returns true until that second step and false after it.
 */
using UnityEngine;


public class Behavior_GameDramaOn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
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
                // Camera.allCameras lists only enabled cameras, so cameras that are already off
                // are left untouched.
                foreach( Camera cam in Camera.allCameras )
                {
					// Components are looked up by type-name string. A camera with either component
					// stays enabled and keeps its tag.
					Component BGCam = cam.gameObject.GetComponent("GameDramaBGCamera");
                    Component GUICam = cam.gameObject.GetComponent( "GUICamera" );
					if( GUICam == null && BGCam == null )
                    {
                        cam.enabled = false;
                        cam.gameObject.SetActive( false );
                        cam.gameObject.tag = "Untagged";
                    }
                }

                m_bExcute = true;
            }
        }
        else
        {
			// When IsCreateUI returns false, no form is loaded, but the item still returns false
			// and finishes.
			if( EventTriggerHelper.IsCreateUI() == true )
			{
				NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.UI_GAME_DRAMA_TALK);
				UI_GameDramaTalk GameDramaTalk = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK) as UI_GameDramaTalk;
				if( GameDramaTalk != null )
				{
					GameDramaTalk.ShowBG( false );
				}
				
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
        return m_WaitTime_Second + "초 후 게임드라마를 시작한다.";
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
