using static Plugin_Item;

/// <summary>
/// An item's tooltip: its icon, name, count and description. For an item the player holds it
/// leads on to what can be done with it: the use button opens the item's window
/// (Common_Item.Show_Item_Select: use and delete, or for equipment sell and equip on a general,
/// or take off and change for equipment worn) in its place, and for equipment the upgrade window while it is
/// below its table's top level (Is_UpGrade) and the merge window once it is there (Is_Enhance: the
/// mark the inventory puts on such an item), which look for the tooltip as they show. The tooltip
/// follows the item held and closes when it is gone. Equipment shown while the forge's reinforcing
/// window is open is the one that window is to reinforce.
/// </summary>
public class Inventory_Tooltip_Dlg : Form
{
	private UITexture m_DT_Item;
	private UILabel m_La_ItemName;
	private UILabel m_La_ItemNum;
	private UILabel m_La_Tooltip;
	private UITextButton m_BT_Use;
	private UITextButton m_BT_Upgrade;
	private UITextButton m_BT_Merge;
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
		m_BT_Upgrade = GetControl<UITextButton>("BT_Upgrade");
		m_BT_Upgrade.Click = OnClickUpgrade;
		m_BT_Merge = GetControl<UITextButton>("BT_Merge");
		m_BT_Merge.Click = OnClickMerge;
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
		Forge_Reinforce_Dlg forge = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Forge_Reinforce_Dlg>(G_ID.FORGE_REINFORCE_DLG);
		if (forge != null && showButton && item != null && Is_EquipItem(item.m_lUnique))
		{
			forge.SetTargetItem(item);
		}
	}

	/// <summary>
	/// The held item again after the inventory changed; closes when the player has it no more.
	/// </summary>
	public void RefreshItemInfo()
	{
		if (m_Item == null)
		{
			return;
		}
		GameItem held = Common_Item.GetItem(m_Item.m_byPosType, m_Item.m_lID);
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
		m_La_ItemName.text = (m_Item != null) ? itemManager.GetItemNameByItemID(m_Item) : itemManager.GetItemNameByItemID(m_lItemUnique);
		m_La_ItemNum.text = (itemNum > 0) ? itemNum.ToString("n0") : string.Empty;
		m_La_Tooltip.text = itemManager.Get_Tooltip(m_lItemUnique);
		m_BT_Use.gameObject.SetActive(showButton);
		bool equipment = showButton && Is_EquipItem(m_lItemUnique);
		bool topLevel = equipment && m_Item.m_nLevel >= itemManager.GetItemMaxLevel(m_lItemUnique);
		m_BT_Upgrade.gameObject.SetActive(equipment && !topLevel && itemManager.Is_UpGrade(m_lItemUnique));
		m_BT_Merge.gameObject.SetActive(topLevel && itemManager.Is_Enhance(m_lItemUnique));
	}

	private void OnClickUse(UITextButton obj)
	{
		if (m_Item != null)
		{
			Common_Item.Show_Item_Select(m_Item, (m_Item.m_byPosType == (byte)E_ITEM_POSTYPE.GENERAL) ? Item_Select_Dlg.E_TYPE.E_EQUIP : Item_Select_Dlg.E_TYPE.E_SELL);
		}
		base.Close();
	}

	private void OnClickUpgrade(UITextButton obj)
	{
		Item_Upgrade_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Item_Upgrade_Dlg>(G_ID.ITEM_UPGRADE_DLG);
		if (dlg != null && m_Item != null)
		{
			dlg.SetItem(m_Item);
			dlg.SetInfo();
		}
	}

	private void OnClickMerge(UITextButton obj)
	{
		Item_Merge_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Item_Merge_Dlg>(G_ID.ITEM_MERGE_DLG);
		if (dlg != null)
		{
			dlg.SetItem(m_Item);
		}
	}
}
