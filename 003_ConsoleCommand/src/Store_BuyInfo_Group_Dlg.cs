/*
 * Shows one cash-store product in a dialog, either as a purchase view or as a post-purchase result
 * view. The static SetBuyInfoDlg and SetBuyResultDlg open the dialog through UIMgr and then fill
 * it. SetBuyInfoDlg first stores the product in the static nowCanBuyItemData, which SetInfo,
 * SetBuyBottom, OnClick_Tab and the per-frame Update read later. Filling runs through
 * SetRetractInfo, SetInfo, SetNLB (the reward list, whose rows SetNLBItem draws) and a bottom
 * section that decides the price display and what the OK button does. Tabs switch between products
 * of one condition group, and buying either sends a bonus-item packet or starts a billing
 * purchase.
 */
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IUpdateable so that Update can refresh the reset-time label each frame while the
/// dialog exists.
/// </summary>
public class Store_BuyInfo_Group_Dlg : Form, IUpdateable
{
	private UILabel m_LB_Title;

	private UITextButton m_BT_Close;

	private UITextButton m_Button_OK;

	private UITexture m_DT_Goods;

	private UITexture m_DT_Goods2;

	private UILabel m_La_DetailTxt;

	private UILabel m_La_Count;

	private BindScrollView m_NLB_ItemList;

	private UISprite m_DT_New;

	private UISprite m_DT_Event;

	private UILabel m_LB_ProductName;

	private UITexture m_DT_ProductBG;

	private UISprite m_DT_ArrowPrice;

	private UISprite m_DT_I_Cash;

	private UILabel m_LB_Price;

	private UILabel m_LB_NoReward;

	private UILabel m_La_Coolingoff;

	private UITextButton m_BT_Link;

	private UITabBar m_TB_Tab;

	private UILabel m_La_Time;

	private UILabel m_LB_SALES02;

	private UILabel m_LB_PriceExplain;

	private UILabel m_LB_OriginPrice;

	/// <summary>
	/// Child widget names inside each reward-list row; SetNLBItem looks them up on the LoopBaseItem
	/// it is handed.
	/// </summary>
	private string DT_nlbBG = "DT_nlbBG";

	private string DT_Icon = "DT_Icon";

	private string LB_ItemName = "LB_ItemName";

	private string LB_ItemNum = "LB_ItemNum";

	private string DT_ItemOpBG = "DT_ItemOpBG";

	private string LB_ItemOp = "LB_ItemOp";

	private string DT_Piece = "DT_Piece";

	private string LB_Itemlevel = "LB_Itemlevel";

	private string DT_Star_0 = "DT_Star_0";

	private string DT_Star_1 = "DT_Star_1";

	private string DT_Star_2 = "DT_Star_2";

	private string DT_Star_3 = "DT_Star_3";

	private string DT_Star_4 = "DT_Star_4";

	/// <summary>
	/// Static, so it outlives any one dialog instance; it holds the product the dialog was opened
	/// for. Tab clicks show other products through SetBuyData but never reassign it, so it stays
	/// the reference point for the group-index comparison in SetBuyBottom.
	/// </summary>
	private static CASHSTORE_ITEM_BASE_DATA nowCanBuyItemData;

	/// <summary>
	/// Last tab index clicked; OnClick_Tab passes it to GetConditionGroup to pick a product in the
	/// opened product's condition group.
	/// </summary>
	private int selectTabIndex;

	public Store_BuyInfo_Group_Dlg()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnHide()
	{
	}

	/// <summary>
	/// Fetches controls grouped by layer. SetLayer2 and SetLayer3 fetch the time and sale labels
	/// that SetInfo fills while switching layers 2 and 3 on or off.
	/// </summary>
	public override void OnInitComponent()
	{
		this.SetLayer0();
		this.SetLayer1();
		this.SetLayer2();
		this.SetLayer3();
	}

	public override void OnInitData()
	{
	}

	public override void OnRefresh()
	{
	}

