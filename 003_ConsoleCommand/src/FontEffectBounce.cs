using UnityEngine;

/// <summary>
/// Makes the line jump up by the amount and land again over the time.
/// </summary>
public class FontEffectBounce : FontEffect
{
	private Vector3 _From;

	protected override void Begin()
	{
		_From = transform.localPosition;
	}

	protected override void Apply(float rate)
	{
		transform.localPosition = _From + Vector3.up * (m_Value * 4f * rate * (1f - rate));
	}
}
