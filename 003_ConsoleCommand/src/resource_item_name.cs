/// <summary>
/// A throne flag's resource type as the flag menu (DLG_World_FlagMenu) picks its resource button
/// by it: the four buttons in order, on the same values as WORLD_ENTHRONE_FLAG_RESORCE_TYPE.
/// </summary>
public enum resource_item_name
{
	NEXCASH = 0,
	DIA = 1,
	MONEY = 2,
	BLOOD_DIA = 3,
}
