/*
 * Builds and drives a scrolling list dialog in which each row either uses an owned item or buys it
 * with item kind 700001 as the currency. A setter such as SetItemList, SetItemListByFuncId or
 * SetItemListResource fills itemInfoList and storeItemList and then calls SetListBoxItem, which
 * filters them into UseItemInfo rows. The scroll view calls SetScrollItem to bind each row. Row
 * buttons go to OnClickUseItem, OnClickUseGold or OnClickUseGoldStoreItem, and those reach the
 * replaceable UseItem, UseItemByGold and CheckItemUse delegates. A purchase confirmed through the
 * OK event relies on targetItemFunc having been stored by the click that opened the confirm box.
 */
using System.Collections.Generic;
using System;
using Protocol.Plugin.Define;

public class DLG_CustomUserItem : Form
{
    /// <summary>
    /// A handler that returns true for an item kind blocks both use and purchase of that kind; when
    /// null, nothing is blocked.
    /// </summary>
    public delegate bool CHECK_ITEM_USE(long itemKind);
    public CHECK_ITEM_USE CheckItemUse;
    /// <summary>
    /// Assigned as the click handler of each item-backed buy button in SetScrollItem, so replacing
    /// it after OnInitComponent changes what those buttons do.
    /// </summary>
    public Action<UITextButton> onClickUseGold;

    public delegate void USE_ITEM(long kind);
    /// <summary>
    /// Called with an item kind when a use button is clicked; it defaults to DefaultUseItem.
    /// </summary>
    public USE_ITEM UseItem;
    /// <summary>
    /// Called with the store index from the confirm box's OK event; it defaults to
    /// DefaultUseItemByGold.
    /// </summary>
    public USE_ITEM UseItemByGold;      // 골드로 구매 후, 아이템 사용

    private UILabel LbTitle;
    private UITextButton BtClose;

    private BindScrollView NlVipItem;
    /// <summary>
    /// Item rows in display order; SetListBoxItem drops those that are neither owned nor buyable.
    /// </summary>
    private List<Item_Total_Info> itemInfoList = new List<Item_Total_Info>();
    /// <summary>
    /// Voucher store entries that are listed after the item rows, and only while availableUseGold
    /// is true.
    /// </summary>
    private List<ITEM_VOUCHER_DATA> storeItemList = new List<ITEM_VOUCHER_DATA>();

    private bool availableUseGold = true;               // 골드사용 가능 여부
    /// <summary>
    /// The function id of the last item sent to a buy confirm box; DefaultUseItemByGold reads it.
    /// It stays -1 until a confirm box has been filled.
    /// </summary>
    private int targetItemFunc = -1;

    /// <summary>
    /// False until the first SetListBoxItem call finishes, so the "nothing to show" message and
    /// sound only play when that first build is empty.
    /// </summary>
    private bool initItemSetting = false;
    public bool IsShowToolTip = true;

    /// <summary>
    /// Payload of one scroll row: when isUseGold is true only itemVoucherData is set, otherwise
    /// only itemTotalInfo.
    /// </summary>
    public class UseItemInfo
    {
        public bool isUseGold;
        public Item_Total_Info itemTotalInfo;
        public ITEM_VOUCHER_DATA itemVoucherData;
    }

    public override void OnInitComponent()
    {
        base.container.isFormBg = false;
        LbTitle = GetControl<UILabel>("La_VIPItem");

        BtClose = GetControl<UITextButton>("BT_Back");
        BtClose.Click = OnClickClose;

        NlVipItem = GetControl<BindScrollView>("nlb_Vipitem");
        // The list is layered at the dialog's own depth on the GUI layer, and OnShow resyncs the
        // depth each time the dialog appears.
        NlVipItem.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);

        // The scroll view calls SetScrollItem with each row's UseItemInfo whenever it binds that
        // row.
        NlVipItem.OnChange += SetScrollItem;
        
