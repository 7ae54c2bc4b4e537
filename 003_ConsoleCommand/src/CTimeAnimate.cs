using UnityEngine;

/// <summary>
/// A timer that ticks every interval while it is started: AnimateUpdate answers true once each
/// time the interval has passed, and the next interval starts from then.
/// </summary>
public class CTimeAnimate
{
	private float m_fInterval;
	private float m_fLastTime;
	private bool m_bStart;

	public CTimeAnimate(float a_fInterval)
	{
		m_fInterval = a_fInterval;
	}

	public void SetAnimateStart(bool a_bStart)
	{
		m_bStart = a_bStart;
		m_fLastTime = Time.time;
	}

	public bool AnimateUpdate()
	{
		if (!m_bStart)
			return false;
		float fNow = Time.time;
		if (fNow - m_fLastTime < m_fInterval)
			return false;
		m_fLastTime = fNow;
		return true;
	}
}
