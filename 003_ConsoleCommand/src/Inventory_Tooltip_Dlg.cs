using static Plugin_Item;

/// <summary>
/// An item's tooltip: its icon, name, count and description. For an item the player holds the
/// use button can be offered; the tooltip follows the held count and closes when none is left.
/// </summary>
public class Inventory_Tooltip_Dlg : Form
{
	private UITexture m_DT_Item;
	private UILabel m_La_ItemName;
	private UILabel m_La_ItemNum;
	private UILabel m_La_Tooltip;
	private UITextButton m_BT_Use;
	private GameItem m_Item;
	private long m_lItemUnique;

	public override void OnInitComponent()
	{
		m_DT_Item = GetControl<UITexture>("DT_Item");
		m_La_ItemName = GetControl<UILabel>("La_ItemName");
		m_La_ItemNum = GetControl<UILabel>("La_ItemNum");
		m_La_Tooltip = GetControl<UILabel>("La_Tooltip");
		m_BT_Use = GetControl<UITextButton>("BT_Use");
		m_BT_Use.Click = OnClickUse;
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// An item by its unique, not one the player holds: no count, no use.
	/// </summary>
	public void SetItemInfo(long itemUnique)
	{
		m_Item = null;
		m_lItemUnique = itemUnique;
		ShowItem(0, false);
	}

	public void SetItemInfo(GameItem item, bool showButton)
	{
		m_Item = item;
		m_lItemUnique = (item == null) ? 0L : item.m_lUnique;
		ShowItem((item == null) ? 0 : item.m_nNum, showButton && item != null && item.m_nNum > 0);
	}

	/// <summary>
	/// The held item again after the inventory changed; closes when the player has none left.
	/// </summary>
	public void RefreshItemInfo()
	{
		if (m_Item == null)
		{
			return;
		}
		GameItem held = Common_Item.GetItem(m_Item.m_lUnique);
		if (held == null || held.m_nNum <= 0)
		{
			base.Close();
			return;
		}
		SetItemInfo(held, m_BT_Use.gameObject.activeSelf);
	}

	private void ShowItem(int itemNum, bool showButton)
	{
		Item_Total_Manager itemManager = Item_Total_Manager.Get_Instance();
		m_DT_Item.mainTexture = itemManager.Get_Item_Texture2D(m_lItemUnique);
		m_La_ItemName.text = itemManager.GetItemNameByItemID(m_lItemUnique);
		m_La_ItemNum.text = (itemNum > 0) ? itemNum.ToString("n0") : string.Empty;
		m_La_Tooltip.text = itemManager.Get_Tooltip(m_lItemUnique);
		m_BT_Use.gameObject.SetActive(showButton);
	}

	private void OnClickUse(UITextButton obj)
	{
		if (m_Item != null)
		{
			Common_Item.Item_Use(m_Item);
		}
		base.Close();
	}
}
