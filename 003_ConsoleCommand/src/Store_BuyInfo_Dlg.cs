/*
 * Cash-store product dialog used both before a purchase and after it. SetBuyInfoDlg stores the
 * product in a static field, opens the dialog and fills it in buy mode with prices and a Buy
 * button. SetBuyResultDlg plays a coin sound, looks the product up by index and fills it in result
 * mode with a result title and an OK button. Both modes share SetRetractInfo, SetInfo and SetNLB,
 * which fill the header, the discount, reset-time and purchase-limit parts, and the reward list
 * drawn row by row by Setm_NLB_Item. Each Update call rewrites the reset-time label from the
 * stored product.
 */
using UnityEngine;
using Define = Protocol.Plugin.Define;

public class Store_BuyInfo_Dlg : Form, IUpdateable
{	
	/// <summary>
	/// Child control names looked up inside each reward-list row in Setm_NLB_Item.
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
	
	private UISprite m_DT_I_Cash;
	private UILabel m_LB_Price;
	private UILabel m_LB_NoReward;
	
	private UILabel m_La_Coolingoff;
	private UITextButton m_BT_Link;
	
	private UILabel m_La_Time;
	
	private UILabel m_LB_SALES02;
	private UISprite m_DT_ArrowPrice;
	private UILabel m_LB_OriginPrice;
	
	/// <summary>
	/// Set only by SetBuyInfoDlg and read by Update. Because it is static, it outlives any one
	/// dialog instance, and result mode leaves it unchanged.
	/// </summary>
	static Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA nowCanBuyItemData;

