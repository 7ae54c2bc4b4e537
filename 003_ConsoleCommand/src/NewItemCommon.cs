/// <summary>
/// Item values shared by the newer item windows. pos_type: the position types an item can carry
/// (GameItem.m_byPosType) beside Plugin_Item.E_ITEM_POSTYPE, each a value of its own past that
/// enum's: TRANSFORM_WEAPON, the weapon a transformation wears, which the item tooltip marks as
/// worn (Protocol_Tooltip).
/// </summary>
public class NewItemCommon
{
	public enum pos_type : byte
	{
		TRANSFORM_WEAPON = 121,
	}
}
