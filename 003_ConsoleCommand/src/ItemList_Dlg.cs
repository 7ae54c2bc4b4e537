using UnityEngine;

/// <summary>
/// The list of items an item merge can use (Item/DLG_ItemList_mobile). Item_Merge_Dlg hands it the
/// inventory items that fit its item, or in the merge tutorial the one made-up item; the item
/// picked goes to the merge window's second slot (SetSelectItemInfo) and the list closes.
/// </summary>
public class ItemList_Dlg : Form
{
	private BindScrollView m_NLB_ItemList;

	private bool m_bTutorial;

	public ItemList_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		UITextButton button = GetControl<UITextButton>("BT_Close");
		button.Click = delegate(UITextButton obj)
		{
			Close();
		};

		m_NLB_ItemList = GetControl<BindScrollView>("NLB_ItemList");
		m_NLB_ItemList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_ItemList.OnChange += ChangeItemInfo;
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		m_NLB_ItemList.depth = container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// The inventory items that can be merged into the merge window's item.
	/// </summary>
	public void SetItemMergeInfo(Plugin_Item.GameItem[] items)
	{
		m_bTutorial = false;
		SetList(items);
	}

	/// <summary>
	/// The merge tutorial's items, made up by the merge window; a pick also raises the tutorial's
	/// button event.
	/// </summary>
	public void SetTutorialItemMergeInfo(Plugin_Item.GameItem[] items)
	{
		m_bTutorial = true;
		SetList(items);
	}

	void SetList(Plugin_Item.GameItem[] items)
	{
		m_NLB_ItemList.Clear();

		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
					continue;

				m_NLB_ItemList.AddItem(items[i]);
			}
		}

		m_NLB_ItemList.Repostiion();
	}

	void ChangeItemInfo(LoopBaseItem _item, object _data)
	{
		Plugin_Item.GameItem item = _data as Plugin_Item.GameItem;
		if (item == null)
			return;

		// 아이템 이미지
		Texture2D texture = Common_Item.GetItemBasicImage(item.m_lUnique);
		if (texture == null)
			texture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(item.m_lUnique);
		_item.Get<UITexture>("DT_ItemImg").mainTexture = texture;

		_item.Get<UILabel>("La_ItemName").text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(item.m_lUnique);
		_item.Get<UILabel>("La_Level").text = Plugin_Common.Get_Lv(item.m_nLevel);

		// 등급
		for (int i = 0; i < Item.MAX_GRADE_NUM; i++)
		{
			_item.Get<UISprite>("DT_Grade", i).spriteName = (i < item.m_shRank) ? "Win_I_Star" : "Win_I_StarBG";
		}

		// 선택 버튼
		_item.Get<UITextButton>("BT_Select", item, OnClickSelect);
	}

	void OnClickSelect(UITextButton obj)
	{
		Plugin_Item.GameItem item = obj.data as Plugin_Item.GameItem;
		if (item == null)
			return;

		Item_Merge_Dlg merge = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Item_Merge_Dlg>(G_ID.ITEM_MERGE_DLG);
		if (merge != null)
		{
			merge.SetSelectItemInfo(item);
		}

		if (m_bTutorial)
		{
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEMLIST_DLG, "BT_Select", null);
		}

		Close();
	}
}
