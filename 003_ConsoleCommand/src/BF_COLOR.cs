using UnityEngine;

/// <summary>
/// The rim light a character shows on the stage where it is chosen.
/// </summary>
public static class BF_COLOR
{
	public const float RIM_IL_SELECTSTAGE_BASICVALUE = 1f;
	public const float RIM_POWER_SELECTSTAGE_BASICVALUE = 0.2f;
	public static readonly Color RIM_COLOR_CUSTOMIZE_SELECTED = new Color(0.0745f, 0.1294117f, 0.23529f, 1f);
}
