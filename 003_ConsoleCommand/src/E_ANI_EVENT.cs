/// <summary>
/// Animation events of a battle unit: the damage frame.
/// </summary>
public enum E_ANI_EVENT
{
	NONE = 0,
	D_1,
}
