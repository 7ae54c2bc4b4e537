/*
 * Shows an exchange shop where goods are bought with up to four kinds of materials, split across
 * three category tabs. Picking a tab resets paging and sends a request for 20 entries. SetData
 * takes each page, turns goods indexes into shop data and feeds a recycling scroll view, whose
 * binding callback SetScrollItem fills each row. An exchange click asks for confirmation, records
 * the row index and sends the exchange request. RefreshData then applies the returned stock to
 * that row and rechecks materials, while Update marks expired goods in the limited-time tab.
 */
using GAME;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Teldetec.Memory;
using PROTOCOL.GAME;
using UnityEngine;

public class Trade_ExchangeShop_Dlg : Form, IUpdateable
{
    private enum ExchangeListComponent : int
    {
        GoodsNameLabel = 1, // Prefab - La_ItemName
        LimitedTimeLabel = 2, // Prefab - La_schedule,
        StockLabel = 4, // Prefab - La_Inventory,
        ExchangeButton = 5, // Prefab - BT_Exchange
        GoodsImage = 7, // Prefab - DT_Goods_Image
        GoodsCountLabel = 8, // Prefab - La_Goods_Number
        GoodsButton = 9, // Prefab - BT_Goods
        FirstMaterialBg = 10, // DT_img_1
        FirstMaterialImage = 14, // DT_img_1
        FirstMaterialCountLabel = 18, // La_Item_1
        FirstMaterialButton = 22, // BT_Item_1
        FirstStarImage = 26, // DT_Star_1
        GoodsLevel = 31
    }

  /// <summary>
  /// Stored in LastRequestListStartIndex once a page comes back empty. RequestData then sends
  /// nothing until paging is reset.
  /// </summary>
  private const int GOODS_LIST_END = -1;
  /// <summary>
  /// An expireTime with this value is never marked as expired by UpdateLimitedTimeComponents.
  /// </summary>
  private const long GOODS_SELL_TIME_OVER = -1L;

  private BindScrollView GoodsListBox;
  private UILabel LB_EmptyList;

  /// <summary>
  /// Current tab. OnClickTab reloads only when the clicked tab differs from it.
  /// </summary>
  private GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE CategoryTab;
  /// <summary>
  /// List index of the row last confirmed for exchange. RefreshData uses it to find the row whose
  /// stock to update.
  /// </summary>
  private int SelectedItemIndex;
  /// <summary>
  /// Start index for the next page request, or GOODS_LIST_END once no more pages exist.
  /// </summary>
  private int LastRequestListStartIndex;
  /// <summary>
  /// True when the next SetData should replace the list instead of appending to it.
  /// </summary>
  private bool IsGoodsListClear;

  private string StockPerMonthText = string.Empty;
  private string StockPerWeekText = string.Empty;
  private string StockPerDayText = string.Empty;
  private string StockAmountText = string.Empty;
  private string NoLimitationText = string.Empty;

  private string ExchangeMessageBoxTitle = string.Empty;
  private string ExchangeMessageBoxMessage = string.Empty;

  private string TimeFormatText = string.Empty;
  private string TimeOverText = string.Empty;
  private string LevelFormatText = string.Empty;

  /// <summary>
  /// Payload stored on an exchange button and carried through the confirmation box. It holds the
  /// row index for the later refresh and the goods index sent in the request.
  /// </summary>
  private struct GoodsIntents
  {
    public int ListIndex;
    public long GoodsIndex;
  }

  /// <summary>
  /// One row of the scroll view. The binding callback and the refresh methods read it back from the
  /// row's clickData.
  /// </summary>
  public class ShopData
  {
    public int startIndex;
    public int goodsCount;
    public long goodIndex;
    public long expireTime;
    public int stockCount;
    public DataExchangeShop data;
  }

