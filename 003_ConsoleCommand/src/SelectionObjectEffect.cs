using UnityEngine;

/// <summary>
/// Marks the object it is put on as selected: a selection effect (gray for something not yet
/// usable) runs on the object until ReleaseEffect takes it, and this script, away.
/// </summary>
public class SelectionObjectEffect : MonoBehaviour
{
	public const string EFFECT_KEY = "fx_ui_select";
	public const string EFFECT_KEY_GRAY = "fx_ui_select_gray";

	private BaseEffect _Effect = null;
	private bool _Grayscale = false;
	private bool _Started = false;

	void Start()
	{
		_Started = true;
		MakeEffect();
	}

	public void SetGrayscale(bool bGrayscale)
	{
		if (_Grayscale == bGrayscale)
			return;

		_Grayscale = bGrayscale;
		if (_Started)
			MakeEffect();
	}

	void MakeEffect()
	{
		RemoveEffect();
		_Effect = BaseEffectManager.GetInstance().CreateUnit(gameObject, _Grayscale ? EFFECT_KEY_GRAY : EFFECT_KEY, float.PositiveInfinity);
	}

	void RemoveEffect()
	{
		if (_Effect != null)
			BaseEffectManager.GetInstance().RemoveInstantEffect(_Effect);
		_Effect = null;
	}

	public void ReleaseEffect()
	{
		RemoveEffect();
		Destroy(this);
	}

	void OnDestroy()
	{
		RemoveEffect();
	}
}
