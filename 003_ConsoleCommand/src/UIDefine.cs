/// <summary>
/// The UI's shared numbers.
/// </summary>
public static class UIDefine
{
	/// <summary>
	/// The layers of a window's controls as its UI file numbers them (EzForm.ShowLayer): the
	/// window's base controls and the two effect layers shown over them.
	/// </summary>
	public enum LAYER_ID
	{
		BASE_LAYER = 1,
		EFFECT_POPUP = 2,
		EFFECT_ALWAYS = 3
	}
}
