using UnityEngine;

/// <summary>
/// Moves the line up by the amount over the time.
/// </summary>
public class FontEffectMoveUp : FontEffect
{
	private Vector3 _From;

	protected override void Begin()
	{
		_From = transform.localPosition;
	}

	protected override void Apply(float rate)
	{
		transform.localPosition = _From + Vector3.up * (m_Value * rate);
	}
}
