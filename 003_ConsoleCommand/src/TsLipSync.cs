using UnityEngine;

/// <summary>
/// Moves a character's mouth along a line of text: the text is read at a steady pace, the jaw
/// opening on vowels, half on other letters and closing on spaces and marks, and it stops at the
/// end of the text.
/// </summary>
public class TsLipSync : MonoBehaviour
{
	public const float CHARS_PER_SECOND = 12f;

	public string JawBone = "Bip01 Jaw";
	public float OpenAngle = 15f;

	private string _Text = null;
	private float _StartTime = 0f;
	private Transform _Jaw = null;
	private Quaternion _JawRest = Quaternion.identity;

	/// <summary>
	/// How far the mouth is open now, 0 to 1.
	/// </summary>
	public float MouthOpen { get; private set; }

	public bool IsSpeaking
	{
		get { return _Text != null; }
	}

	public void Speak(string text)
	{
		Stop();
		if (string.IsNullOrEmpty(text))
			return;

		_Text = text;
		_StartTime = Time.time;
		_Jaw = FindBone(transform, JawBone);
		if (_Jaw != null)
			_JawRest = _Jaw.localRotation;
	}

	public void Stop()
	{
		_Text = null;
		MouthOpen = 0f;
		if (_Jaw != null)
			_Jaw.localRotation = _JawRest;
	}

	static Transform FindBone(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name)
				return child;

			Transform found = FindBone(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	static float Openness(char c)
	{
		if (char.IsWhiteSpace(c) || char.IsPunctuation(c))
			return 0f;

		if ("aeiouAEIOU".IndexOf(c) >= 0 || (c >= '\uAC00' && c <= '\uD7A3'))
			return 1f;

		return 0.5f;
	}

	void Update()
	{
		if (_Text == null)
			return;

		int index = (int)((Time.time - _StartTime) * CHARS_PER_SECOND);
		if (index >= _Text.Length)
		{
			Stop();
			return;
		}

		MouthOpen = Openness(_Text[index]);
		if (_Jaw != null)
			_Jaw.localRotation = _JawRest * Quaternion.Euler(0f, 0f, OpenAngle * MouthOpen);
	}
}