        // The default delegates are set here, so callers that want other behaviour must assign
        // theirs after initialization.
        this.UseItem = new USE_ITEM(this.DefaultUseItem);
        this.UseItemByGold = new USE_ITEM(this.DefaultUseItemByGold);
        this.onClickUseGold = this.OnClickUseGold;
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        NlVipItem.depth = base.container.depth;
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
    /// Binds one reused row object, so every label and layer it touches is reset on each call.
    /// Layer 1 holds the buy button and price, and layer 2 holds the use button.
    /// </summary>
    void SetScrollItem(LoopBaseItem _item, object _data)
    {
        UITexture DT_Vipitem = _item.Get<UITexture>("DT_Vipitem");
        UISprite DT_ItemBG = _item.Get<UISprite>("DT_ItemBG");
        UILabel La_itemname = _item.Get<UILabel>("La_itemname");
        UILabel La_Itemnum = _item.Get<UILabel>("La_Itemnum");
        UILabel La_Vipexplain = _item.Get<UILabel>("La_Vipexplain");
        UITextButton BT_golduse = _item.Get<UITextButton>("BT_golduse");
        UILabel La_Costgold = _item.Get<UILabel>("La_Costgold");

        UITextButton BT_itemuse = _item.Get<UITextButton>("BT_itemuse");

        UseItemInfo useItemInfo = (UseItemInfo)_data;

        // Item-backed row: shows the use layer when the player owns a non-material item, and the
        // buy layer otherwise.
        if (useItemInfo.isUseGold == false)
        {
            Item_Total_Info vipItem = useItemInfo.itemTotalInfo;

            DT_Vipitem.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(vipItem.m_lUnique);

            // Material items hide the name and its background and show only the texture and
            // tooltip.
            if (Plugin_Item.Is_Material(vipItem.m_lUnique) == false)
            {
                DT_ItemBG.gameObject.SetActive(true);
                La_itemname.gameObject.SetActive(true);
                La_itemname.text = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(vipItem.m_lUnique);
            }
            else
            {
                DT_ItemBG.gameObject.SetActive(false);
                La_itemname.gameObject.SetActive(false);
            }

            La_Vipexplain.text = Item_Total_Manager.Get_Instance().Get_Tooltip(vipItem.m_lUnique);

            Plugin_Item.GameItem game_item = Common_Item.GetItem(vipItem.m_lUnique);
            int num = 0;
            // Materials always take the buy path even when owned. SetListBoxItem only adds unowned
            // or material rows when gold use is allowed and a store entry exists, so store_item is
            // normally found here.
            if (game_item == null || // 해당 아이템 없음
                game_item.m_nNum <= 0 || Plugin_Item.Is_Material(vipItem.m_lUnique) == true)  // 재료템
            {
                STORE_ITEM store_item = StoreManager.Instance.GetItemByKind((int)vipItem.m_lUnique);

                if (store_item != null && availableUseGold == true)
                {
                    // The button data is the item kind as a long, and OnClickUseGold unboxes it
                    // with that type.
                    _item.SetShowLayer(1, true);
                    _item.SetShowLayer(2, false);

                    BT_golduse.data = vipItem.m_lUnique;
                    BT_golduse.Click = this.onClickUseGold;

                    // The price is compared with the held count of kind 700001. For example, a
                    // price of 300 with 120 held gives the text "[EB0707]" followed by the
                    // formatted 300.
                    if (Common_Item.GetItemNum(700001) < store_item.m_nItemNum)
                    {
                        La_Costgold.text = "[EB0707]" + Plugin_Common.Number_Format(store_item.m_nItemNum);
                    }
                    else
                    {
                        La_Costgold.text = Plugin_Common.Number_Format(store_item.m_nItemNum);
                    }                    
                }
            }
            else
            {
                // num is only nonzero for owned non-material items, so buy rows and materials show
                // a blank count.
                num = game_item.m_nNum;
                _item.SetShowLayer(1, false);
                _item.SetShowLayer(2, true);

                BT_itemuse.data = vipItem.m_lUnique;
                BT_itemuse.Click = OnClickUseItem;
            }


            string itemCount = " ";
            string itemCountNum = " ";

            // For example, num 1500 is formatted with the "n0" pattern into a grouped number such
            // as "1,500" and substituted for COUNT in interface text 699.
            if (num > 0)
            {
                itemCount = NrTSingleton<TableText>.Instance.GetTextByInterface("699");
                itemCountNum = string.Format("{0:n0}", num);
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemCount, itemCount, "COUNT", itemCountNum);
            }

            La_Itemnum.text = itemCount;
        }
        else
        {
            // Voucher row: it always shows the buy layer, the price comes from the store entry,
            // and the count comes from the voucher itself.
            var itemVoucherData = useItemInfo.itemVoucherData;
            var storeItemData = NrTSingleton<StoreManager>.Instance.GetStoreItemData(itemVoucherData.i64StoreID);
            // A voucher without store data leaves the row as the previous binding left it.
            if (storeItemData == null)
                return;

            int itemUnique = itemVoucherData.i32ItemUnique;
            int itemCount = itemVoucherData.i32ItemNum;
            int itemPrice = storeItemData.i32ItemNum;

            DT_Vipitem.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemUnique);
            if (Plugin_Item.Is_Material(itemUnique) == false)
            {
                DT_ItemBG.gameObject.SetActive(true);
                La_itemname.gameObject.SetActive(true);
                La_itemname.text = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(itemUnique);
            }
            else
            {
                DT_ItemBG.gameObject.SetActive(false);
                La_itemname.gameObject.SetActive(false);
            }

