/// <summary>
/// The properties of the character shader that light a model's rim.
/// </summary>
public static class PMSHADER
{
	public const string RIM_COLOR = "_RimColor";
	public const string RIM_POWER = "_RimPower";
	public const string RIM_IL = "_Illumination";
}
