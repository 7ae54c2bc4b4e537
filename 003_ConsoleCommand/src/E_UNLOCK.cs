/// <summary>
/// A scripted effect order that ends the effect made under a name.
/// </summary>
public enum E_UNLOCK
{
	DISTROY = 3,
}