	public override void OnShow()
	{
		// Re-syncs the list depth with the container each time the dialog is shown, because Init
		// only received the depth at initialisation.
		this.m_NLB_ItemList.depth = base.container.depth;
	}

	private void SetLayer0()
	{
		this.m_LB_Title = base.GetControl<UILabel>("LB_Title");
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		base.SetCloseButton(this.m_BT_Close);
		this.m_Button_OK = base.GetControl<UITextButton>("Button_OK");
		this.m_DT_Goods = base.GetControl<UITexture>("DT_Goods");
		this.m_DT_Goods2 = base.GetControl<UITexture>("DT_Goods2");
		this.m_La_DetailTxt = base.GetControl<UILabel>("La_DetailTxt");
		this.m_La_Count = base.GetControl<UILabel>("La_Count");
		this.m_NLB_ItemList = base.GetControl<BindScrollView>("NLB_ItemList");
		// Init takes the container depth and the GUI layer. OnChange makes SetNLBItem the row
		// renderer, called with a row and its data object, which is the ITEM_CASHVOUCHER_DATA that
		// SetNLB added.
		this.m_NLB_ItemList.isEnableSelect = true;
		this.m_NLB_ItemList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.m_NLB_ItemList.OnChange += new Action<LoopBaseItem, object>(this.SetNLBItem);
		this.m_DT_New = base.GetControl<UISprite>("DT_New");
		this.m_DT_Event = base.GetControl<UISprite>("DT_Event");
		this.m_LB_ProductName = base.GetControl<UILabel>("LB_ProductName");
		this.m_DT_ProductBG = base.GetControl<UITexture>("DT_ProductBG");
		this.m_DT_ArrowPrice = base.GetControl<UISprite>("DT_ArrowPrice");
	}

	private void SetLayer1()
	{
		this.m_DT_I_Cash = base.GetControl<UISprite>("DT_I_Cash");
		this.m_LB_Price = base.GetControl<UILabel>("LB_Price");
		this.m_LB_NoReward = base.GetControl<UILabel>("LB_NoReward");
		this.m_La_Coolingoff = base.GetControl<UILabel>("La_Coolingoff");
		this.m_BT_Link = base.GetControl<UITextButton>("BT_Link");
		this.m_TB_Tab = base.GetControl<UITabBar>("TB_Tab");
		// Seven tabs, indices 0 to 6, get captions from the text table.
		this.m_TB_Tab.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2232");
		this.m_TB_Tab.GetTabInfo(1).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2233");
		this.m_TB_Tab.GetTabInfo(2).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2234");
		this.m_TB_Tab.GetTabInfo(3).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2235");
		this.m_TB_Tab.GetTabInfo(4).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2236");
		this.m_TB_Tab.GetTabInfo(5).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2237");
		this.m_TB_Tab.GetTabInfo(6).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2426");
		// The loop runs to tabBtn_List.Count but writes into tabInfo_List, so tabInfo_List must
		// have at least as many entries as there are tab buttons.
		for (int i = 0; i < this.m_TB_Tab.tabBtn_List.Count; i++)
		{
			this.m_TB_Tab.tabInfo_List[i].callback = new Action<uint>(this.OnClick_Tab);
		}
		// Starts on the first tab; SetBuyData later moves the selection to the shown product's
		// tab.
		this.m_TB_Tab.selectIndex = 0u;
		this.m_TB_Tab.UpdateTabMenu();
	}

	private void SetLayer2()
	{
		this.m_La_Time = base.GetControl<UILabel>("La_Time");
	}

	private void SetLayer3()
	{
		this.m_LB_SALES02 = base.GetControl<UILabel>("LB_SALES02");
		this.m_LB_PriceExplain = base.GetControl<UILabel>("LB_PriceExplain");
		this.m_LB_OriginPrice = base.GetControl<UILabel>("LB_OriginPrice");
	}

	public void Update()
	{
		this.updateCashItemNextResetTime();
	}

