/// <summary>
/// The sizes of the PVP point shop: DVCO_ITEM_MAX_SELECT_COUNT is the number of shown item slots,
/// the 25 entries of bought counts and groups that PVPShopManager.SetData reads, which the shop
/// dialog walks row by row.
/// </summary>
public enum PVPSHOP_DIVIDE_CONSTANT
{
	DVCO_ITEM_MAX_SELECT_COUNT = 25,
}