            La_Vipexplain.text = Item_Total_Manager.Get_Instance().Get_Tooltip(itemUnique);

            _item.SetShowLayer(1, true);
            _item.SetShowLayer(2, false);

            // Here the button carries the voucher's store id rather than an item kind, and
            // OnClickUseGoldStoreItem expects that.
            BT_golduse.data = itemVoucherData.i64StoreID;
            BT_golduse.Click = OnClickUseGoldStoreItem;

            if (Common_Item.GetItemNum(700001) < itemPrice)
            {
                La_Costgold.text = "[EB0707]" + Plugin_Common.Number_Format(itemPrice);
            }
            else
            {
                La_Costgold.text = Plugin_Common.Number_Format(itemPrice);
            }

            string itemCountText = " ";
            string itemCountNum = " ";

            if (itemCount > 0)
            {
                itemCountText = NrTSingleton<TableText>.Instance.GetTextByInterface("699");
                itemCountNum = string.Format("{0:n0}", itemCount);
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemCountText, itemCountText, "COUNT", itemCountNum);
            }

            La_Itemnum.text = itemCountText;
        }
        
    }

    public void SetTitle(string strTitle)
    {
        LbTitle.text = strTitle;
    }

	/// <summary>
	/// 아이템들 셋팅
	/// </summary>
	public void SetItemList(List<long> itemKindList)
	{
		// Only the item list is replaced; storeItemList keeps any vouchers from an earlier
		// SetItemListResource call.
		itemInfoList.Clear();

		for (int i = 0; i < itemKindList.Count; ++i)
		{
			// Each kind is looked up in order, so the rows follow the order of the caller's list.
			itemInfoList.Add(Item_Total_Manager.Get_Instance().Get_Value(itemKindList[i]));
		}

		SetListBoxItem();
	}

	/// <summary>
	/// 아이템들 갖고있는 기능별 다시 셋팅
	/// </summary>
	public void SetItemListByFuncId(Plugin_Item.E_SUPPLY_FUNCTION itemFunc)
	{
		SetItemListByFuncId((int)itemFunc);
	}

	/// <summary>
	/// 아이템들 갖고있는 기능별 다시 셋팅
	/// </summary>
	public void SetItemListByFuncId(int itemFunc)
	{
		// The same as SetItemList except that the rows are every item carrying the given function
		// id, in the order the manager returns them.
		itemInfoList.Clear();
        itemInfoList.AddRange(Item_Total_Manager.Get_Instance().Get_ValuesFuncID(itemFunc));

		SetListBoxItem();
	}

    /// <summary>
    /// Collects the items with function id 1 that either are resourceType or have resourceType as
    /// their first parameter. It then adds the voucher store entries that grant resourceType, and
    /// each group is sorted ascending by its id.
    /// </summary>
    public void SetItemListResource(int resourceType)
    {
        itemInfoList.Clear();
        storeItemList.Clear();

        List<long> itemKindList = new List<long>();
        List<Item_Total_Info> supplyItems = new List<Item_Total_Info>();
        supplyItems.AddRange(Item_Total_Manager.Get_Instance().Get_ValuesFuncID(1));
        for (int i = 0; i < supplyItems.Count; ++i)
        {
            // m_laParam[0] is read without a length check, so every function-1 item is expected to
            // have at least one parameter.
            if (supplyItems[i].m_lUnique == resourceType || supplyItems[i].m_laParam[0] == resourceType)
            {
                itemKindList.Add(supplyItems[i].m_lUnique);
            }
        }

        itemKindList.Sort((info1, info2) => (int)(info1 - info2));
        for (int i = 0; i < itemKindList.Count; ++i)
        {
            itemInfoList.Add(Item_Total_Manager.Get_Instance().Get_Value(itemKindList[i]));
        }

        // set Diamond
        List<long> itemIdList = new List<long>();
        // When there is no voucher data the method returns before SetListBoxItem, so the scroll
        // view keeps its earlier rows.
        var itemVoucherList = StoreManager.Instance.GetItemVoucherData();
        if (itemVoucherList == null)
            return;

        for(int i = 0 ; i < itemVoucherList.Count ; ++i)
        {
            var itemVoucherData = itemVoucherList[i];
            if (itemVoucherData == null)
                continue;

            STORE_ITEM_BASE_DATA store_item = NrTSingleton<StoreManager>.Instance.GetStoreItemData(itemVoucherData.i64StoreID);
            if (store_item == null)
                continue;

            // Store entries whose ui8Group is 0 are skipped.
            if (store_item.ui8Group == 0)
                continue;

            if (itemVoucherData.i32ItemUnique != resourceType)
                continue;

            itemIdList.Add(itemVoucherData.i64StoreID);
        }

        itemIdList.Sort((info1, info2) => (int)(info1 - info2));
        for (int i = 0; i < itemIdList.Count; ++i)
        {
            storeItemList.Add(StoreManager.Instance.GetItemVoucherDataFromItemID(itemIdList[i]));
        }

        SetListBoxItem();
    }

    public void SetUseGold(bool available)
    {
        // This takes effect at the next SetListBoxItem or RefreshData call; rows already shown are
        // left unchanged.
        availableUseGold = available;
    }

	/// <summary>
	/// 닫기 버튼
	/// </summary>
    public void OnClickClose(UITextButton obj)
    {
        Close();
    }

	/// <summary>
	/// 배경 비활성화
	/// </summary>
    public void SetUseBg(bool active)
    {
        // This only shows or hides the back button.
        BtClose.gameObject.SetActive(active);
    }



	/// <summary>
	/// 갱신
	/// </summary>
	public void RefreshData()
    {
        SetListBoxItem();
    }
    
	/// <summary>
	/// 리스트 셋팅
	/// </summary>
	public void SetListBoxItem()
	{
		// Rebuilds every row from the two source lists; DefaultUseItem also calls it when an item
		// runs out.
		NlVipItem.Clear();

		for (int i = 0; i < itemInfoList.Count; ++i)
        {
            // Owned non-material items are always added. For example, holding 3 of a kind adds a
            // use row, while holding none adds a buy row only if gold is allowed and the store
            // sells that kind.
            Plugin_Item.GameItem gameItem = Common_Item.GetItem(itemInfoList[i].m_lUnique);

			// 해당하는 아이템이 없을때
			if (gameItem == null || gameItem.m_nNum <= 0 || Plugin_Item.Is_Material(itemInfoList[i].m_lUnique) == true)
			{
				// 사용 가능?
				if (availableUseGold == false)
					continue;

				STORE_ITEM store_item = StoreManager.Instance.GetItemByKind((int)itemInfoList[i].m_lUnique);
				if (store_item == null)
					continue;
			}

			UseItemInfo useItemInfo = new UseItemInfo();
			useItemInfo.isUseGold = false;
			useItemInfo.itemTotalInfo = itemInfoList[i];

            NlVipItem.AddItem(useItemInfo);
        }

        // Voucher rows are added after all item rows and only when gold use is on.
        if (availableUseGold)
        {
            for(int i = 0 ; i < storeItemList.Count ; ++i)
            {
                var storeItem = StoreManager.Instance.GetStoreItemData(storeItemList[i].i64StoreID);
                if (storeItem == null)
                    continue;

                UseItemInfo useItemInfo = new UseItemInfo();
                useItemInfo.isUseGold = true;
                useItemInfo.itemVoucherData = storeItemList[i];

                NlVipItem.AddItem(useItemInfo);
            }
        }

		// The scroll view is repositioned once, after all rows are added.
		NlVipItem.Repostiion();

		// 리스트가 없을 경우 닫음
		if (NlVipItem.loopManager.itemDatas.Count == 0)
		{
            // Only the first build shows a message. Notify text 135 replaces 829 when the first
            // listed item has the SPEED_UP_TIME function.
            if (initItemSetting == false)
            {
				string message = NrTSingleton<TableText>.Instance.GetTextByNotify("829");
				if (itemInfoList.Count > 0 &&
					itemInfoList[0].m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.SPEED_UP_TIME)
				{
					message = NrTSingleton<TableText>.Instance.GetTextByNotify("135");

				}
				Main_UI_SystemMessage.ADDMessage(message);

				NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
			}

			// With nothing to show, the dialog closes itself, then opens the dialog by its id
			// through UIMgr and closes the returned instance.
			Close();

			DLG_CustomUserItem Dlg_Temp = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
			Dlg_Temp.Close();
		}
		// This is set even when the dialog has just closed, so later empty rebuilds close
		// silently.
		initItemSetting = true;
    }

	/// <summary>
	/// 다이몬드로 구매
	/// </summary>
	void OnClickUseGold(UITextButton obj)
	{
        // The data is the item kind boxed as a long by SetScrollItem.
        long itemKind = (long)obj.data;

        if (CheckItemUse != null && CheckItemUse(itemKind) == true)
            return;

        // Non-material items go through a confirm box or a store dialog, while materials open the
        // item purchase dialog at once without checking the balance here.
        if (Plugin_Item.Is_Material(itemKind) == false)
        {
            // 구매 재확인 팝업
            MsgBox_Buy_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
            if (dlg != null)
            {
                string BUY_TITLE = NrTSingleton<TableText>.Instance.GetTextByInterface("811"); //다이아 구매
                string BUY_MSG = NrTSingleton<TableText>.Instance.GetTextByInterface("812");
                string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemKind);
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref BUY_MSG, BUY_MSG, "itemname", itemName);

                STORE_ITEM si = NrTSingleton<StoreManager>.Instance.GetItemByKind((int)itemKind);
                if (si != null)
                {
                    // 상자변경 - 이벤트 가방, 이벤트 상자, 특별한 상자, 특별한 가방, 미지의 공간
                    if (si.m_Explain == "700164" ||
                        si.m_Explain == "700165" ||
                        si.m_Explain == "700166" ||
                        si.m_Explain == "700167" ||
                        si.m_Explain == "700168")
                    {
                        // This is the shortfall of kind 700001. For example, a price of 500 with
                        // 200 held gives 300, so the confirm box closes and the top-up dialog
                        // opens asking for 300.
                        int GoldRequiredCount = (int)si.m_nItemNum - Common_Item.GetItemNum(700001);
                        if(0 < GoldRequiredCount)
                        {
                            dlg.Close();
                            MsgBox_BuyGold_Dlg.OpenDlg((int)si.m_nItemNum - Common_Item.GetItemNum(700001));
                        }
                        else
                        {
                            MsgBox_BuyItem_Dlg Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG, string.Empty);
                            if (Dlg != null)
                            {
                                dlg.Close();
                                // Layers 2 and 3 of the purchase dialog are hidden before it
                                // receives the store entry.
                                Dlg.SetShowLayer(2, false);
                                Dlg.SetShowLayer(3, false);								
                                Dlg.SetData(si);
                            }
                        }
                    }
                    else
                    {
                        Item_Total_Info item_info = Item_Total_Manager.Get_Instance().Get_Value(itemKind);
                        if (item_info == null)
                        {
                            dlg.Close();
                            return;
                        }

                        // This must be stored before the confirm box is shown, because the OK
                        // event only carries the store index and DefaultUseItemByGold takes the
                        // function from this field.
                        targetItemFunc = item_info.m_byFunctions;

                        dlg.Set_TextMessage(BUY_TITLE, BUY_MSG, si.m_nItemNum);
                        // m_Idx reaches OnMsgOkUseGold, which unboxes it as a long.
                        dlg.Set_BtnOkEvent(OnMsgOkUseGold, si.m_Idx);
                        dlg.Show();
                    }
                }
            }
        }
        else
        {
            // 재료는 바로 구매
            STORE_ITEM si = NrTSingleton<StoreManager>.Instance.GetItemByKind((int)itemKind);
            if (si != null)
            {
                MsgBox_BuyItem_Dlg Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG, string.Empty);
                if (Dlg != null)
                {
                    Dlg.SetData(si);
                }
            }
        }
	}

    /// <summary>
    /// Handles voucher rows. Both branches check the 700001 balance first and open the top-up
    /// dialog with the shortfall when it is too low.
    /// </summary>
    void OnClickUseGoldStoreItem(UITextButton obj)
    {
        long storeItemId = (long)obj.data;
        // The data is the store id set in SetScrollItem.
        var itemVoucherData = StoreManager.Instance.GetItemVoucherDataFromItemID(storeItemId);
        if (itemVoucherData == null)
            return;

        long itemUnique = itemVoucherData.i32ItemUnique;

        if (Plugin_Item.Is_Material(itemUnique) == true)
        {
            // 재료는 바로 구매
            var storeItemData = NrTSingleton<StoreManager>.Instance.GetStoreItemData(storeItemId);
            if (storeItemData == null)
                return;

            if (Common_Item.GetItemNum(700001) < storeItemData.i32ItemNum)
            {
                MsgBox_BuyGold_Dlg.OpenDlg(storeItemData.i32ItemNum - Common_Item.GetItemNum(700001));
            }
            else
            {
                // Materials open the purchase dialog directly, using the store entry found by the
                // same id.
                STORE_ITEM store_item = NrTSingleton<StoreManager>.Instance.GetStore((int)storeItemId);
                if (store_item != null)
                {
                    MsgBox_BuyItem_Dlg Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG, string.Empty);
                    if (Dlg != null)
                    {
                        Dlg.SetData(store_item);
                    }
                }
            }
        }
        else
        {
            var storeItemData = NrTSingleton<StoreManager>.Instance.GetStoreItemData(storeItemId);
            if (storeItemData == null)
                return;

            if (Common_Item.GetItemNum(700001) < storeItemData.i32ItemNum)
            {
                MsgBox_BuyGold_Dlg.OpenDlg(storeItemData.i32ItemNum - Common_Item.GetItemNum(700001));
            }
            else
            {
                // 구매 재확인 팝업
                MsgBox_Buy_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
                if (dlg != null)
                {
                    string BUY_TITLE = NrTSingleton<TableText>.Instance.GetTextByInterface("811"); //다이아 구매
                    string BUY_MSG = NrTSingleton<TableText>.Instance.GetTextByInterface("812");
                    string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref BUY_MSG, BUY_MSG, "itemname", itemName);

                    // For other items the confirm box is filled the same way as in OnClickUseGold,
                    // and targetItemFunc is stored before it is shown.
                    STORE_ITEM si = NrTSingleton<StoreManager>.Instance.GetStore((int)storeItemId);
                    if (si != null)
                    {
                        Item_Total_Info item_info = Item_Total_Manager.Get_Instance().Get_Value(itemUnique);
                        if (item_info == null)
                        {
                            dlg.Close();
                            return;
                        }

                        targetItemFunc = item_info.m_byFunctions;

                        dlg.Set_TextMessage(BUY_TITLE, BUY_MSG, si.m_nItemNum);
                        dlg.Set_BtnOkEvent(OnMsgOkUseGold, si.m_Idx);
                        dlg.Show();
                    }
                }
            }
        }

    }

    void OnClickUseItem(UITextButton obj)
    {
        // The data is the item kind set on the use button in SetScrollItem.
        long kind = (long)obj.data;

        if (UseItem != null)
        {
            UseItem(kind);
            // The button-click event is only raised when a UseItem handler exists.
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CUSTOMUSERITEM_DLG, "BT_itemuse", null);
        }
    }

    void OnMsgOkUseGold(object obj)
    {
        // This is the boxed value given to Set_BtnOkEvent, and it must be a long for the unboxing
        // to succeed.
        long storeIdx = (long)obj;  // 상점 인덱스

        if (UseItemByGold != null)
        {
            UseItemByGold(storeIdx);
        }
    }

    void DefaultUseItem(long kind)
    {
        Plugin_Item.GameItem gi = Common_Item.GetItem(kind);

        // When the item has run out since the row was bound, the list is rebuilt so the row moves
        // to the buy path or drops out.
        if (gi == null || gi.m_nNum <= 0)
        {
            // 소지수량이 0이면 리스트 재설정
            SetListBoxItem();
            return;
        }

        // CheckItemUse is checked only after ownership, so a vetoed item that is no longer owned
        // still triggers the rebuild.
        if (CheckItemUse != null && CheckItemUse(kind) == true)
            return;

        Item_Total_Info item_info = Item_Total_Manager.Get_Instance().Get_Value(kind);
        if (item_info == null)
            return;

        // When IsShowToolTip is false, using an item through the default handler does nothing
        // visible.
        if (IsShowToolTip)
        {
            Inventory_Tooltip_Dlg item = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);
            if (item != null)
            {
                item.SetItemInfo(gi, true);
            }
        }
    }

    void DefaultUseItemByGold(long storeIdx)
    {
        // Uses targetItemFunc from the most recent confirm box, so its value depends on which buy
        // button opened that box.
        Common_Item.Item_UseByFunc(targetItemFunc, 700001, 0, storeIdx, 0);
    }

    public void CloseAnimation()
    {
        Close();
    }
}