	private void updateCashItemNextResetTime()
	{
		// Until SetBuyInfoDlg has stored a product, the static is null and the label is left as it
		// is.
		if (Store_BuyInfo_Group_Dlg.nowCanBuyItemData == null)
		{
			return;
		}
		this.m_La_Time.text = NrTSingleton<CashStoreManager>.Instance.CashStore.GetNextResetTime_Str(Store_BuyInfo_Group_Dlg.nowCanBuyItemData.IDX);
	}

	/// <summary>
	/// Stores the product before opening, because SetBuyData reads the static through SetInfo and
	/// SetBuyBottom. If Open returns null the product is still stored, but nothing is filled.
	/// </summary>
	public static void SetBuyInfoDlg(CASHSTORE_ITEM_BASE_DATA itemData)
	{
		Store_BuyInfo_Group_Dlg.nowCanBuyItemData = itemData;
		Store_BuyInfo_Group_Dlg store_BuyInfo_Group_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_BuyInfo_Group_Dlg>(G_ID.STORE_BUYINFO_GROUP_DLG, string.Empty);
		if (store_BuyInfo_Group_Dlg != null)
		{
			store_BuyInfo_Group_Dlg.SetBuyData(itemData);
		}
	}

	/// <summary>
	/// Order matters: SetInfo fills the label texts, SetNLB rebuilds the reward list, and
	/// SetBuyBottom configures the button before the tab highlight is moved.
	/// </summary>
	private void SetBuyData(CASHSTORE_ITEM_BASE_DATA itemData)
	{
		this.SetRetractInfo(itemData.isCanRetract);
		this.SetInfo(itemData);
		this.SetNLB(itemData.IDX);
		this.SetBuyBottom(itemData);
		// Highlights the tab at the product's position within its condition group, so the selected
		// tab follows whichever product is shown.
		this.m_TB_Tab.selectIndex = (uint)NrTSingleton<CashStoreManager>.Instance.GetConditionGroupIndex(itemData.conditionGroup, itemData.IDX);
	}

