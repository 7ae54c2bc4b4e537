/*
 * Shows a drama title for a set time after an event trigger activates. Init stamps the wait start,
 * and each later Excute call first waits m_WaitTime_Second, then loads the title form with the
 * looked-up text. Once m_Time_Second has passed since the title appeared, it closes the form if
 * the form still holds this title, and returns false to report completion. ExcuteTiemSecond gives
 * the full span, which is the wait plus the display time.
 */
using UnityEngine;


public class Behavior_CaptionTitle_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	/// <summary>
	/// Exposes the wait through the time-after-active interface, reading and writing the same
	/// field.
	/// </summary>
	public float m_fWaitTime_Second
	{
		get { return m_WaitTime_Second; }
		set { m_WaitTime_Second = value; }
	}

	public string m_Text = string.Empty;
	public float m_Time_Second = 0f;
	public float m_WaitTime_Second = 0f;

	private string strText;

	protected float m_fStartTime = 0f;	
	protected bool m_bExcute = false;
	protected float m_fWaitStartTime = 0f;

	public Behavior_CaptionTitle_TimeAfterActive()
	{
    }

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
		m_bExcute = false;
	}

	public override bool Excute()
	{
		if (m_bExcute == false)
		{
			// With a 2 s wait started at 10 s, this check passes from Time.time 12 onward.
			if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{
				// Display time counts from here rather than from Init, so the title stays up
				// m_Time_Second after it appears.
				m_fStartTime = Time.time;
				if (EventTriggerHelper.IsCreateUI())
				{
					strText = NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(m_Text);
					if (strText != string.Empty) 
					{
                        UI_GameDramaTitle Form = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.GAMEDRAMA_TITLE_DLG) as UI_GameDramaTitle;
                        if (Form != null)
                        {
                            Form.SetTitle(strText);
                        }
                    }
				}				
				// This is set even when no UI was created or the text was empty, so the display
				// time still runs and the behavior ends.
				m_bExcute = true;
			}
		}
        else
        {
			m_Excute = true;
			if (System.Math.Abs(m_fStartTime - Time.time) >= m_Time_Second)
			{
				UI_GameDramaTitle Form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TITLE_DLG) as UI_GameDramaTitle;
				// Closing only when the form still shows this text leaves open a title set by a
				// later behavior.
				if (Form != null && Form.GetCurrentTitle() != null && Form.GetCurrentTitle().Equals(strText))
				{
					NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMA_TITLE_DLG);
				}
				return false;
			}			
		}		
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		return string.Format("(Title) {0:##.##}초 {1}", m_Time_Second, m_Text);
	}
	
	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}
	
	public override float ExcuteTiemSecond()
	{
		return m_WaitTime_Second + m_Time_Second;
	}
}
