/*
 * A tutorial behavior that shows the tutorial fade form, configured with m_bBlack and m_Fade_Time,
 * and holds the sequence until that many seconds have passed. Init records the start time and
 * loads the form if it isn't already present. The first IsPopNext call configures and shows the
 * form; later calls wait out the timer.
 */
using UnityEngine;

public class Behavior_Tutorial_Fade : EventTriggerItem_Behavior
{
    public bool m_bBlack = true;					//false면 하얀 화면, true면 까만 화면.
    public float m_Fade_Time = 5;                     //페이드 되는 시간

	protected Tutorial_Fade_Black	_OpenForm	= null;
	private	float	_StartTime	= 0;

	/// <summary>
	/// Clears the shown flag, so the next run configures and shows the form again.
	/// </summary>
	public override void InitExcute()
	{
		m_Excute = false;
		_OpenForm = null;
	}

	public override	void Init()
	{
		_StartTime = Time.time;
		_OpenForm = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.TUTORIAL_FADE) as Tutorial_Fade_Black;
		if(_OpenForm == null)
		{
			_OpenForm = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_FADE) as Tutorial_Fade_Black;
		}
	}

	public override	bool Excute()
	{
		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		if(!m_Excute)
		{
			_OpenForm = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.TUTORIAL_FADE) as Tutorial_Fade_Black;
			if(_OpenForm == null)
				return true;

			_OpenForm.init(m_bBlack, m_Fade_Time);
			_OpenForm.Show();

			m_Excute = true;
			return false;
		}

		// Elapsed time is measured from Init, not from when the form was shown. With the default
		// of 5, the step ends once Time.time is 5 seconds past the start.
		if(Mathf.Abs(_StartTime - Time.time) >= m_Fade_Time)
		{
			// Only a non-black fade closes the form; after a black fade it stays open.
			if(m_bBlack == false)
				_OpenForm.Close();
			return true;
		}

		return false;
	}

	public override string GetComment()
	{
		if(m_bBlack)
			return string.Format("{0}초 동안 화면을 점점 어둡게 만든다", m_Fade_Time);

		return string.Format("{0}초 동안 어두운 화면이 점점 투명해 진다.", m_Fade_Time);
	}

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }
	
	public override bool IsVaildValue()
	{
		return true;
	}
}
