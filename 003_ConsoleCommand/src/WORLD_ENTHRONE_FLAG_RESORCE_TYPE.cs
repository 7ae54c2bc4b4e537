/// <summary>
/// The resource a throne flag gathers, chosen when the flag is set (DLG_World_Flag_SetMenu) and
/// sent as the flag's resource type; the flag menu names it through
/// Plugin_Common.get_resource_item_name, so the values are those of eRESOURCE_TYPE.
/// </summary>
public enum WORLD_ENTHRONE_FLAG_RESORCE_TYPE
{
	E_WORLD_ENTHRONE_FLAG_RICE = 0,
	E_WORLD_ENTHRONE_FLAG_WOOD = 1,
	E_WORLD_ENTHRONE_FLAG_COPPER = 2,
	E_WORLD_ENTHRONE_FLAG_IRON = 3,
}
