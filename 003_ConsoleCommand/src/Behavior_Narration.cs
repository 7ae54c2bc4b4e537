/*
 * Plays an optional voice clip and shows a coloured line of narration in the drama talk dialog for
 * m_TalkTime seconds. Init starts the sound and the timer, and if no duration is set it takes the
 * duration from the clip. Excute puts the line up once the dialog is available. At the end, it
 * clears the line only if the dialog still shows it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityForms;

public class Behavior_Narration : EventTriggerItem_Behavior
{
	public string m_Talk;

	public AudioClip m_TalkSound;

	public float m_TalkTime;

	protected float fStartTime;

	/// <summary>
	/// Colour code passed to CTextParser.GetTextColor; its result is prefixed to the narration
	/// text.
	/// </summary>
	protected string ColorCode;

	private string strTalk;

	/// <summary>
	/// Set after the first attempt to fill the dialog, even when the text turns out empty, so the
	/// attempt is never repeated.
	/// </summary>
	private bool CreateUI;

	public Behavior_Narration()
	{
		this.m_Talk = string.Empty;
		this.ColorCode = "1107";
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		// With no clip and a m_TalkTime of 0, this test holds on the first call and the item ends
		// at once.
		if (Mathf.Abs(this.fStartTime - Time.time) >= this.m_TalkTime)
		{
			UI_GameDramaTalk form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TALK_DLG) as UI_GameDramaTalk;
			// Matching against strTalk leaves a line set by a later narration item in place.
			if (form != null && form.GetCurrentTalk() != null && form.GetCurrentTalk().Equals(this.strTalk))
			{
				form.SetTalk(string.Empty);
			}
			return false;
		}
		if (!this.CreateUI && EventTriggerHelper.IsCreateUI())
		{
			UI_GameDramaTalk uIGameDramaTalk = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TALK_DLG) as UI_GameDramaTalk;
			if (uIGameDramaTalk != null)
			{
				this.strTalk = NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(this.m_Talk);
				if (this.strTalk != string.Empty)
				{
					this.strTalk = NrTSingleton<CTextParser>.Instance.GetTextColor(this.ColorCode) + this.strTalk;
					uIGameDramaTalk.SetTalk(this.strTalk);
				}
				this.CreateUI = true;
			}
		}
		return true;
	}

	/// <summary>
	/// Reports 0 even though Excute runs for m_TalkTime seconds.
	/// </summary>
	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override string GetComment()
	{
		string soundName = string.Empty;
		if (this.m_TalkSound != null)
		{
			soundName = this.m_TalkSound.name;
		}
		return string.Concat(soundName, "소리를 재생하며 ", this.m_Talk, "대사를 출력한다.");
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override void Init()
	{
		if (this.m_TalkSound != null)
		{
			GameObject soundObject = EventTriggerHelper.SoundPlay(base.name, this.m_TalkSound, true);
			// The sound object is destroyed after the clip's length, independent of how long the
			// text stays up.
			UnityEngine.Object.Destroy(soundObject, this.m_TalkSound.length);
			// A non-positive duration falls back to the clip length; a 3.5 s clip with m_TalkTime
			// 0 shows the text for 3.5 s.
			if (this.m_TalkTime <= 0f)
			{
				this.m_TalkTime = this.m_TalkSound.length;
			}
		}
		// The timer starts after the sound call, so text and sound start together.
		this.fStartTime = Time.time;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override float PopTimeSecond()
	{
		return 0f;
	}
}
