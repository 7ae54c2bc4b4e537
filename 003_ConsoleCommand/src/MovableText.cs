using UnityEngine;

/// <summary>
/// A line of battle text that floats up over the field (a damage number or a word). It gets an
/// object of its own under the effect panel (_Transform, which the mover places and the font
/// effects move) and builds its text there from copies of an original control (CloneControl);
/// each kind of line writes its text in SetText in its own way.
/// </summary>
public abstract class MovableText
{
	public enum eTextType
	{
		NUMERIC,
		TEXT
	}

	/// <summary>
	/// The control the line's parts are copied from.
	/// </summary>
	protected UIWidget IUI_Orig = null;

	/// <summary>
	/// The line's own object; hidden until the mover starts it.
	/// </summary>
	public Transform _Transform = null;

	/// <summary>
	/// Where the mover last started the line.
	/// </summary>
	public Vector3 StartPosition = Vector3.zero;

	/// <summary>
	/// The width of the line's text as its parts take it.
	/// </summary>
	public float Width = 0f;

	public virtual void Init(UIPanel effectPanel, UIWidget orig)
	{
		IUI_Orig = orig;
		if (_Transform == null)
		{
			GameObject line = (effectPanel != null) ? NGUITools.AddChild(effectPanel.gameObject) : new GameObject();
			line.name = GetType().Name;
			_Transform = line.transform;
		}
		_Transform.gameObject.SetActive(false);
	}

	public virtual void SetText(string text)
	{
		SetText(text, MagicKindInfoTable.eMagicEffect.DAMAGE);
	}

	/// <summary>
	/// The text of a magic effect of that kind; a line that shows every kind alike takes
	/// SetText(text) alone.
	/// </summary>
	public virtual void SetText(string text, MagicKindInfoTable.eMagicEffect type, bool isEnemy = false, StoryModeBattleDlg.eDAMAGE_TYPE damageType = StoryModeBattleDlg.eDAMAGE_TYPE.ATTACK)
	{
	}

	/// <summary>
	/// A shown copy of the original control on the line at that local place; null when the line
	/// has no original or no object yet.
	/// </summary>
	protected UIWidget CloneControl(Vector3 localPosition)
	{
		if (IUI_Orig == null || _Transform == null)
			return null;

		GameObject copy = NGUITools.AddChild(_Transform.gameObject, IUI_Orig.gameObject);
		copy.transform.localPosition = localPosition;
		copy.SetActive(true);
		return copy.GetComponent<UIWidget>();
	}
}
