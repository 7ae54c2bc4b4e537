/// <summary>
/// General grades as Common_General.GetGeneralStarSpriteName reads them (an int: the units digit
/// is the star count). NONE has no stars, so every star shows empty.
/// </summary>
public static class GeneralGrade
{
	public const int NONE = 0;
}
