using UnityEngine;

/// <summary>
/// Simple effect life time.
/// </summary>
public class SimpleEffectLifeTime : MonoBehaviour
{
	public delegate void PlayEnd();
	public event PlayEnd CallPlayEnd;

	private bool m_bPlaying = false;
	/// <summary>
	/// The play time.
	/// </summary>
	private float m_fPlayTime = 0;
	public float PlayTime
	{
		get	{return m_fPlayTime;}
		set	{m_fPlayTime = value;}
	}

	/// <summary>
	/// The end time.
	/// </summary>
	private float m_fEndTime = 0;



	/// <summary>
	/// Effects the play.
	/// </summary>
	/// <param name="_fPlayTime">_f play time.</param>
	public void EffectPlay(float _fPlayTime)
	{
		m_bPlaying = true;

		m_fPlayTime = _fPlayTime;

		// Real time ignores Time.timeScale, so the effect still ends while the game is paused or
		// slowed. Calling again restarts the timer.
		m_fEndTime = Time.realtimeSinceStartup + m_fPlayTime;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if(m_bPlaying == false)
			return;

		if (Time.realtimeSinceStartup <= m_fEndTime)
		{
			// Don't Action	
		}
		else
		{
			// Cleared before the callback, so CallPlayEnd fires once per EffectPlay.
			m_bPlaying = false;
			if(CallPlayEnd != null)
				CallPlayEnd();
		}
	}
}
