/*
 * Shows a speaker name, with an optional second coloured line, in the drama talk dialog for
 * Time_Second seconds. Init writes both texts at once and starts the timer. Excute keeps returning
 * true until the time is up, then blanks the name and returns false. If the dialog is not open,
 * nothing is shown, but the timer still runs.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_DisplayName : EventTriggerItem_Behavior
{
	public string Text;

	public string m_Explain;

	public float Time_Second;

	protected float m_fStartTime;

	private string NameColorCode;

	private string ExplainColorCode;

	public Behavior_DisplayName()
	{
		this.Text = string.Empty;
		this.m_Explain = string.Empty;
		// Colour codes passed to CTextParser.GetTextColor; the returned prefix sets the colour of
		// the name and of the explanation.
		this.NameColorCode = "1107";
		this.ExplainColorCode = "1105";
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// Still within the display time, so the name stays and the item keeps running.
		if (Math.Abs(this.m_fStartTime - Time.time) < this.Time_Second)
		{
			return true;
		}
		UI_GameDramaTalk form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TALK_DLG) as UI_GameDramaTalk;
		if (form != null)
		{
			// Both parts are cleared together, whichever values this item set.
			form.SetName(string.Empty, string.Empty);
		}
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return this.Time_Second;
	}

	public override string GetComment()
	{
		return string.Concat("화면 하단에 ", this.Text, "를 ", this.Time_Second, "초 동안 출력한다.");
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override void Init()
	{
		this.m_fStartTime = Time.time;
		UI_GameDramaTalk form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TALK_DLG) as UI_GameDramaTalk;
		if (form != null)
		{
			// Text goes through GetTextEventTrigger before display and is then prefixed with the
			// name colour string.
			string str = NrTSingleton<CTextParser>.Instance.GetTextColor(this.NameColorCode) + NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(this.Text);
			string textColor = null;
			// An empty explanation is passed as null rather than as a coloured empty string.
			if (!string.IsNullOrEmpty(this.m_Explain))
			{
				textColor = NrTSingleton<CTextParser>.Instance.GetTextColor(this.ExplainColorCode) + NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(this.m_Explain);
			}
			form.SetName(str, textColor);
		}
	}

	public override bool IsPopNext()
	{
		return true;
	}
}
