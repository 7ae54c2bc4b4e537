/*
 * Shows a subtitle or narration line on the drama movie form, starting m_WaitTime_Second after
 * Init and lasting m_Time_Second more. Both phases measure from the one Init timestamp, so the end
 * check compares against the sum of the two times. Inside that window the text is looked up and
 * set once, prefixed with a color code chosen by m_IsNarration. At the end the talk is cleared
 * only if the form still shows it, and Excute returns false.
 */
using UnityEngine;


public class Behavior_Caption_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
	public float m_fWaitTime_Second
	{
		get { return m_WaitTime_Second; }
		set { m_WaitTime_Second = value; }
	}

	public string m_Talk = string.Empty;
	public bool m_IsNarration = false;
	public float m_Time_Second = 0f;
	public float m_WaitTime_Second = 0f;

	private float _fStartTime = 0f;
	private string _strTalk;
	private bool _Action = false;

	public Behavior_Caption_TimeAfterActive()
    {
    }

	public override void Init()
	{
        _Action = false;
        _fStartTime = Time.time;
    }

	public override bool Excute()
	{
        if (_Action == false)
        {
            // With a 1 s wait, a 3 s time and Init at 5 s, the line may appear from 6 s, and
            // Excute returns false from 8 s.
            if (Mathf.Abs(_fStartTime - Time.time) >= m_WaitTime_Second)
            {
                _Action = true;
            }
        }
        else
        {
			if (Mathf.Abs(_fStartTime - Time.time) >= m_Time_Second + m_WaitTime_Second)
			{
                UI_GameDramaMovie Form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_MOVIE_DLG) as UI_GameDramaMovie;
                if (Form != null && Form.GetCurrentTalk() != null && Form.GetCurrentTalk().Equals(_strTalk))
                {
                    Form.SetTalk(string.Empty);
                }
				return false;	
            }


            // An empty _strTalk means no line has been set yet; a missing form or an empty lookup
            // leaves it empty, so the lookup is tried again on the next call.
            if (!string.IsNullOrEmpty(m_Talk) && true == string.IsNullOrEmpty(_strTalk))
            {
                if (EventTriggerHelper.IsCreateUI())
                {
                    UI_GameDramaMovie Form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_MOVIE_DLG) as UI_GameDramaMovie;
                    if (Form != null)
                    {
						_strTalk = NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(m_Talk);
                        if (!string.IsNullOrEmpty(_strTalk))
                        {
							_strTalk = NrTSingleton<CTextParser>.Instance.GetTextColor(m_IsNarration == false ? "1101" : "1107") + _strTalk;
                            Form.SetTalk(_strTalk);
                        }						
                    }					
                }
            }
        }

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}	
	
	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}
	
	public override string GetComment()
	{
		return string.Format("({0}) {1:##.##}초 {2}", m_IsNarration == false ? "Sutitle" : "Narration", m_Time_Second, m_Talk);
	}

	public override float ExcuteTiemSecond()
	{
		return m_WaitTime_Second + m_Time_Second;
	}
       
	public override float PopTimeSecond()
    {
        return 0f;
    }
}
