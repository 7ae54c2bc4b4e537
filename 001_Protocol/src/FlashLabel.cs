using UnityEngine;

/// <summary>
/// A label whose text comes out letter by letter (the talk boxes): SetFlashLabel starts it, and
/// CharactersPerSecond sets the pace.
/// </summary>
public class FlashLabel : UnityForms.Label
{
	public float CharactersPerSecond = 30f;

	private string m_strFull = string.Empty;
	private float m_fShown = -1f;

	public static new FlashLabel Create(string name, Vector3 pos)
	{
		return (FlashLabel)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(FlashLabel));
	}

	public void SetFlashLabel(string text)
	{
		m_strFull = text ?? string.Empty;
		m_fShown = 0f;
		Text = string.Empty;
	}

	protected override void Update()
	{
		base.Update();
		if (m_fShown < 0f)
			return;

		m_fShown += CharactersPerSecond * Time.deltaTime;
		int count = Mathf.Min((int)m_fShown, m_strFull.Length);
		Text = m_strFull.Substring(0, count);
		if (count >= m_strFull.Length)
			m_fShown = -1f;
	}
}
