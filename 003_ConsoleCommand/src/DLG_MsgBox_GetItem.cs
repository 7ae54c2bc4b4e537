/// <summary>
/// Shows what the player has just received: the item's picture, its name and how many. A piece
/// (Plugin_Item.E_ITEM_AREA.PIECE) shows the piece mark over the picture. OK closes it.
/// </summary>
public class DLG_MsgBox_GetItem : Form
{
	private UITexture m_DT_Item;
	private UISprite m_DT_Piece;
	private UILabel m_La_ItemName;
	private UILabel m_La_ItemNum;

	public override void OnInitComponent()
	{
		m_DT_Item = GetControl<UITexture>("DT_Item");
		m_DT_Piece = GetControl<UISprite>("DT_Piece");
		m_La_ItemName = GetControl<UILabel>("La_ItemName");
		m_La_ItemNum = GetControl<UILabel>("La_ItemNum");
		SetCloseButton(GetControl<UITextButton>("BT_OK"));
	}

	public void Set_ItemInfo(int itemUnique, int itemNum)
	{
		SetItem(itemUnique, itemNum, false);
	}

	public void Set_PieceItemInfo(int itemUnique, int itemNum)
	{
		SetItem(itemUnique, itemNum, true);
	}

	private void SetItem(int itemUnique, int itemNum, bool isPiece)
	{
		m_DT_Item.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemUnique);
		m_DT_Piece.gameObject.SetActive(isPiece);
		m_La_ItemName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique);
		m_La_ItemNum.text = Plugin_Common.Number_Format((long)itemNum);
	}
}
