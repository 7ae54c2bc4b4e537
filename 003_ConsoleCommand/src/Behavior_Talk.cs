using UnityEngine;
using UnityForms;

/// <summary>
/// Shows a line of talk (with the speaker's name and an explain line under it) on the drama talk
/// form for m_Time_Second, then clears the line. The texts are keys of the event trigger texts.
/// </summary>
public class Behavior_Talk : EventTriggerItem_Behavior
{
	public string m_Name = string.Empty;
	public string m_Explain = string.Empty;
	public string m_Text = string.Empty;
	public float m_Time_Second = 0f;

	protected float m_fStartTime = 0f;

	public override void Init()
	{
		m_fStartTime = Time.time;

		UI_GameDramaTalk talk = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK) as UI_GameDramaTalk;
		if (talk == null)
			return;

		NrTextMgr text = NrTSingleton<NrTextMgr>.Instance;
		talk.SetName(text.GetTextEventTrigger(m_Name), string.IsNullOrEmpty(m_Explain) ? null : text.GetTextEventTrigger(m_Explain));
		talk.SetTalk(text.GetTextEventTrigger(m_Text));
	}

	public override bool Excute()
	{
		m_Excute = true;
		if (Mathf.Abs(m_fStartTime - Time.time) < m_Time_Second)
			return true;

		UI_GameDramaTalk talk = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK) as UI_GameDramaTalk;
		if (talk != null)
			talk.SetTalk(string.Empty);
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("(Talk) {0:0.0}초 {1} : {2}", m_Time_Second, m_Name, m_Text);
	}

	public override float ExcuteTiemSecond()
	{
		return m_Time_Second;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override bool IsVaildValue()
	{
		return !string.IsNullOrEmpty(m_Text) && m_Time_Second > 0f;
	}
}
