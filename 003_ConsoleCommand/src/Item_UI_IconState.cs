/// <summary>
/// The states of an item icon's parts that have a sprite of their own (Common_Item.Get_Str_UISpriteName):
/// a rank star lit up to the item's rank, and empty past it.
/// </summary>
public static class Item_UI_IconState
{
	public enum ICON_ITEM_UIESPRITE_STATE
	{
		STAR_ACTIVE = 0,
		STAR_DEACTIVE = 1,
	}
}
