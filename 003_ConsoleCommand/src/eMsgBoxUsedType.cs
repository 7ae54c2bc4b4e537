/// <summary>
/// Marks a message box as normal or as a version check.
/// </summary>
public enum eMsgBoxUsedType
{
	eNORMAL,
	eVERSIONCHECK
}