	/// <summary>
	/// Covers four cases: bonus or paid, each either buyable (isShow) or not. For a product that
	/// can't be bought, its group index is compared with that of the opened product. For example,
	/// with the opened product at index 2, a tab-0 product (0 &lt; 2) hides the price and puts text
	/// 2238 on the button, while a tab-4 product shows an explanation instead.
	/// </summary>
	private void SetBuyBottom(CASHSTORE_ITEM_BASE_DATA itemData)
	{
		SystemLanguage language = NrTSingleton<Language>.Instance.GetLanguage();
		if (itemData.isBonus)
		{
			// Bonus products show a text-table string in place of a number, beside the same
			// currency sprite that paid products use.
			this.m_LB_Price.text = NrTSingleton<TableText>.Instance.GetTextByInterface("948");
			this.m_LB_Price.gameObject.SetActive(true);
			this.m_DT_I_Cash.spriteName = "I_NTD";
			this.m_DT_I_Cash.gameObject.SetActive(true);
			if (itemData.isShow)
			{
				this.m_LB_PriceExplain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2425");
				this.m_LB_PriceExplain.gameObject.SetActive(true);
				this.m_Button_OK.isEnabled = true;
				this.m_Button_OK.Click = new Action<UITextButton>(this.OnClick_Buy);
				// The button carries the product so that OnClick_Buy can pass it on to BuyItem.
				this.m_Button_OK.data = itemData;
				this.m_Button_OK.text = string.Empty;
			}
			else
			{
				if (NrTSingleton<CashStoreManager>.Instance.GetConditionGroupIndex(itemData.conditionGroup, itemData.IDX) < NrTSingleton<CashStoreManager>.Instance.GetConditionGroupIndex(Store_BuyInfo_Group_Dlg.nowCanBuyItemData.conditionGroup, Store_BuyInfo_Group_Dlg.nowCanBuyItemData.IDX))
				{
					this.m_Button_OK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2238");
					this.m_DT_I_Cash.gameObject.SetActive(false);
					this.m_LB_Price.gameObject.SetActive(false);
					this.m_LB_PriceExplain.gameObject.SetActive(false);
				}
				else
				{
					this.m_LB_PriceExplain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2421");
					this.m_LB_PriceExplain.gameObject.SetActive(true);
					this.m_Button_OK.text = string.Empty;
				}
				// Disabling the button and clearing Click stops a handler left from an earlier
				// tab's product from firing.
				this.m_Button_OK.isEnabled = false;
				this.m_Button_OK.Click = null;
			}
		}
		else
		{
			this.m_DT_I_Cash.spriteName = "I_NTD";
			// Paid products show Price_TW formatted by Number_Format.
			this.m_LB_Price.text = Plugin_Common.Number_Format(itemData.Price_TW);
			this.m_DT_I_Cash.gameObject.SetActive(true);
			this.m_LB_Price.gameObject.SetActive(true);
			if (itemData.isShow)
			{
				this.m_LB_PriceExplain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2420");
				this.m_LB_PriceExplain.gameObject.SetActive(true);
				this.m_Button_OK.isEnabled = true;
				this.m_Button_OK.Click = new Action<UITextButton>(this.OnClick_Buy);
				this.m_Button_OK.data = itemData;
				this.m_Button_OK.text = string.Empty;
			}
			else
			{
				if (NrTSingleton<CashStoreManager>.Instance.GetConditionGroupIndex(itemData.conditionGroup, itemData.IDX) < NrTSingleton<CashStoreManager>.Instance.GetConditionGroupIndex(Store_BuyInfo_Group_Dlg.nowCanBuyItemData.conditionGroup, Store_BuyInfo_Group_Dlg.nowCanBuyItemData.IDX))
				{
					this.m_Button_OK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2238");
					this.m_DT_I_Cash.gameObject.SetActive(false);
					this.m_LB_Price.gameObject.SetActive(false);
					this.m_LB_PriceExplain.gameObject.SetActive(false);
				}
				else
				{
					this.m_LB_PriceExplain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2239");
					this.m_LB_PriceExplain.gameObject.SetActive(true);
					this.m_Button_OK.text = string.Empty;
				}
				this.m_Button_OK.isEnabled = false;
				this.m_Button_OK.Click = null;
			}
		}
		// The original price and arrow appear only when OriginPrice_TW is positive and the price
		// label is still visible after the branches above. For example, a price hidden by the
		// lower-index case hides the original price too.
		if (itemData.OriginPrice_TW > 0L && this.m_LB_Price.gameObject.activeSelf)
		{
			this.m_DT_ArrowPrice.gameObject.SetActive(true);
			this.m_LB_OriginPrice.gameObject.SetActive(true);
			this.m_LB_OriginPrice.text = Plugin_Common.Number_Format(itemData.OriginPrice_TW);
		}
		else
		{
			this.m_DT_ArrowPrice.gameObject.SetActive(false);
			this.m_LB_OriginPrice.gameObject.SetActive(false);
		}
		// Groups 0 and 999 disable the button even when isShow enabled it above; SetNLB treats the
		// same groups as having no reward list.
		if (itemData.group == 0 || itemData.group == 999)
		{
			this.m_Button_OK.isEnabled = false;
		}
	}