	public Store_BuyInfo_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		// The layer numbers match the SetShowLayer calls below: layer 2 is toggled with the reset
		// time and layer 3 with the discount.
		SetLayer0();
		SetLayer1();
		SetLayer2();
		SetLayer3();
	}
	
	public override void OnInitData()
	{
	}
	
	public override void OnShow()
	{
		m_NLB_ItemList.depth = this.container.depth;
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
	
	void SetLayer0()
	{
		m_LB_Title = GetControl<UILabel>("LB_Title");
		
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_BT_Close.Click = (obj) =>
		{
			Close();
		};
		m_Button_OK = GetControl<UITextButton>("Button_OK");
		
		m_DT_Goods = GetControl<UITexture>("DT_Goods");
		m_DT_Goods2 = GetControl<UITexture>("DT_Goods2");
		m_La_DetailTxt = GetControl<UILabel>("La_DetailTxt");
		m_La_Count = GetControl<UILabel>("La_Count");
		
		m_NLB_ItemList = GetControl<BindScrollView>("NLB_ItemList");
		m_NLB_ItemList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		// Every row the list draws goes through Setm_NLB_Item with one ITEM_CASHVOUCHER_DATA as
		// its data.
		m_NLB_ItemList.OnChange += Setm_NLB_Item;
	
		m_DT_New = GetControl<UISprite>("DT_New");
		m_DT_Event = GetControl<UISprite>("DT_Event");
		
		m_LB_ProductName = GetControl<UILabel>("LB_ProductName");
		m_DT_ProductBG = GetControl<UITexture>("DT_ProductBG");
	}
	
	void SetLayer1()
	{
		m_DT_I_Cash = GetControl<UISprite>("DT_I_Cash");
		m_LB_Price = GetControl<UILabel>("LB_Price");
		m_LB_NoReward = GetControl<UILabel>("LB_NoReward");
		
		m_La_Coolingoff = GetControl<UILabel>("La_Coolingoff");
		m_BT_Link = GetControl<UITextButton>("BT_Link");
		
	}
	
	void SetLayer2()
	{
		m_La_Time = GetControl<UILabel>("La_Time");
	}
	
	void SetLayer3()
	{
		m_LB_SALES02 = GetControl<UILabel>("LB_SALES02");
		m_DT_ArrowPrice = GetControl<UISprite>("DT_ArrowPrice");
		m_LB_OriginPrice = GetControl<UILabel>("LB_OriginPrice");
	}
	
	/// <summary>
	/// Keeps the countdown live after SetInfo has written its first reset-time text.
	/// </summary>
	public void Update()
	{
		updateCashItemNextResetTime();
	}
	
	void Setm_NLB_Item(LoopBaseItem _item, object _data)
	{
		Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA itemData = (Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA)_data;
		
		
		UITexture texture = _item.Get<UITexture>(DT_Icon);
		
		// The icon source depends on the item kind. Function 27 uses the recruit texture.
		// Character pieces use the small portrait of the completed character found through
		// Get_Complete_Unique. Every other item uses its item texture.
		if(Item_Total_Manager.Get_Instance().Get_Function(itemData.i32ItemUnique) == 27)		// 용병이용권은 초상화로...
		{
			texture.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(itemData.i32ItemUnique);
		}
		else if(Plugin_Item.Get_Item_Area(itemData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.CHARACTER_PIECE)
		{
			long nComplete = Item_Total_Manager.Get_Instance().Get_Complete_Unique(itemData.i32ItemUnique);
			texture.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)nComplete, eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_SMALL);
		}
		else
		{
			texture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemData.i32ItemUnique);
		}
		
		_item.Get<UILabel>(LB_ItemName).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemData.i32ItemUnique);

		_item.Get<UILabel>(LB_ItemNum).text = string.Format("x{0}", itemData.i32ItemNum.ToString("n0"));
		
		
		UISprite itemTexBG = _item.Get<UISprite>(DT_ItemOpBG);
		UILabel itemOp = _item.Get<UILabel>(LB_ItemOp);
		
		// Option text appears only for BUFF and CHARACTER_BUFF_PART_LIMIT items whose language
		// index is positive. int.Parse throws FormatException if that index string is not numeric.
		if(Plugin_Item.Get_Item_Area(itemData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.BUFF
			|| Plugin_Item.Get_Item_Area(itemData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.CHARACTER_BUFF_PART_LIMIT)
		{
			if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(itemData.i32ItemUnique)) > 0)
			{
				string buffText = NrTSingleton<TableText>.Instance.GetText(
					Item_Total_Manager.Get_Instance().GetItemContantLangType(itemData.i32ItemUnique),
					Item_Total_Manager.Get_Instance().GetItemContantLangIdx(itemData.i32ItemUnique)
					);
				// Prefixes the buff text with the color code from GetTextColor("1107").
				buffText = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107") ,buffText);
				itemTexBG.gameObject.SetActive(true);
				itemOp.gameObject.SetActive(true);
				itemOp.text = buffText;
			}
			else
			{
				itemTexBG.gameObject.SetActive(false);
				itemOp.gameObject.SetActive(false);
			}
		}
		else
		{
			itemTexBG.gameObject.SetActive(false);
			itemOp.gameObject.SetActive(false);
		}
		
		
		UISprite itemTexPiece = _item.Get<UISprite>(DT_Piece);
		// The piece badge shows only for character pieces and item pieces.
		if(Plugin_Item.Get_Item_Area(itemData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.CHARACTER_PIECE || Plugin_Item.Get_Item_Area(itemData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.ITEM_PIECE)
		{
			itemTexPiece.gameObject.SetActive(true);
		}
		else
		{
			itemTexPiece.gameObject.SetActive(false);
		}
		
		UILabel itemLevel = _item.Get<UILabel>(LB_Itemlevel);
		// The level label appears only for items with a positive max level, with that level filled
		// into the GLV placeholder.
		if( Item_Total_Manager.Get_Instance().GetItemMaxLevel(itemData.i32ItemUnique) > 0 )
		{
			itemLevel.gameObject.SetActive(true);
			string levelText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref levelText, 
				NrTSingleton<TableText>.Instance.GetTextByInterface("155") ,
				"GLV" , Item_Total_Manager.Get_Instance().GetItemMaxLevel(itemData.i32ItemUnique));
			itemLevel.text = levelText;
		}
		else
		{
			itemLevel.gameObject.SetActive(false);
		}

		//아이템 등급
		string texName = string.Empty;
		// Five star slots are filled only when Is_NeedDrawStar allows it. For example, rank 3
		// draws slots 0 to 2 as filled stars and slots 3 and 4 as background.
		for(int i = 0; i < 5; i++)
		{
			texName = string.Format("DT_Star_{0}",i);
			UISprite itemStarTex = _item.Get<UISprite>(texName);
			
			if(Plugin_Item.Is_NeedDrawStar(itemData.i32ItemUnique))
			{
				itemStarTex.gameObject.SetActive(true);
				
				if(i < Item_Total_Manager.Get_Instance().Get_Rank(itemData.i32ItemUnique))
				{
					itemStarTex.spriteName = "Win_I_Star";
				}
				else
				{
					itemStarTex.spriteName = "Win_I_StarBG";
				}
				
				// The atlas is looked up again from the sprite name just chosen, so each star uses
				// the atlas that holds that sprite.
				itemStarTex.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(itemStarTex.spriteName);
			}
			else
			{
				itemStarTex.gameObject.SetActive(false);
			}
			
		}
		
	}
	
	void updateCashItemNextResetTime()
	{
		// Stays null until SetBuyInfoDlg has run once; until then the label keeps whatever SetInfo
		// wrote.
		if(nowCanBuyItemData == null)
			return;
		
		m_La_Time.text = NrTSingleton<CashStoreManager>.Instance.CashStore.GetNextResetTime_Str(nowCanBuyItemData.IDX);
	}
	
	/// <summary>
	/// Buy-mode entry point. Open can return null, and the data is then stored but not shown.
	/// </summary>
	static public void SetBuyInfoDlg(Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData)
	{
		nowCanBuyItemData = itemData;
		
		Store_BuyInfo_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG);
		
		if(dlg != null)
			dlg.SetBuyData(itemData);
	}
	
	void SetBuyData(Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData)
	{
		// The cooling-off text is set first, then the shared header and list, and finally the
		// buy-specific price and button.
		SetRetractInfo(itemData.isCanRetract);
		
		SetInfo(itemData);
		SetNLB(itemData.IDX);
		SetBuyBottom(itemData);
	}
	
	void SetBuyBottom(Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData)
	{
		m_DT_I_Cash.spriteName = "I_NTD";
		m_LB_Price.text = Plugin_Common.Number_Format(itemData.Price_TW);
		
		// The crossed-out original price appears only when it is positive. For example, Price_TW
		// 90 with OriginPrice_TW 120 shows both with the arrow, and OriginPrice_TW 0 hides both.
		if(itemData.OriginPrice_TW > 0)
		{
			m_DT_ArrowPrice.gameObject.SetActive(true);
			m_LB_OriginPrice.gameObject.SetActive(true);
			m_LB_OriginPrice.text = Plugin_Common.Number_Format(itemData.OriginPrice_TW);
		}
		else
		{
			m_DT_ArrowPrice.gameObject.SetActive(false);
			m_LB_OriginPrice.gameObject.SetActive(false);
		}
		
		
		// The button carries the product in its data field, and OnClick_Buy casts it back.
		m_Button_OK.Click = OnClick_Buy;
		m_Button_OK.data = itemData;
	}

	/// <summary>
	/// Result-mode entry point. The coin sound is requested before the dialog opens.
	/// </summary>
	static public void SetBuyResultDlg(long productIDX)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COIN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		Store_BuyInfo_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG);
		
		if(dlg != null)
			dlg.SetResultData(productIDX);
	}
	
	void SetResultData(long productIDX)
	{
		// Result mode finds the product through CashStoreManager by index rather than from
		// nowCanBuyItemData.
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData = NrTSingleton<CashStoreManager>.Instance.GetItem(productIDX);

		SetResultTitle(itemData.IDX);
		SetRetractInfo(itemData.isCanRetract);
		SetInfo(itemData);
		SetNLB(itemData.IDX);
		SetResultBottom(itemData);
	}
	
	void SetResultTitle(long productIDX)
	{
		m_LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2122");
	}
	
	void SetRetractInfo(bool isCanRetract)
	{
		if(isCanRetract)
			m_La_Coolingoff.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1320");
		else
			m_La_Coolingoff.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1321");
		
		// Both modes point the link button at the terms page, whichever retract text is shown.
		m_BT_Link.Click = OnClick_CollingOff;
	}
	
	void SetResultBottom(Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData)
	{
		// Result view hides layer 1, relabels the OK button with interface text 90, and makes it
		// close the dialog. It also hides the original-price pair that buy mode may have shown.
		SetShowLayer(1, false);
		
		m_Button_OK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("90");
		m_Button_OK.Click = OnClick_OK;
		
		m_DT_ArrowPrice.gameObject.SetActive(false);
		m_LB_OriginPrice.gameObject.SetActive(false);
	}
	
	void SetInfo(Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData)
	{
		m_LB_ProductName.text = NrTSingleton<TableText>.Instance.GetTextByInterface(itemData.textKey.ToString());
		
		m_DT_Event.gameObject.SetActive(itemData.isRecommend);
		m_DT_New.gameObject.SetActive(itemData.isNew);
		
		SetCashGoodsImage(itemData.iconPath);
		m_La_DetailTxt.text = NrTSingleton<TableText>.Instance.GetTextByInterface(itemData.m_ExplainKey.ToString());
		// The discount layer shows only for a positive Discount_Rate, which fills the count
		// placeholder of text 2241.
		if(itemData.Discount_Rate > 0)
		{
			SetShowLayer(3, true);
			
			string discountText = NrTSingleton<TableText>.Instance.GetTextByInterface("2241");
			string sResultPrice = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref sResultPrice, 
				discountText, 
				"count", itemData.Discount_Rate
				);
			m_LB_SALES02.text = sResultPrice;
		}
		else
		{
			SetShowLayer(3, false);
		}
		
		// A reset time of zero or less hides layer 2. Otherwise the time placeholder gets the next
		// reset tick converted to the remaining seconds and formatted.
		long resetTick = NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftResetTime(itemData.IDX);
		if(resetTick <= 0)
		{
			SetShowLayer(2, false);
		}
		else
		{
			string ClosingText = NrTSingleton<TableText>.Instance.GetTextByInterface("1879");
			string resultText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultText, 
				ClosingText, 
				"time", Plugin_Common.CustomConvertTime_Ing( Plugin_Common.Ticks_To_LossSecond( NrTSingleton<CashStoreManager>.Instance.CashStore.GetNextResetTick(itemData.IDX) ) )
				);
			m_La_Time.text = resultText;
			SetShowLayer(2, true);
		}
				
		// A SaleNum of zero hides the count label. Any other value shows GetLeftBuyCount for this
		// product.
		if(itemData.SaleNum == 0)
		{
			m_La_Count.gameObject.SetActive(false);
		}
		else
		{
			string saleText = NrTSingleton<TableText>.Instance.GetTextByInterface("2120");
			string sResultPrice = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref sResultPrice, 
				saleText, 
				"count", NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftBuyCount(itemData.IDX)
				);
			m_La_Count.text =sResultPrice;
			m_La_Count.gameObject.SetActive(true);
		}
		
		
		// The card background path is built from the platform postfix and the bundle asset
		// extension, so it resolves per platform.
		string path = string.Format("bundle/ui_image/Card_Basic{0}{1}", 
			TsPlatform.GetPlatformPostfix(),
			TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_ProductBG, path, this, true);

	}
	
	void SetNLB(long productIDX)
	{
		m_NLB_ItemList.Clear();
		
		System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA> voucherDatas = NrTSingleton<CashStoreManager>.Instance.GetVoucherData(productIDX);
		
		// A null list returns before the no-reward label is updated, so that label keeps its
		// previous state.
		if(voucherDatas == null)
			return;

		for(int i = 0; i < voucherDatas.Count; ++i)
		{
			// Rows with a non-positive item ID and gold vouchers are skipped. For example, a list
			// holding one gold voucher and one item shows a single row.
			if(voucherDatas[i].i32ItemUnique <= 0)
			{
				continue;
			}
			
			if(voucherDatas[i].ui8VoucherType == (int)Define.E_VOUCHER_TYPE.GOLD)
				continue;
			
			m_NLB_ItemList.AddItem(voucherDatas[i]);
		}
		
		m_NLB_ItemList.Repostiion();
		
		// Checks the rows actually added after filtering, not the raw voucher count.
		if(m_NLB_ItemList.loopManager.itemDatas.Count == 0)
		{
			m_LB_NoReward.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2186");
			m_LB_NoReward.gameObject.SetActive(true);
		}
		else
		{
			m_LB_NoReward.gameObject.SetActive(false);
		}
	}
	
	void SetCashGoodsImage(char[] path)
	{
		string bundlePath = TKString.NEWString(path);
		
		// An empty path or "0" means the product has no own image, and the default goods texture
		// is shown instead.
		if(string.IsNullOrEmpty(bundlePath) || bundlePath.Equals("0"))
		{
			/// 지정된 이미지가 없을때
			m_DT_Goods.gameObject.SetActive(true);
			m_DT_Goods2.gameObject.SetActive(false);
			return;
		}
		
		m_DT_Goods.gameObject.SetActive(false);
		m_DT_Goods2.gameObject.SetActive(true);
		
		// Builds bundle/ + the product path + the platform postfix + the asset extension, and
		// loads it into the second texture.
		string LoadItempathBuyInfoIcon = string.Format("bundle/{0}{1}{2}", 
			bundlePath,
			TsPlatform.GetPlatformPostfix(),
			TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_Goods2, LoadItempathBuyInfoIcon, this, true);

	}
	
	void OnClick_NLBItem(LoopBaseItem _item)
	{
		if(_item.clickData == null)
			return;

		Inventory_Tooltip_Dlg dlg = container.Open_SubForm<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
		
		if(dlg != null)
		{
			// clickData is unboxed as int before widening to long, so it must hold a boxed int.
			dlg.SetItemInfo( (long)(int)_item.clickData );
		}
	}
	
	void OnClick_Buy(UITextButton obj)
	{
		if(obj.data == null)
			return;

		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA dataBase = (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)obj.data;
		
		// Products that can be retracted go straight to purchase. Others first show an OK/Cancel
		// box whose callback is BuyItem, carrying the same product data.
		if(!dataBase.isCanRetract)
		{
			string text1 = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40"); 	/// ~~ 을 구매 합니다.
			
			string itemInfo = NrTSingleton<TableText>.Instance.GetTextByMessageBox("79");
			
			MsgBoxUI.Create(BuyItem, obj.data, text1, itemInfo, eMsgType.MB_OK_CANCEL);
		}
		else
		{
			BuyItem(null, obj.data);
		}
	}
	
	void OnClick_OK(UITextButton obj)
	{
		Close();
	}
	
	void OnClick_CollingOff(UITextButton obj)
	{
		NrWebViewManager.I.OpenURL("https://terms.example/customer/g_mobile_terms", true, true);
	}
	
	void BuyItem(MsgBoxUI msgbox, object obj)
	{
		// IDX is narrowed to int for PurchaseItem. The dialog closes right after the purchase
		// request, without waiting for its result.
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA dataBase = (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)obj;
		
		if(dataBase != null)
		{
			BillingManager.Instance.PurchaseItem((int)dataBase.IDX,BillingManager.eBillingType.BT_SELF);
			
			Close();
		}
	}
}