  public override void OnInitComponent()
  {
    UITexture bgTexture = GetControl<UITexture>("DT_PubBG");
    Texture2D territory_dock_bg = ResourceCache.LoadFromResources("Texture/Territory/territory_dock_bg") as Texture2D;
    // A missing background only logs a warning, and the dialog is still built.
    if (territory_dock_bg != null)
      bgTexture.mainTexture = territory_dock_bg;
    else
      TsLog.LogWarning("Trade_ExchangeShop_Dlg::Load Fail [territory_dock_bg.png]");

    UITextButton closeBtn = GetControl<UITextButton>("BT_Close");
    closeBtn.Click = delegate(UITextButton obj)
    {
      this.Close();
    };

    UITabBar toolBar = GetControl<UITabBar>("TB_ToolBar");
    // Tab positions 0 to 2 are cast straight to category values in OnClickTab, so the tab order
    // must match the category values.
    toolBar.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2985");
    toolBar.GetTabInfo(0).callback = OnClickTab;
    toolBar.GetTabInfo(1).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("111");
    toolBar.GetTabInfo(1).callback = OnClickTab;
    toolBar.GetTabInfo(2).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2986");
    toolBar.GetTabInfo(2).callback = OnClickTab;
    toolBar.selectIndex = (uint)GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE.eITEM_EXCHANGE_CATEGORY_NORMAL;
    toolBar.UpdateTabMenu();

    UITexture merchantTexture = GetControl<UITexture>("DT_Merchant");
    string bundleName = "bundle/portrait/512/michook_512_mobile_and.assetbundle";

	Texture merchantTex = TsPlatform.Operator.GetTextureAtFile(bundleName);
	// If the portrait cannot be loaded, the texture keeps its layout default.
	if (null != merchantTex)
	{
      merchantTexture.mainTexture = merchantTex;
	}

    GoodsListBox = GetControl<BindScrollView>("NLB_Normal");
	GoodsListBox.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
    // SetScrollItem runs whenever the view binds data to a row, including a recycled row.
    GoodsListBox.OnChange += SetScrollItem;

    LB_EmptyList = GetControl<UILabel>("La_EmptyList");
    LB_EmptyList.enabled = (false);
    LB_EmptyList.text = (NrTSingleton<TableText>.Instance.GetTextByNotify("2513"));
    StockPerMonthText = NrTSingleton<TableText>.Instance.GetTextByInterface("2988");
    StockPerWeekText = NrTSingleton<TableText>.Instance.GetTextByInterface("2989");
    StockPerDayText = NrTSingleton<TableText>.Instance.GetTextByInterface("2990");
    StockAmountText = NrTSingleton<TableText>.Instance.GetTextByInterface("2991");
    NoLimitationText = NrTSingleton<TableText>.Instance.GetTextByInterface("2992");
    ExchangeMessageBoxTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("2993");
    ExchangeMessageBoxMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("2950");
    TimeFormatText = NrTSingleton<TableText>.Instance.GetTextByInterface("2987");
    TimeOverText = NrTSingleton<TableText>.Instance.GetTextByInterface("2962");
    LevelFormatText = NrTSingleton<TableText>.Instance.GetTextByInterface("155");
  }

  public override void OnInitData()
  {
  }

  public override void OnShow()
  {
    GoodsListBox.depth = (container.depth);
  }

  public override void OnHide()
  {
  }

  public override void OnEnter()
  {
    UITabBar toolBar = GetControl<UITabBar>("TB_ToolBar");
    toolBar.Clk_TabBtn((uint)GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE.eITEM_EXCHANGE_CATEGORY_NORMAL);
  }

  public override void OnClose()
  {
  }

  public override void OnRefresh()
  {
  }

  public void Update()
  {
    // Only deadline states are refreshed here. Materials and stock change through
    // RefreshMaterialsData and RefreshData.
    UpdateLimitedTimeComponents();
  }

  public void OnClickToolBar(uint index)
  {
    UITabBar category = GetControl<UITabBar>("TB_ToolBar");
    category.Clk_TabBtn(index);
  }

  private void OnClickTab(uint index)
  {
    GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE category = (GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE)index;
    // Reselecting the current tab does nothing. A new tab resets paging and clears the list when
    // the next page arrives.
    if (category != CategoryTab)
    {
      CategoryTab = category;
      IsGoodsListClear = true;
      LastRequestListStartIndex = 0;
      RequestData(CategoryTab);
    }
  }

  private void OnClickItemTooltip(UITextButton obj)
  {
    Inventory_Tooltip_Dlg dlgTooltip = container.Open_SubForm<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);

