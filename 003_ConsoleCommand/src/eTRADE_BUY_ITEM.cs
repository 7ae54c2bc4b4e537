/// <summary>
/// The layers of the trade purchase box (Trade_BuyItem_MsgBox), as their numbers go to
/// Form.SetShowLayer: the purchase info, the two count layers (the quantity to buy) and the
/// item's own info.
/// </summary>
public enum eTRADE_BUY_ITEM
{
	eTRADE_BUY_ITEM_LAYER_INFO = 1,
	eTRADE_BUY_ITEM_LAYER_INFO_COUNT = 2,
	eTRADE_BUY_ITEM_LAYER_INFO_COUNT_1 = 3,
	eTRADE_BUY_ITEM_LAYER_INFO_ITEM = 4,
}
