using UnityEngine;

/// <summary>
/// A label for long texts: the text wraps at the label's width and is read from its top.
/// </summary>
public class ScrollLabel : UnityForms.Label
{
	public static new ScrollLabel Create(string name, Vector3 pos)
	{
		return (ScrollLabel)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ScrollLabel));
	}

	public void SetScrollLabel(string text)
	{
		SetMultiLine(true);
		Text = text;
		Vector3 pos = spriteText.transform.localPosition;
		spriteText.transform.localPosition = new Vector3(pos.x, 0f, pos.z);
	}
}
