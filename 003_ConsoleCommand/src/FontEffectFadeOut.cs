/// <summary>
/// Fades the line out: it stays whole for the amount (seconds), then fades over the time.
/// </summary>
public class FontEffectFadeOut : FontEffect
{
	private float _FadeTime = 0f;

	protected override void Begin()
	{
		_FadeTime = m_Time;
		m_Time = m_Value + _FadeTime;
	}

	protected override void Apply(float rate)
	{
		float elapsed = rate * m_Time;
		float alpha = (_FadeTime > 0f) ? 1f - UnityEngine.Mathf.Clamp01((elapsed - m_Value) / _FadeTime) : ((rate >= 1f) ? 0f : 1f);
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
			widget.alpha = alpha;
	}
}
