/*
 * Prints one narration line into the narration form for m_PrintTime seconds. Init resolves
 * m_NarationKey to text, keeps a copy, puts it on the form and records the start time. Excute
 * returns true until the time has passed, then returns false.
 */
using System;
using UnityEngine;

public class Behavior_NarationPrint : EventTriggerItem_Behavior
{
	public string	m_NarationKey = string.Empty;
	public float m_PrintTime = 0;

	private string _TalkText = string.Empty;

	private UI_MiniDirectionNaration _Talk = null;
	private float _StartTime = 0;

	#region OverrideMethod
	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		// If the narration form is not open, _Talk is null and no text is shown, but the timer
		// still runs.
		_Talk = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.MINI_DIRECTION_NARATION ) as UI_MiniDirectionNaration;
		if ( null != _Talk )
		{
			string talk = NrTSingleton<NrTextMgr>.Instance.GetTextQuestDialogMini( m_NarationKey );
			_TalkText = talk;
			_Talk.SetText( talk );
		}

		_StartTime = Time.time;
	}

	public override bool Excute()
	{
		m_Excute = true;
		if ( Math.Abs( _StartTime - Time.time ) >= m_PrintTime )
		{
			if ( null != _Talk )
			{
				// The form is cleared only if it still shows this behavior's text, so a line set
				// in the meantime is left alone.
				if ( _Talk.GetCurrentTalk().Equals( _TalkText ) )
					_Talk.SetText( string.Empty );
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
		return string.Format( "나레이션 창에 {0}을 {1}초간 출력한다.", m_NarationKey, m_PrintTime );
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// Only the key is checked; an m_PrintTime of 0 ends on the first Excute.
		if ( string.IsNullOrEmpty( m_NarationKey ) )
			return false;

		return true;
	}
	#endregion OverrideMethod
}
