/// <summary>
/// Item uniques the world windows name: 600001 is rice (Plugin_Common.get_resource_itemunique),
/// which a scout costs.
/// </summary>
public static class ITEM_NO
{
	public const long NO_600001 = 600001;
}
