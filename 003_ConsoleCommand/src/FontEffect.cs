using System;
using UnityEngine;

/// <summary>
/// A movement of a line of battle text (damage numbers, names) over a time: put on the line's
/// object, it runs from Init and calls the end function given when its time is up. Set gives the
/// time and the amount, each kind reading the amount in its own way.
/// </summary>
public abstract class FontEffect : MonoBehaviour
{
	protected MovableText m_Target = null;
	protected Action m_OnEnd = null;
	protected float m_Time = 1f;
	protected float m_Value = 1f;
	protected float m_StartTime = 0f;

	public virtual void Set(float time, float value)
	{
		m_Time = time;
		m_Value = value;
	}

	public void Init(MovableText target, Action onEnd)
	{
		m_Target = target;
		m_OnEnd = onEnd;
		m_StartTime = Time.time;
		Begin();
	}

	protected virtual void Begin()
	{
	}

	/// <summary>
	/// Puts the line where it is at that part (0 to 1) of the time.
	/// </summary>
	protected abstract void Apply(float rate);

	void Update()
	{
		if (m_Target == null)
			return;

		float rate = (m_Time > 0f) ? Mathf.Clamp01((Time.time - m_StartTime) / m_Time) : 1f;
		Apply(rate);
		if (rate < 1f)
			return;

		m_Target = null;
		if (m_OnEnd != null)
			m_OnEnd();
	}
}