	/// <summary>
	/// Requests the coin sound clip, whose download callback plays it at once, then reuses the same
	/// dialog for the result view. It doesn't touch nowCanBuyItemData.
	/// </summary>
	public static void SetBuyResultDlg(long productIDX)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COIN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		Store_BuyInfo_Group_Dlg store_BuyInfo_Group_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_BuyInfo_Group_Dlg>(G_ID.STORE_BUYINFO_GROUP_DLG, string.Empty);
		if (store_BuyInfo_Group_Dlg != null)
		{
			store_BuyInfo_Group_Dlg.SetResultData(productIDX);
		}
	}

	/// <summary>
	/// Fills the dialog the way SetBuyData does, but with a result title and a result bottom, and
	/// with no tab selection.
	/// </summary>
	private void SetResultData(long productIDX)
	{
		CASHSTORE_ITEM_BASE_DATA item = NrTSingleton<CashStoreManager>.Instance.GetItem(productIDX);
		this.SetResultTitle(item.IDX);
		this.SetRetractInfo(item.isCanRetract);
		this.SetInfo(item);
		this.SetNLB(item.IDX);
		this.SetResultBottom(item);
	}

	private void SetResultTitle(long productIDX)
	{
		this.m_LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2122");
	}

	/// <summary>
	/// Picks one of two cooling-off texts; the link button gets its handler in both cases.
	/// </summary>
	private void SetRetractInfo(bool isCanRetract)
	{
		if (isCanRetract)
		{
			this.m_La_Coolingoff.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1320");
		}
		else
		{
			this.m_La_Coolingoff.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1321");
		}
		this.m_BT_Link.Click = new Action<UITextButton>(this.OnClick_CollingOff);
	}

	/// <summary>
	/// Hides layer 1 and turns OK into a close button labelled from text 90; the original-price
	/// widgets are hidden here as well.
	/// </summary>
	private void SetResultBottom(CASHSTORE_ITEM_BASE_DATA itemData)
	{
		base.SetShowLayer(1, false);
		this.m_Button_OK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("90");
		this.m_Button_OK.Click = new Action<UITextButton>(this.OnClick_OK);
		this.m_DT_ArrowPrice.gameObject.SetActive(false);
		this.m_LB_OriginPrice.gameObject.SetActive(false);
	}

	/// <summary>
	/// Name and description come from numeric text keys converted to strings.
	/// </summary>
	private void SetInfo(CASHSTORE_ITEM_BASE_DATA itemData)
	{
		this.m_LB_ProductName.text = NrTSingleton<TableText>.Instance.GetTextByInterface(itemData.textKey.ToString());
		this.m_DT_Event.gameObject.SetActive(itemData.isRecommend);
		this.m_DT_New.gameObject.SetActive(itemData.isNew);
		this.SetCashGoodsImage(itemData.iconPath);
		this.m_La_DetailTxt.text = NrTSingleton<TableText>.Instance.GetTextByInterface(itemData.m_ExplainKey.ToString());
		// A positive Discount_Rate replaces the "count" placeholder of format 2241. For example, a
		// rate of 30 puts 30 into that slot and shows layer 3.
		if (itemData.Discount_Rate > 0)
		{
			base.SetShowLayer(3, true);
			string saleFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2241");
			string saleText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref saleText, new object[]
			{
				saleFormat,
				"count",
				itemData.Discount_Rate
			});
			this.m_LB_SALES02.text = saleText;
		}
		else
		{
			base.SetShowLayer(3, false);
		}
		// The remaining reset time is read for the opened product in the static, not for itemData,
		// so on other tabs the countdown still belongs to the opened product. Layer 2 is shown
		// only when it is positive.
		long leftResetTime = NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftResetTime(Store_BuyInfo_Group_Dlg.nowCanBuyItemData.IDX);
		if (leftResetTime <= 0L)
		{
			base.SetShowLayer(2, false);
		}
		else
		{
			string timeFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1879");
			string timeText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeText, new object[]
			{
				timeFormat,
				"time",
				Plugin_Common.CustomConvertTime_Ing(Plugin_Common.Ticks_To_LossSecond(NrTSingleton<CashStoreManager>.Instance.CashStore.GetNextResetTick(Store_BuyInfo_Group_Dlg.nowCanBuyItemData.IDX)))
			});
			this.m_La_Time.text = timeText;
			base.SetShowLayer(2, true);
		}
		// The sale count also comes from the opened product. Zero or less hides the label, and a
		// positive count fills the "count" placeholder of format 2120.
		if (Store_BuyInfo_Group_Dlg.nowCanBuyItemData.SaleNum <= 0)
		{
			this.m_La_Count.gameObject.SetActive(false);
		}
		else
		{
			string countFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2120");
			string countText = string.Empty;
			int saleNum = Store_BuyInfo_Group_Dlg.nowCanBuyItemData.SaleNum;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, new object[]
			{
				countFormat,
				"count",
				saleNum
			});
			this.m_La_Count.text = countText;
			this.m_La_Count.gameObject.SetActive(true);
		}
		// The background card path is built from the platform postfix and asset extension, then
		// loaded through BundleLoadManager with this dialog passed as the owner.
		string path = string.Format("bundle/ui_image/Card_Basic{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BundleLoadManager.Load(this.m_DT_ProductBG, path, this, true);
	}

	/// <summary>
	/// Clears the list first so that switching tabs doesn't pile up rows. It returns early with an
	/// empty list when there is no voucher data or no item.
	/// </summary>
	private void SetNLB(long productIDX)
	{
		this.m_NLB_ItemList.Clear();
		List<ITEM_CASHVOUCHER_DATA> voucherData = NrTSingleton<CashStoreManager>.Instance.GetVoucherData(productIDX);
		if (voucherData == null)
		{
			return;
		}
		CASHSTORE_ITEM_BASE_DATA item = NrTSingleton<CashStoreManager>.Instance.GetItem(productIDX);
		if (item == null)
		{
			return;
		}
		// Groups 0 and 999 show text 2590 and add no rows.
		if (item.group == 0 || item.group == 999)
		{
			this.m_LB_NoReward.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2590");
			this.m_LB_NoReward.gameObject.SetActive(true);
			return;
		}
		// Only vouchers with a positive item unique and a voucher type other than 10 become rows.
		// For example, of {unique 0}, {unique 5, type 10} and {unique 7, type 1}, only the last is
		// added.
		for (int i = 0; i < voucherData.Count; i++)
		{
			if (voucherData[i].i32ItemUnique > 0)
			{
				if (voucherData[i].ui8VoucherType != 10)
				{
					this.m_NLB_ItemList.AddItem(voucherData[i]);
				}
			}
		}
		this.m_NLB_ItemList.Repostiion();
		// If filtering leaves no rows, text 2186 is shown; otherwise the no-reward label is
		// hidden.
		if (this.m_NLB_ItemList.loopManager.itemDatas.Count == 0)
		{
			if (item.group != 0 && item.group != 999)
			{
				this.m_LB_NoReward.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2186");
				this.m_LB_NoReward.gameObject.SetActive(true);
			}
		}
		else
		{
			this.m_LB_NoReward.gameObject.SetActive(false);
		}
	}

	private void SetNLBItem(LoopBaseItem _item, object _data)
	{
		// The data is the ITEM_CASHVOUCHER_DATA that SetNLB added with AddItem.
		ITEM_CASHVOUCHER_DATA iTEM_CASHVOUCHER_DATA = (ITEM_CASHVOUCHER_DATA)_data;
		UITexture iconTexture = _item.Get<UITexture>(this.DT_Icon);
		// Icon choice: items with function code 27 use the recruit texture, character cards use
		// the portrait of their completed unique, and everything else uses the plain item texture.
		if (Item_Total_Manager.Get_Instance().Get_Function((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == 27)
		{
			iconTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique);
		}
		else if (Plugin_Item.Get_Item_Area((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.CHAR_CARD)
		{
			long completeUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique);
			iconTexture.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)completeUnique, eCHAR_IMG_TYPE.CHARCARD_IMG);
		}
		else
		{
			iconTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique);
		}
		_item.Get<UILabel>(this.LB_ItemName).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique);
		// The "n0" format adds group separators with no decimals, so 1500 becomes "x1,500" under a
		// culture that uses commas.
		_item.Get<UILabel>(this.LB_ItemNum).text = "x" + iTEM_CASHVOUCHER_DATA.i32ItemNum.ToString("n0");
		UISprite itemOpBG = _item.Get<UISprite>(this.DT_ItemOpBG);
		UILabel itemOpLabel = _item.Get<UILabel>(this.LB_ItemOp);
		// An option line appears only for legend-roulette or ordnance items whose language index
		// parses to a number above 0. Its text gets colour code 1107 prepended.
		if (Plugin_Item.Get_Item_Area((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.LEGEND_ROULETTE || Plugin_Item.Get_Item_Area((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.ORDNANCE)
		{
			if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique)) > 0)
			{
				string itemOpText = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique), Item_Total_Manager.Get_Instance().GetItemContantLangIdx((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique));
				itemOpText = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), itemOpText);
				itemOpBG.gameObject.SetActive(true);
				itemOpLabel.gameObject.SetActive(true);
				itemOpLabel.text = itemOpText;
			}
			else
			{
				itemOpBG.gameObject.SetActive(false);
				itemOpLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			itemOpBG.gameObject.SetActive(false);
			itemOpLabel.gameObject.SetActive(false);
		}
		UISprite pieceSprite = _item.Get<UISprite>(this.DT_Piece);
		// The piece marker is shown for character cards and equipment only.
		if (Plugin_Item.Get_Item_Area((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.CHAR_CARD || Plugin_Item.Get_Item_Area((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.EQUIPMENT)
		{
			pieceSprite.gameObject.SetActive(true);
		}
		else
		{
			pieceSprite.gameObject.SetActive(false);
		}
		UILabel itemLevelLabel = _item.Get<UILabel>(this.LB_Itemlevel);
		// A positive max level replaces the "GLV" placeholder of text 155; otherwise the level
		// label is hidden.
		if (Item_Total_Manager.Get_Instance().GetItemMaxLevel((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique) > 0)
		{
			itemLevelLabel.gameObject.SetActive(true);
			string itemLevelText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemLevelText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("155"),
				"GLV",
				Item_Total_Manager.Get_Instance().GetItemMaxLevel((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique)
			});
			itemLevelLabel.text = itemLevelText;
		}
		else
		{
			itemLevelLabel.gameObject.SetActive(false);
		}
		// Five star slots are fetched by prefix plus index. Where stars apply, slot i is filled
		// when i is below the item's rank. For example, rank 3 fills slots 0 to 2 and leaves slots
		// 3 and 4 as background.
		for (int i = 0; i < 5; i++)
		{
			UISprite starSprite = _item.Get<UISprite>("DT_Star_", i);
			if (Plugin_Item.Is_NeedDrawStar((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique))
			{
				starSprite.gameObject.SetActive(true);
				string spriteName = string.Empty;
				if (i < Item_Total_Manager.Get_Instance().Get_Rank((long)iTEM_CASHVOUCHER_DATA.i32ItemUnique))
				{
					spriteName = "Win_I_Star";
				}
				else
				{
					spriteName = "Win_I_StarBG";
				}
				starSprite.spriteName = spriteName;
			}
			else
			{
				starSprite.gameObject.SetActive(false);
			}
		}
		// The item unique is boxed as an int in clickData; OnClick_NLBItem unboxes it to int
		// before widening it to long.
		_item.clickData = iTEM_CASHVOUCHER_DATA.i32ItemUnique;
		_item.Click = new Action<LoopBaseItem>(this.OnClick_NLBItem);
	}

	/// <summary>
	/// An empty path, or "0", means there is no custom image, so the default texture is shown. Any
	/// other path is loaded as a bundle into the second texture.
	/// </summary>
	private void SetCashGoodsImage(char[] path)
	{
		string text = TKString.NEWString(path);
		if (string.IsNullOrEmpty(text) || text.Equals("0"))
		{
			this.m_DT_Goods.gameObject.SetActive(true);
			this.m_DT_Goods2.gameObject.SetActive(false);
			return;
		}
		this.m_DT_Goods.gameObject.SetActive(false);
		this.m_DT_Goods2.gameObject.SetActive(true);
		BundleLoadManager.Load(this.m_DT_Goods2, string.Format("bundle/{0}{1}{2}", text, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset), this, true);
	}

	/// <summary>
	/// Looks up the product at the clicked index within the opened product's condition group. A
	/// null result leaves the dialog unchanged, and a hit redraws through SetBuyData.
	/// </summary>
	private void OnClick_Tab(uint _tabIdx)
	{
		this.selectTabIndex = (int)_tabIdx;
		CASHSTORE_ITEM_BASE_DATA conditionGroup = NrTSingleton<CashStoreManager>.Instance.GetConditionGroup((int)Store_BuyInfo_Group_Dlg.nowCanBuyItemData.conditionGroup, this.selectTabIndex);
		if (conditionGroup != null)
		{
			this.SetBuyData(conditionGroup);
		}
	}

	private void OnClick_NLBItem(LoopBaseItem obj)
	{
		if (obj.clickData == null)
		{
			return;
		}
		Inventory_Tooltip_Dlg inventory_Tooltip_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);
		if (inventory_Tooltip_Dlg != null)
		{
			inventory_Tooltip_Dlg.SetItemInfo((long)((int)obj.clickData));
		}
	}

	/// <summary>
	/// Products that can't be retracted first show an OK/Cancel message box with BuyItem as its
	/// callback and the product as its data. Retractable products call BuyItem directly with no
	/// box.
	/// </summary>
	private void OnClick_Buy(UITextButton obj)
	{
		if (obj.data == null)
		{
			return;
		}
		CASHSTORE_ITEM_BASE_DATA cASHSTORE_ITEM_BASE_DATA = (CASHSTORE_ITEM_BASE_DATA)obj.data;
		if (!cASHSTORE_ITEM_BASE_DATA.isCanRetract)
		{
			string textByMessageBox = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");
			string textByMessageBox2 = NrTSingleton<TableText>.Instance.GetTextByMessageBox("79");
			MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.BuyItem), obj.data, textByMessageBox, textByMessageBox2, eMsgType.MB_OK_CANCEL);
		}
		else
		{
			this.BuyItem(null, obj.data);
		}
	}

	private void OnClick_OK(UITextButton obj)
	{
		base.Close();
	}

	/// <summary>
	/// Opens a fixed terms page in the in-game web view.
	/// </summary>
	private void OnClick_CollingOff(UITextButton obj)
	{
		NrWebViewManager.I.OpenURL("https://portal.example/customer/g_mobile_terms", true, true);
	}

	/// <summary>
	/// Bonus products send GS_BILLING_BONUSITEM_ADD_REQ with the product IDX and leave the dialog
	/// open. Paid products pass the IDX, cast to int, to BillingManager.PurchaseItem and then close
	/// the dialog.
	/// </summary>
	private void BuyItem(MsgBoxUI msgbox, object obj)
	{
		CASHSTORE_ITEM_BASE_DATA cASHSTORE_ITEM_BASE_DATA = (CASHSTORE_ITEM_BASE_DATA)obj;
		if (cASHSTORE_ITEM_BASE_DATA != null)
		{
			if (cASHSTORE_ITEM_BASE_DATA.isBonus)
			{
				PROTOCOL.GS_BILLING_BONUSITEM_ADD_REQ gS_BILLING_BONUSITEM_ADD_REQ = new PROTOCOL.GS_BILLING_BONUSITEM_ADD_REQ();
				gS_BILLING_BONUSITEM_ADD_REQ.productIDX = cASHSTORE_ITEM_BASE_DATA.IDX;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BILLING_BONUSITEM_ADD_REQ, gS_BILLING_BONUSITEM_ADD_REQ);
			}
			else
			{
				BillingManager.Instance.PurchaseItem((int)cASHSTORE_ITEM_BASE_DATA.IDX, BillingManager.eBillingType.BT_SELF);
				base.Close();
			}
		}
	}
}