    if (dlgTooltip != null)
    {
      // Tooltip buttons carry the item unique as a boxed long, set in SetScrollItem for both goods
      // buttons and material buttons.
      long itemUnique = (long)obj.data;
      dlgTooltip.SetItemInfo(itemUnique);
    }
  }

  private void OnClickExchange(UITextButton obj)
  {
    GoodsIntents intents = (GoodsIntents)obj.data;
    // The intents travel as the message box's state object and come back to the yes handler.
    MsgBoxUI.Create(OnClickExchangeMessageBoxYes, intents, ExchangeMessageBoxTitle, ExchangeMessageBoxMessage, eMsgType.MB_OK_CANCEL);
  }

  private void OnClickExchangeMessageBoxYes(MsgBoxUI msgBox, object obj)
  {
    GoodsIntents intents = (GoodsIntents)obj;
    // Stored so RefreshData can later update this row's stock.
    SelectedItemIndex = intents.ListIndex;

    C2GS_ITEM_EXCHANGE_REQ req = new C2GS_ITEM_EXCHANGE_REQ();
    req.GoodsIdx = intents.GoodsIndex;
    SendPacket.GetInstance().SendObject(ePACKET_ID.C2GS_ITEM_EXCHANGE_REQ, req);
  }

  private void OnScrollEndGoodsList(UITextButton obj)
  {
    // Appends the next page instead of replacing the list.
    IsGoodsListClear = false;
    RequestData(CategoryTab);
  }

  public void RequestFirstData(GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE category)
  {
    IsGoodsListClear = true;
    LastRequestListStartIndex = 0;

    RequestData(category);
  }

  private void RequestData(GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE category)
  {
    // Once the list end is reached, further scroll-end events send nothing.
    if (LastRequestListStartIndex != GOODS_LIST_END)
    {
      C2GS_ITEM_EXCHANGE_LIST_GET_REQ req = new C2GS_ITEM_EXCHANGE_LIST_GET_REQ();
      req.TabType = (int)category;
      // Pages are fixed at 20 entries.
      req.ListItemCount = 20;
      req.ListStartIndex = LastRequestListStartIndex;
      SendPacket.GetInstance().SendObject(ePACKET_ID.C2GS_ITEM_EXCHANGE_LIST_GET_REQ, req);
      LoadingSpin_Dlg.Show_LoadingSpin(true);
    }
  }

  public void SetData(int startIndex, int goodsCount, long[] goodIndexes, long[] expireTimes, int[] stockCount)
  {
    // Example: a first page of 20 from index 0 sets the next start to 20, a following page of 7
    // sets it to 27, and an empty page marks the end.
    if (goodsCount == 0)
      LastRequestListStartIndex = GOODS_LIST_END;
    else
      LastRequestListStartIndex = startIndex + goodsCount;

    if (IsGoodsListClear)
      GoodsListBox.Clear();

    // Goods unknown to ExchangeShopManager are skipped, but the next start index above still
    // counts them, so paging follows the request indexes. The three arrays need at least
    // goodsCount entries.
    for (int i = 0; i < goodsCount; ++i)
    {
      DataExchangeShop item = NrTSingleton<ExchangeShopManager>.Instance.GetExchangeShop(goodIndexes[i]);
      if (item != null)
      {
        ShopData data = new ShopData();
        data.expireTime = expireTimes[i];
        data.startIndex = startIndex;
        data.stockCount = stockCount[i];
        data.goodsCount = goodsCount;
        data.goodIndex = goodIndexes[i];
        data.data = item;
        GoodsListBox.AddItem(data);
      }
    }

    GoodsListBox.Repostiion();
    // over empty list setting
    if (0 >= goodsCount)
    {
      this.LB_EmptyList.enabled = (true);
    }
    else
    {
      this.LB_EmptyList.enabled = (false);
    }
  }

  void SetScrollItem(LoopBaseItem _item, object _data)
  {
    // Stored first so the deadline check and the material refresh can read the ShopData back from
    // the row.
    _item.clickData = _data;
    ShopData shopData = _data as ShopData;

    DataExchangeShop Data = shopData.data;
    int ListIndex = _item.index;

    string message = string.Empty;
    UILabel limitedTimeLabel = _item.Get<UILabel>("La_schedule");
    // The deadline label appears only in the limited-time tab, and UpdateLimitedTimeComponents
    // checks its active state before touching it.
    if (CategoryTab != GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE.eIETM_EXCHANGE_CATEGORY_LIMITED_TIME)
    {
      limitedTimeLabel.gameObject.SetActive(false);
    }
    else
    {
      limitedTimeLabel.gameObject.SetActive(true);
      NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, TimeFormatText, "num", Plugin_Common.GetDueDatetoString_YMDH(shopData.expireTime));
      limitedTimeLabel.text = message;
    }

    string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(Data.GoodsUnique);
    _item.Get<UILabel>("La_ItemName").text = itemName;
    _item.Get<UITexture>("DT_Goods_Image").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(Data.GoodsUnique);
    _item.Get<UILabel>("La_Goods_Number").text = "x" + Data.GoodsCount.ToString("n0");
    UITextButton button = _item.Get<UITextButton>("BT_Goods");
    button.data = Data.GoodsUnique;
    button.Click = OnClickItemTooltip;

    UILabel itemLevel = _item.Get<UILabel>("La_Goods_Level");
    // A goods level of zero or below hides the level label.
    if (0 < Data.GoodsLevel)
    {
      itemLevel.gameObject.SetActive(true);
      NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, LevelFormatText, "GLV", Data.GoodsLevel);
      itemLevel.text = message;
    }
    else
    {
      itemLevel.gameObject.SetActive(false);
    }

    bool isDrawStar = Plugin_Item.Is_NeedDrawStar(Data.GoodsUnique);
    int grade = Item_Total_Manager.Get_Instance().Get_Rank(Data.GoodsUnique);

    // Five stars are drawn. The first grade stars are filled and the rest show the empty sprite,
    // so grade 3 fills stars 1 to 3 and leaves 4 and 5 empty. Items that need no stars hide all
    // five.
    for (int i = 0; i < 5; ++i)
    {
      UISprite star = _item.Get<UISprite>(string.Format("DT_Star_{0}", i + 1));
      star.gameObject.SetActive(isDrawStar);

      if (true == isDrawStar)
      {
        if (i < grade)
        {
          star.spriteName = "Win_I_Star";
        }
        else
        {
          star.spriteName = "Win_I_StarBG";
        }

        // The atlas is chosen from the sprite name just set.
        star.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(star.spriteName);
      }
    }

    message = GetStockText(Data.LimitedType, shopData.stockCount);
    _item.Get<UILabel>("La_Inventory").text = message;

    bool buyPossible = true;
    // Four material slots: slot n uses layer n and the controls whose names end in n. A material
    // unique of 0 hides the slot, and a shortfall in any shown slot blocks the purchase.
    for (int offsetNum = 0; offsetNum < 4; ++offsetNum)
    {
      int componentOffset = offsetNum + 1;
      long itemUnique = Data.NeedMaterialUniques[offsetNum];

      if (0 != itemUnique)
      {
        _item.SetShowLayer(componentOffset, true);

        UITexture materialsItemIcon = _item.Get<UITexture>(string.Format("DT_img_{0}", componentOffset));
        materialsItemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemUnique);

        UITextButton materialsItemButton = _item.Get<UITextButton>(string.Format("BT_Item_{0}", componentOffset));
        materialsItemButton.data = itemUnique;
        materialsItemButton.Click = OnClickItemTooltip;

        // Compares owned against needed. For example, owning 3 of 5 shows "3 / 5", greys the icon
        // and disables the exchange.
        int materialsItemCount = Common_Item.GetItemNum(itemUnique);
        int needMaterialsCount = Data.NeedMaterialCounts[offsetNum];

        if (materialsItemCount < needMaterialsCount)
        {
          materialsItemIcon.color = Color.gray;
          buyPossible = false;
        }
        else
        {
          materialsItemIcon.color = Color.white;
        }

        _item.Get<UILabel>(string.Format("La_Item_{0}", componentOffset)).text = materialsItemCount + " / " + needMaterialsCount;
      }
      else
      {
        _item.SetShowLayer(componentOffset, false);
      }
    }

    UITextButton exhangeButton = _item.Get<UITextButton>("BT_Exchange");
    // With limited stock, a stock count of 0 disables the button even when materials are
    // enough.
    if (buyPossible && (ExchangeShopManager.LimitedType.None == Data.LimitedType || 0 != shopData.stockCount))
    {
      exhangeButton.isEnabled = true;
      // The intents record this row's index and its goods index for the confirmation flow.
      GoodsIntents intents = new GoodsIntents();
      intents.ListIndex = ListIndex;
      intents.GoodsIndex = shopData.goodIndex;
      exhangeButton.data = intents;
      exhangeButton.Click = OnClickExchange;
    }
    else
    {
      exhangeButton.isEnabled = false;
    }
  }

  private void UpdateLimitedTimeComponents()
  {
    if (CategoryTab == GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE.eIETM_EXCHANGE_CATEGORY_LIMITED_TIME)
    {
      // Only rows currently held by the scroll view are checked.
      for (int i = 0; i < GoodsListBox.loopManager.itemScripts.Count; ++i)
      {
        LoopBaseItem item = GoodsListBox.loopManager.itemScripts[i] as LoopBaseItem;
        UILabel limitedTime = item.Get<UILabel>("La_schedule");

        // Rows bound while another tab was active keep the label hidden, so they are skipped.
        if (limitedTime.gameObject.activeSelf)
        {
          ShopData shopData = (ShopData)item.clickData;
          long limitedTimeValue = shopData.expireTime;

          // Expired goods get the time-over text and a disabled button. The check runs on every
          // Update, so these are set again each time.
          if (limitedTimeValue < Plugin_Common.GetCurTime() && GOODS_SELL_TIME_OVER != limitedTimeValue)
          {
            limitedTime.text = TimeOverText;
            UITextButton exchangeButton = item.Get<UITextButton>("BT_Exchange");
            exchangeButton.isEnabled = false;
          }
        }
      }
    }
  }

  public void RefreshMaterialsData()
  {
    // Re-reads owned material counts for every held row, so the counts reflect the inventory after
    // an exchange.
    for (int i = 0; i < GoodsListBox.loopManager.itemScripts.Count; ++i)
    {
      bool buyPossible = true;
      LoopBaseItem item = GoodsListBox.loopManager.itemScripts[i] as LoopBaseItem;

      for (int offsetNum = 0; offsetNum < 4; ++offsetNum)
      {
        int componentOffset = offsetNum + 1;
        UILabel materialsCount = item.Get<UILabel>(string.Format("La_Item_{0}", componentOffset));

        // Slots are picked by whether their count label is active.
        if (materialsCount.gameObject.activeSelf)
        {
          UITexture materialsItemIcon = item.Get<UITexture>(string.Format("DT_img_{0}", componentOffset));
          ShopData shopData = (ShopData)item.clickData;
          long itemUnique = shopData.data.NeedMaterialUniques[offsetNum];

          int needMaterialsCount = shopData.data.NeedMaterialCounts[offsetNum];
          int materialsItemCount = Common_Item.GetItemNum(itemUnique);

          materialsCount.text = materialsItemCount + " / " + needMaterialsCount;

          if (materialsItemCount < needMaterialsCount)
          {
            materialsItemIcon.color = Color.gray;
            buyPossible = false;
          }
          else
          {
            materialsItemIcon.color = Color.white;
          }
        }
      }

      UITextButton exhangeButton = item.Get<UITextButton>("BT_Exchange");
      // Materials can only turn a button off here, so disabling at zero stock or after the
      // deadline check stays.
      exhangeButton.isEnabled = exhangeButton.isEnabled && buyPossible;
    }
  }

  public void RefreshData(long goodsIndex, int stockCount)
  {
    DataExchangeShop data = NrTSingleton<ExchangeShopManager>.Instance.GetExchangeShop(goodsIndex);
    if (data != null)
    {
      // Unlimited goods have no stock text to update, so only the notice and the material refresh
      // apply to them.
      if (ExchangeShopManager.LimitedType.None != data.LimitedType)
      {
        for (int i = 0; i < GoodsListBox.loopManager.itemScripts.Count; ++i)
        {
          LoopBaseItem item = GoodsListBox.loopManager.itemScripts[i] as LoopBaseItem;
          // The row is found by the index stored at confirmation. If that row is not among the
          // held rows, no row changes.
          if (item.index == SelectedItemIndex)
          {
            item.Get<UILabel>("La_Inventory").text = GetStockText(data.LimitedType, stockCount);

            // No stock left disables the button, the same rule SetScrollItem applies.
            if (0 == stockCount)
            {
              UITextButton exhangeButton = item.Get<UITextButton>("BT_Exchange");
              exhangeButton.isEnabled = false;
            }
          }
        }
      }

      // A purchase notice names the goods and their count and plays a sound. Materials are then
      // rechecked, since the exchange required them.
      DLG_Notify_Message_mobile notifyMessage = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
      if (notifyMessage != null)
      {
        string str = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("748"), "buyitem", Item_Total_Manager.Get_Instance().GetItemNameByItemID(data.GoodsUnique), "buynum", data.GoodsCount);
        notifyMessage.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, str, (int)data.GoodsUnique);
        NrSound.ImmedatePlay("UI_SFX", "DOMESTIC", "MISSION_COMPLETE");
      }
      
      RefreshMaterialsData();
    }
  }

  private string GetStockText(ExchangeShopManager.LimitedType limitedType, int stockCount)
  {
    string stockText = string.Empty;
    // Amount and Event share one text, and an unmatched type returns an empty string.
    switch (limitedType)
    {
      case ExchangeShopManager.LimitedType.None:
        stockText = NoLimitationText;
        break;
      case ExchangeShopManager.LimitedType.Month:
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref stockText, StockPerMonthText, "num", stockCount);
        break;
      case ExchangeShopManager.LimitedType.Week:
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref stockText, StockPerWeekText, "num",  stockCount);
        break;
      case ExchangeShopManager.LimitedType.Day:
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref stockText,StockPerDayText, "num", stockCount);
        break;
      case ExchangeShopManager.LimitedType.Amount:
      case ExchangeShopManager.LimitedType.Event:
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref stockText, StockAmountText, "num", stockCount);
        break;
      default:
        break;
    }

    return stockText;
  }
}
