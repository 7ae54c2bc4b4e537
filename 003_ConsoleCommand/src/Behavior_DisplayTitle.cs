/*
 * Shows a title in the drama title dialog for Time_Second seconds. Excute opens the dialog once
 * the UI can be created, then keeps running until the time passes. At the end, it closes the
 * dialog only if the dialog still shows this item's own title.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityForms;

public class Behavior_DisplayTitle : EventTriggerItem_Behavior
{
	public string Text;

	public float Time_Second;

	protected float m_fStartTime;

	/// <summary>
	/// True once the dialog has been loaded and given this title; it guards both the one-time open
	/// and the close at the end.
	/// </summary>
	private bool CreateUI;

	private string strText;

	public Behavior_DisplayTitle()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (Math.Abs(this.m_fStartTime - Time.time) >= this.Time_Second)
		{
			if (this.CreateUI)
			{
				UI_GameDramaTitle form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAMEDRAMA_TITLE_DLG) as UI_GameDramaTitle;
				// Comparing the current title to strText keeps this item from closing a title that
				// another item put up later.
				if (form != null && form.GetCurrentTitle() != null && form.GetCurrentTitle().Equals(this.strText))
				{
					NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMA_TITLE_DLG);
				}
			}
			return false;
		}
		// Retried on every call until IsCreateUI allows it, so the title may appear after the
		// timer has already started.
		if (!this.CreateUI && EventTriggerHelper.IsCreateUI())
		{
			this.strText = NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(this.Text);
			// An empty lookup result opens nothing and leaves CreateUI false, so the lookup is
			// repeated on later calls.
			if (this.strText != string.Empty)
			{
				UI_GameDramaTitle uIGameDramaTitle = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GAMEDRAMA_TITLE_DLG) as UI_GameDramaTitle;
				if (uIGameDramaTitle != null)
				{
					uIGameDramaTitle.SetTitle(this.strText);
					this.CreateUI = true;
				}
			}
		}
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		return this.Time_Second;
	}

	public override string GetComment()
	{
		return string.Concat("화면 중앙에 ", this.Text, "를 ", this.Time_Second, "초 동안 출력한다.");
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override void Init()
	{
		this.m_fStartTime = Time.time;
	}

	public override bool IsPopNext()
	{
		return true;
	}
}
