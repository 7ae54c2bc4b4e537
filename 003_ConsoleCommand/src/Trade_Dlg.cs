/*
 * Runs a trade dialog with eight item slots, the player's gold and resource counts, a free or paid
 * refresh button and an auto-refresh countdown, all read from TradeManager. OnInitComponent finds
 * the controls in three layer passes. Each frame, Update polls TradeManager's two rebuild flags
 * and, when one is set, SetDlg rewrites the labels, refresh controls and slots, then calls
 * SettingItemDone. A slot's buy click records the slot index and either asks for confirmation or
 * offers to buy the missing currency. Refresh sends a request packet, after a confirmation box
 * when the refresh costs something.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trade_Dlg : Form, IUpdateable
{
	private enum eBUYTYPE
	{
		GOLD = 0,
		RICE = 1,
		WOOD = 2,
		COPPER = 3,
		IRON = 4,
	}

	private enum eNewListBoxItem
	{
		DT_ITEMBG = 0,
		DT_Item = 1,
		DT_ItemOpBG = 2,
		La_ItemOp = 3,
		La_ItemName = 4,
		BT_Purchase = 5,
		DT_NeedItem = 6,
		La_Price = 7,
		La_Price03 = 8,
		La_Price02 = 9,
		DT_ArrowPrice = 10,
		DT_Sale = 11,
		La_ItemNum = 12,
	}

	private UITexture m_DT_PubBG;

	private UITextButton m_BT_Close;

	private UITextButton m_BT_Refresh;

	private UILabel m_La_RemainTime02;

	private UILabel m_La_Refresh;

	private UISprite m_DT_GoldIcon1;

	private UILabel m_La_GoldNum;

	private UITexture m_DT_Merchant;

	private UITextButton m_BT_GoldBuy;

	private UILabel m_La_GoldRemain;

	private UITextButton m_BT_RiceBuy;

	private UILabel m_La_RiceRemain;

	private UITextButton m_BT_WoodBuy;

	private UILabel m_La_WoodRemain;

	private UITextButton m_BT_CopperBuy;

	private UILabel m_La_CopperRemain;

	private UITextButton m_BT_IronBuy;

	private UILabel m_LaIronrRemain;

	private UITextButton m_BT_Refresh_FREE;

	private UIGrid m_grid;

	/// <summary>
	/// Eight matches the fixed slot count used by RefreshPrice.
	/// </summary>
	private GameObject[] itemList = new GameObject[8];

	/// <summary>
	/// Filled with each slot's background sprite by SetNLBItem, so the spin methods only find
	/// sprites after RefreshPrice has run at least once.
	/// </summary>
	public UISprite[] arrItemBG = new UISprite[8];

	/// <summary>
	/// Stays -1 until a slot's buy button is clicked, after which it holds that slot's index (0 to
	/// 7).
	/// </summary>
	public int selectItemIndex = -1;

	public override void OnInitComponent()
	{
		SetLayer0();
		SetLayer1();
		SetLayer2();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// The opening voice line pairs with the closing one requested in OnClose.
		TsAudioManager.Container.RequestAudioClip("VOICE", "NPC", "MICHOOK_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		TsAudioManager.Container.RequestAudioClip("VOICE", "NPC", "MICHOOK_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public override void OnRefresh()
	{
	}

	private void SetLayer0()
	{
		m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
		Texture2D texture = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/Territory/territory_dock_bg") as Texture2D;
		// The background keeps its existing texture when the resource fails to load.
		if (texture != null)
		{
			m_DT_PubBG.mainTexture = texture;
		}
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_BT_Close.Click = delegate
		{
			Close();
		};
		m_grid = GetControl<UIGrid>("Grid");
	}

	private void SetLayer1()
	{
		m_BT_Refresh = GetControl<UITextButton>("BT_Refresh");
		m_BT_Refresh.Click = OnClick_Refresh;
		m_La_RemainTime02 = GetControl<UILabel>("La_RemainTime02");
		m_La_Refresh = GetControl<UILabel>("La_Refresh");
		m_DT_GoldIcon1 = GetControl<UISprite>("DT_GoldIcon1");
		m_La_GoldNum = GetControl<UILabel>("La_GoldNum");
		m_DT_Merchant = GetControl<UITexture>("DT_Merchant");
		Texture merchantTexture = GetMerchantTexture("michook");
		if (merchantTexture != null)
		{
			m_DT_Merchant.mainTexture = merchantTexture;
		}
	}

	private void SetLayer2()
	{
		m_BT_GoldBuy = GetControl<UITextButton>("BT_GoldBuy");
		// The gold button carries an eBUYTYPE value and goes to the store, while the four resource
		// buttons below carry item uniques that match those read in SetResourceData.
		m_BT_GoldBuy.data = eBUYTYPE.GOLD;
		m_BT_GoldBuy.Click = OnClick_BuyResource;
		m_La_GoldRemain = GetControl<UILabel>("La_GoldRemain");
		m_BT_RiceBuy = GetControl<UITextButton>("BT_RiceBuy");
		m_BT_RiceBuy.data = 600001;
		m_BT_RiceBuy.Click = OnClickBuyResourceSlide;
		m_La_RiceRemain = GetControl<UILabel>("La_RiceRemain");
		m_BT_WoodBuy = GetControl<UITextButton>("BT_WoodBuy");
		m_BT_WoodBuy.data = 600011;
		m_BT_WoodBuy.Click = OnClickBuyResourceSlide;
		m_La_WoodRemain = GetControl<UILabel>("La_WoodRemain");
		m_BT_CopperBuy = GetControl<UITextButton>("BT_CopperBuy");
		m_BT_CopperBuy.data = 600021;
		m_BT_CopperBuy.Click = OnClickBuyResourceSlide;
		m_La_CopperRemain = GetControl<UILabel>("La_CopperRemain");
		m_BT_IronBuy = GetControl<UITextButton>("BT_IronBuy");
		m_BT_IronBuy.data = 600031;
		m_BT_IronBuy.Click = OnClickBuyResourceSlide;
		m_LaIronrRemain = GetControl<UILabel>("La_IronrRemain");
		m_BT_Refresh_FREE = GetControl<UITextButton>("BT_Refresh_FREE");
		m_BT_Refresh_FREE.Click = OnClick_Refresh;
		// Runs here because the remain labels it writes are only looked up earlier in this same
		// method.
		SetResourceData();
	}

	public void Update()
	{
		// Because of the else-if, at most one rebuild happens per frame even when both flags are
		// set.
		if (TradeManager.NeedSettingItem())
		{
			SetDlgWithSpin();
		}
		else if (TradeManager.NeedSettingItemAfterBuy())
		{
			SetDlgWithSpin(isBuyAfter: true);
		}
		// After the end tick passes, the label is no longer written and keeps its last text.
		if (!Plugin_Common.Is_End_Time(TradeManager.GetAutoRefreshEndTick()))
		{
			long remainSeconds = Plugin_Common.Ticks_To_LossSecond(TradeManager.GetAutoRefreshEndTick());
			m_La_RemainTime02.text = Plugin_Common.CustomConvertTime_Ing(remainSeconds);
		}
	}

	public void SetDlg(bool isSpinMode = false)
	{
		// Resource counts are written first so that the refresh controls and slot prices all show
		// the same state. SettingItemDone then clears the flag, which stops Update from rebuilding
		// again on the next frame.
		SetResourceData();
		SetUI();
		RefreshPrice();
		TradeManager.SettingItemDone();
	}

	public void SetDlgWithSpin(bool isBuyAfter = false)
	{
		SetDlg(isSpinMode: true);
	}

	private void SpinCallback(int param)
	{
		// Attached only to the last spinning card, so the dialog is rebuilt once after a spin
		// sequence rather than once per card.
		SetDlg(isSpinMode: true);
	}

	public void SetResourceData()
	{
		// 700001 is the unique for the gold bar, which SetNLBItem and OnClick_BuyItem also test
		// for.
		m_La_GoldRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700001L));
		m_La_RiceRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600001L));
		m_La_WoodRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600011L));
		m_La_CopperRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600021L));
		m_LaIronrRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600031L));
	}

	public void RefreshPrice()
	{
		int[] itemUniqueArr = TradeManager.GetItemUniqueArr();
		List<Transform> childList = m_grid.GetChildList();
		// Assumes the grid has at least eight children, each holding a DataBindContext; fewer
		// children would make the list access throw.
		for (int i = 0; i < 8; i++)
		{
			DataBindContext componentInChildren = childList[i].GetComponentInChildren<DataBindContext>();
			SetNLBItem(componentInChildren, i);
		}
	}

	public void SingleCardSpine()
	{
		// Needs a slot to have been selected first, because the initial -1 index makes this array
		// access throw.
		if (arrItemBG[selectItemIndex] != null)
		{
			SpinThis(arrItemBG[selectItemIndex].gameObject, selectItemIndex, isHideBack: false, isLast: true);
		}
	}

	public void AllCardSpine()
	{
		for (int i = 0; i < arrItemBG.Length; i++)
		{
			// Only the final card gets isLast, so just one SpinCallback, and one rebuild, follows
			// the whole sequence.
			if (i == arrItemBG.Length - 1)
			{
				SpinThis(arrItemBG[i].gameObject, selectItemIndex, isHideBack: false, isLast: true);
			}
			else
			{
				SpinThis(arrItemBG[i].gameObject, selectItemIndex, isHideBack: false);
			}
		}
	}

	private void SetNLBItem(DataBindContext context, int index)
	{
		UISprite slotBg = context.Get<UISprite>("DT_ITEMBG");
		// Cached here for SingleCardSpine and AllCardSpine, which spin these sprites later.
		arrItemBG[index] = slotBg;
		UISprite optionBg = context.Get<UISprite>("DT_ItemOpBG");
		UITexture itemIcon = context.Get<UITexture>("DT_Item");
		UILabel optionLabel = context.Get<UILabel>("La_ItemOp");
		UILabel nameLabel = context.Get<UILabel>("La_ItemName");
		UITextButton purchaseButton = context.Get<UITextButton>("BT_Purchase");
		UISprite needItemIcon = context.Get<UISprite>("DT_NeedItem");
		UILabel priceLabel = context.Get<UILabel>("La_Price");
		UILabel viewCashLabel = context.Get<UILabel>("La_Price02");
		UILabel needPriceLabel = context.Get<UILabel>("La_Price03");
		UISprite arrowSprite = context.Get<UISprite>("DT_ArrowPrice");
		UITexture saleTexture = context.Get<UITexture>("DT_Sale");
		UILabel itemNumLabel = context.Get<UILabel>("La_ItemNum");
		slotBg.spriteName = TradeManager.GetSlotTexture(index);
		// The atlas is looked up from the sprite name, because slot sprites can live in different
		// atlases.
		slotBg.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(slotBg.spriteName);
		itemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(TradeManager.GetItemUnique(index));
		// The option line shows only for material items whose content language index parses to a
		// value above zero. Every other item hides both the option background and its label.
		if (Plugin_Item.Get_Item_Area(TradeManager.GetItemUnique(index)) == Plugin_Item.E_ITEM_AREA.MATERIAL)
		{
			// int.Parse throws when the stored index is not numeric.
			if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(TradeManager.GetItemUnique(index))) > 0)
			{
				optionBg.gameObject.SetActive(true);
				optionLabel.gameObject.SetActive(true);
				string optionText = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(TradeManager.GetItemUnique(index)), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(TradeManager.GetItemUnique(index)));
				// The text color code 1107 is put in front of the option text.
				optionText = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1107")}{optionText}";
				optionLabel.text = optionText;
			}
			else
			{
				optionBg.gameObject.SetActive(false);
				optionLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			optionBg.gameObject.SetActive(false);
			optionLabel.gameObject.SetActive(false);
		}
		nameLabel.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(TradeManager.GetItemUnique(index));
		purchaseButton.data = index;
		purchaseButton.Click = OnClick_BuyItem;
		string needItemSprite = string.Empty;
		long needItemUnique = TradeManager.GetNeedItemUnique(index);
		// Uniques not listed here and not 700001 leave the sprite name empty.
		switch (needItemUnique)
		{
		default:
			if (needItemUnique == 700001)
			{
				needItemSprite = "Win_I_Goldbar";
			}
			break;
		case 600001L:
			needItemSprite = "Win_I_RiceIcon";
			break;
		case 600011L:
			needItemSprite = "Win_I_WoodIcon";
			break;
		case 600021L:
			needItemSprite = "Win_I_CopperIcon";
			break;
		case 600031L:
			needItemSprite = "Win_I_IronIcon";
			break;
		}
		needItemIcon.spriteName = needItemSprite;
		needItemIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(needItemIcon.spriteName);
		// A special slot hides the plain price and shows two labels instead, the view cash amount
		// and the needed price. A normal slot shows only the plain price. In both cases the arrow
		// appears only when the price is paid in gold (700001).
		if (TradeManager.GetIsSpecial(index))
		{
			long heldNeedNum = Common_Item.GetItemNum(TradeManager.GetNeedItemUnique(index));
			string priceText = string.Empty;
			// The price gets text color code 1207 in front when the player holds less than it, for
			// example holding 300 against a price of 500.
			priceText = ((heldNeedNum >= TradeManager.GetNeedItemNum(index)) ? Plugin_Common.Decimal_Number_Format(TradeManager.GetNeedItemNum(index)) : $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1207")}{Plugin_Common.Decimal_Number_Format(TradeManager.GetNeedItemNum(index))}");
			priceLabel.gameObject.SetActive(false);
			viewCashLabel.gameObject.SetActive(true);
			needPriceLabel.gameObject.SetActive(true);
			if (needItemUnique != 700001)
			{
				arrowSprite.gameObject.SetActive(false);
			}
			else
			{
				arrowSprite.gameObject.SetActive(true);
			}
			viewCashLabel.text = Plugin_Common.Decimal_Number_Format(TradeManager.GetViewCash(index));
			needPriceLabel.text = priceText;
		}
		else
		{
			long heldNeedNum = Common_Item.GetItemNum(TradeManager.GetNeedItemUnique(index));
			string priceText = string.Empty;
			priceText = ((heldNeedNum >= TradeManager.GetNeedItemNum(index)) ? Plugin_Common.Decimal_Number_Format(TradeManager.GetNeedItemNum(index)) : $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1207")}{Plugin_Common.Decimal_Number_Format(TradeManager.GetNeedItemNum(index))}");
			priceLabel.gameObject.SetActive(true);
			viewCashLabel.gameObject.SetActive(false);
			needPriceLabel.gameObject.SetActive(false);
			if (needItemUnique != 700001)
			{
				arrowSprite.gameObject.SetActive(false);
			}
			else
			{
				arrowSprite.gameObject.SetActive(true);
			}
			priceLabel.text = priceText;
		}
		string itemNumFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("745");
		string ret = string.Empty;
		// Fills the itemnum placeholder in interface text 745, and the result is shown with an x
		// in front.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref ret, itemNumFormat, "itemnum", Plugin_Common.Number_Format(TradeManager.GetItemNum(index)));
		itemNumLabel.text = $"x{ret}";
	}

	private void SetUI()
	{
		// Three refreshes are free. With a count of 2, the free button shows 1 remaining and the
		// paid controls stay hidden. From a count of 3 on, the paid button and its gold cost are
		// shown instead.
		if (TradeManager.GetRefreshCount() < 3)
		{
			string refreshFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("517");
			string ret = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref ret, refreshFormat, "count", 3 - TradeManager.GetRefreshCount());
			m_BT_Refresh_FREE.text = ret;
			m_BT_Refresh_FREE.gameObject.SetActive(true);
			m_BT_Refresh.gameObject.SetActive(false);
			m_La_Refresh.gameObject.SetActive(false);
			m_DT_GoldIcon1.gameObject.SetActive(false);
			m_La_GoldNum.gameObject.SetActive(false);
		}
		else
		{
			m_BT_Refresh_FREE.gameObject.SetActive(false);
			m_BT_Refresh.gameObject.SetActive(true);
			m_La_Refresh.gameObject.SetActive(true);
			m_DT_GoldIcon1.gameObject.SetActive(true);
			m_La_GoldNum.gameObject.SetActive(true);
			m_La_GoldNum.text = TradeManager.GetRefreshCost().ToString();
		}
	}

	private void SpinThis(GameObject control, int index, bool isHideBack = true, bool isLast = false)
	{
		if (control == null)
		{
			return;
		}
		// Adds a new UIControlSpin component every time it is called, so repeated spins stack
		// components on the same object.
		UIControlSpin spin = control.AddComponent<UIControlSpin>();
		if (spin != null)
		{
			if (isLast)
			{
				spin.SetDetail_CallBack(SpinCallback);
			}
			// The card's back is drawn from the slot texture at the given index.
			spin.SetDetail_Back(isHideBack, TradeManager.GetSlotTexture(index));
			spin.StartSpin(0.35f);
		}
	}

	private Texture GetMerchantTexture(string merchantName)
	{
		string bundlePath = string.Empty;
		string bundleSuffix = string.Empty;
		// On platforms other than Android and iPhone the suffix stays empty, so the path is just
		// bundle/portrait/512/ followed by the merchant name.
		if (TsPlatform.IsAndroid)
		{
			bundleSuffix = "_512_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			bundleSuffix = "_512_mobile_ios.assetbundle";
		}
		bundlePath = $"bundle/portrait/512/{merchantName}{bundleSuffix}";
		return TsPlatform.Operator.GetTextureAtFile(bundlePath);
	}

	private int GetListBoxIndex(int itemIndex)
	{
		// Four items per list row, for example item 5 falls in row 1 and item 3 in row 0.
		return itemIndex / 4;
	}

	private void OnClick_BuyItem(UITextButton obj)
	{
		if (obj.data == null)
		{
			return;
		}
		// The data is the slot index set by SetNLBItem. It is stored both here and in
		// TradeManager, because the purchase message box reads the selection from TradeManager.
		selectItemIndex = (int)obj.data;
		TradeManager.SetSelectItemIndex(selectItemIndex);
		long itemNum = Common_Item.GetItemNum(TradeManager.GetNeedItemUnique(TradeManager.GetSelectItemIndex()));
		int needItemNum = TradeManager.GetNeedItemNum(TradeManager.GetSelectItemIndex());
		// With enough currency a confirmation box opens. Otherwise a non-gold price opens the
		// resource purchase box for the shortfall, and a gold price opens the gold purchase box.
		if (itemNum >= needItemNum)
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<Trade_BuyItem_MsgBox>(G_ID.TRADE_BUYITEM_MSGBOX, string.Empty)?.SetData();
		}
		else if (TradeManager.GetNeedItemUnique(TradeManager.GetSelectItemIndex()) != 700001)
		{
			MsgBox_BuyResource_Dlg buyResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
			if (buyResourceDlg != null)
			{
				// Passes the shortfall, for example a price of 1000 with 400 held gives 600.
				int itemValue = TradeManager.GetNeedItemNum(TradeManager.GetSelectItemIndex()) - (int)itemNum;
				buyResourceDlg.Set_BuyItem(TradeManager.GetNeedItemUnique(TradeManager.GetSelectItemIndex()), itemValue);
				buyResourceDlg.Set_Tasking(51126);
			}
		}
		else
		{
			MsgBox_BuyGold_Dlg.OpenDlg(needItemNum - Common_Item.GetItemNum(700001L));
		}
	}

	private void OnClick_BuyResource(UITextButton obj)
	{
		// Only the gold button uses this handler. A gold click does nothing while the cash tab is
		// hidden by content limits.
		if (obj.data == null || ((int)obj.data == 0 && !NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap()))
		{
			return;
		}
		Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
		if (storeDlg == null)
		{
			return;
		}
		// Gold opens the store on the cash tab, and any resource type opens it on the material
		// tab.
		switch ((eBUYTYPE)obj.data)
		{
		case eBUYTYPE.GOLD:
			storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
			break;
		case eBUYTYPE.RICE:
		case eBUYTYPE.WOOD:
		case eBUYTYPE.COPPER:
		case eBUYTYPE.IRON:
			storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
			break;
		}
	}

	private void OnClickBuyResourceSlide(UITextButton obj)
	{
		// The data is the resource's item unique, set in SetLayer2.
		int kind = (int)obj.data;
		DLG_CustomUserItem customItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (customItemDlg != null)
		{
			customItemDlg.SetItemListResource(kind);
			// Hands the dialog a check that answers true only when Item_Total_Manager has no value
			// for the given kind.
			customItemDlg.CheckItemUse = CheckItemUse;
		}
	}

	private bool CheckItemUse(long kind)
	{
		if (Item_Total_Manager.Get_Instance().Get_Value(kind) != null)
		{
			return false;
		}
		return true;
	}

	private void OnClick_Refresh(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		// A paid refresh first asks for confirmation, and its OK button calls UseGold with 0. A
		// free refresh calls UseGold straight away.
		if (TradeManager.GetRefreshCost() > 0)
		{
			MsgBox_Buy_Dlg buyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
			if (buyDlg != null)
			{
				string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("636");
				string message = NrTSingleton<TableText>.Instance.GetTextByMessageBox("637");
				buyDlg.Set_TextMessage(title, message, TradeManager.GetRefreshCost());
				buyDlg.Set_BtnOkEvent(UseGold, 0);
				buyDlg.Show();
			}
		}
		else
		{
			UseGold(0);
		}
	}

	private void UseGold(object obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		PROTOCOL.GS_CHAR_TRADE_REFRESH_REQ request = new PROTOCOL.GS_CHAR_TRADE_REFRESH_REQ();
		// Sends the refresh count as this client sees it. The dialog changes no state itself here
		// and only redraws when Update next sees a TradeManager flag.
		request.refreshCount = TradeManager.GetRefreshCount();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_TRADE_REFRESH_REQ, request);
	}
}
