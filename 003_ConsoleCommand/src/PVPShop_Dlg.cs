/*
 * Runs a shop where the player spends PVP points on a server-supplied list of items, with one list
 * row for each non-empty data slot. Show only sends a point-info request, and the list is built
 * when SetData later runs: SetData opens the form, fills the point and refresh-time labels and
 * rebuilds the rows. SetNLB records in mNLBIndexDic which row each data slot landed in. Every row
 * control carries its slot index as data, so the click handlers translate slot to row before they
 * read or write that row's slider, count field, price label and count label. Purchase opens a
 * confirmation box, and that box sends the buy request.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using UnityForms;

public class PVPShop_Dlg : EzForm
{
	private Button mBT_Close;						// 창 닫기 버튼
	private DrawTexture mDT_PubBG;				// 팝업 전체 바탕 텍스쳐

	private DrawTexture mDT_Merchant;				// 왼쪽 상점 주인 이미지

	private NewListBox mNLB_PvPPShop;				// NewListBox

	private Label mLa_PvPPRemain;					// PVPP 잔량 표시
	private Label mLa_Time2;						// List 갱신 시간

	/// <summary>
	/// SetHSValue sets this just before it moves a slider. The next OnClick_HS call then clears it
	/// and returns early instead of recomputing the quantity from the slider position.
	/// </summary>
	private bool mIsClickButton = false;  

	// NewListBox 내부 컨트롤 이름
	private string DT_PvPPItemBG = "DT_PvPPItemBG";
	private string DT_ItemBox = "DT_ItemBox";
	private string DT_Item = "DT_Item";
	private string DT_ItemSubExplainBG = "DT_ItemSubExplainBG";
	private string La_ItemName = "La_ItemName";
	private string La_ItemExplain = "La_ItemExplain";
	private string BT_Minus = "BT_Minus";
	private string BT_Plus = "BT_Plus";
	private string DT_HSBG = "DT_HSBG";
	private string HS_volume = "HS_volume";
	private string DT_TFBG = "DT_TFBG";
	private string TF_Itemnum = "TF_Itemnum";
	private string BT_Purchase = "BT_Purchase";
	private string DT_PvPP = "DT_PvPP";
	private string La_Price = "La_Price";
	private string BT_Detailinfo = "BT_Detailinfo";
	private string La_Count = "La_Count";
	private string La_ItemSubExplain = "La_ItemSubExplain";
	private string DT_Star01 = "DT_Star01";
	private string DT_Star02 = "DT_Star02";
	private string DT_Star03 = "DT_Star03";
	private string DT_Star04 = "DT_Star04";
	private string DT_Star05 = "DT_Star05";
	private string La_Lv = "La_Lv";
	private string La_Day = "La_Day";

	/// <summary>
	/// Maps a data slot index (0 to DVCO_ITEM_MAX_SELECT_COUNT - 1) to its row in the list. Slots
	/// whose data is null get no entry, so rows are numbered without gaps. SetNLB rebuilds this map
	/// each time it runs.
	/// </summary>
	private Dictionary<int, int> mNLBIndexDic = new Dictionary<int, int>();

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.UI_OS_TYPE_MOBILE, ref form, "Enthrone/dlg_PvPPShop_mobile", G_ID.PVPSHOP_DLG, false ); 
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		// These lookups must finish before SetData or Update touch the labels and the list box.
		SetLayer0();
		SetLayer1();	
		SetLayer2();	
		SetLayer3();
	}

	private void SetLayer0()
	{
		mBT_Close = GetControl("BT_Close") as Button;
		base.SetCloseButton(mBT_Close);

		mDT_PubBG = GetControl("DT_PubBG") as DrawTexture;
	}

	private void SetLayer1()
	{
		mDT_Merchant = GetControl("DT_Merchant") as DrawTexture;
		// Loads the merchant portrait from an asset bundle. If the load returns null, the draw
		// texture keeps whatever the layout gave it.
		Texture texture = GetMerchantTexture("hwangyoon");
		if(texture != null)
		{
			mDT_Merchant.SetTexture(texture);
		}
	}

	private void SetLayer2()
	{
		mNLB_PvPPShop = GetControl("nlb_PvPPShop") as NewListBox;
	}

	private void SetLayer3()
	{
		mLa_PvPPRemain = GetControl("La_PvPPRemain") as Label;
		mLa_Time2 = GetControl("La_Time2") as Label;
	}

	/// <summary>
	/// Overrides Show so that opening the form only asks the server for PVP points and item data.
	/// The form itself appears only once SetData calls base.Show.
	/// </summary>
	public override void Show()
	{
		// 서버에게 PVPP, 상품 정보 요청
		GS_PVPSHOP_POINT_INFO_REQ pktInfo = new GS_PVPSHOP_POINT_INFO_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_PVPSHOP_POINT_INFO_REQ, pktInfo);
	}

	public override void Update()
	{	
		base.Update();

		// Rewrites the next-refresh time every frame so the text stays current while the form is
		// open.
		mLa_Time2.SetText(NrTSingleton<PVPShopManager>.Instance.GetNextRefreshTime_Str());
	}

	public void SetData()		// 외부클래스(PVPShopManager)에서 최초로 쇼핑창을 띄울때 부르는 함수
	{
		base.Show();		

		SetInfo();
		SetNLB();
	}

	private void SetInfo()		// NLB 위에 층에 있는 PVPP상황과 시간표시를 해주는 함수
	{
		// Shows the current PVP point total, number-formatted.
		mLa_PvPPRemain.SetText(Plugin_Common.Number_Format(NrTSingleton<PVPShopManager>.Instance.GetPVPPoint()));
		mLa_Time2.SetText(NrTSingleton<PVPShopManager>.Instance.GetNextRefreshTime_Str());
	}

	private void SetNLB()
	{
		mNLB_PvPPShop.Clear();
		mNLBIndexDic.Clear();

		// Counts only the rows actually added. If slot 1 is null, slot 0 becomes row 0 and slot 2
		// becomes row 1.
		int GroupIndex = 0;
		for(int i = 0; i < (int)PVPSHOP_DIVIDE_CONSTANT.DVCO_ITEM_MAX_SELECT_COUNT; ++i)
		{
			PVPSHOP_ITEM_INFO itemShopInfo = NrTSingleton<PVPShopManager>.Instance.GetNowShowItemData(i);
			if(itemShopInfo == null)
			{
				continue;
			}

			NewListItem newListItem = new NewListItem( mNLB_PvPPShop );
			
			newListItem.SetListItemData( DT_PvPPItemBG, true);
			newListItem.SetListItemData( DT_ItemBox, true);

			// Icon choice: recruit-function items use the recruit texture, CHARACTER-area items
			// show the portrait of the character kind from Get_Complete_Unique, and all other
			// items use the plain item texture.
			if(Item_Total_Manager.Get_Instance().Get_Function( (long) itemShopInfo.itemUnique)== (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)	// 영웅모집서일때
			{
				newListItem.SetListItemData( DT_Item, Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture((long) itemShopInfo.itemUnique) );
			}
			else if(Plugin_Item.Get_Item_Area((long)(itemShopInfo.itemUnique)) == Plugin_Item.E_ITEM_AREA.CHARACTER)
			{
				long ItemComplete_id = Item_Total_Manager.Get_Instance().Get_Complete_Unique((long)itemShopInfo.itemUnique);
				newListItem.SetListItemData( DT_Item, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)ItemComplete_id, eCHAR_IMG_TYPE.eIMG_PORTRAIT_MOBILE) );
			}
			else
			{
				newListItem.SetListItemData( DT_Item, Item_Total_Manager.Get_Instance().Get_Item_Texture((long)itemShopInfo.itemUnique));
			}

			// The sub-explanation strip appears only for ITEM_TYPE1 and PET_EQUIPMENT items whose
			// language index parses above zero. int.Parse throws if that index is not a number.
			if(Plugin_Item.Get_Item_Area((long)(itemShopInfo.itemUnique)) == Plugin_Item.E_ITEM_AREA.ITEM_TYPE1 || 
				Plugin_Item.Get_Item_Area((long)(itemShopInfo.itemUnique)) == Plugin_Item.E_ITEM_AREA.PET_EQUIPMENT)
			{
				if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx((long)(itemShopInfo.itemUnique))) > 0 )
				{
					string sDesc = NrTSingleton<TableText>.Instance.GetText
					(Item_Total_Manager.Get_Instance().GetItemContantLangType((long)(itemShopInfo.itemUnique)),
						Item_Total_Manager.Get_Instance().GetItemContantLangIdx((long)(itemShopInfo.itemUnique)));
					// Prepends the text colour code that CTextParser returns for key 1107.
					sDesc = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), sDesc);

					newListItem.SetListItemData( DT_ItemSubExplainBG, NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_T_BlackBG"));
					newListItem.SetListItemData( La_ItemSubExplain, sDesc );

				}
				else
				{
					newListItem.SetListItemData( DT_ItemSubExplainBG, false);
					newListItem.SetListItemData( La_ItemSubExplain, false );
				}
			}
			else
			{
				newListItem.SetListItemData(  DT_ItemSubExplainBG, false);
				newListItem.SetListItemData( La_ItemSubExplain, false );
			}

			string sItemNameStr = string.Empty;
			// Fills the name template from interface text 1761 with the item's name and itemCount.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref sItemNameStr, NrTSingleton<TableText>.Instance.GetTextByInterface("1761"), "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)itemShopInfo.itemUnique), "count", itemShopInfo.itemCount);

			newListItem.SetListItemData( La_ItemName,  sItemNameStr);
			newListItem.SetListItemData( La_ItemExplain,  Item_Total_Manager.Get_Instance().Get_Tooltip((long)(itemShopInfo.itemUnique)));   

			// Each interactive control gets slot index i as its data. The handlers use it to find
			// the row through mNLBIndexDic and the item through PVPShopManager.
			newListItem.SetListItemData( BT_Minus,  (string)string.Empty, i, new EZValueChangedDelegate(OnClick_Minus));   
			newListItem.SetListItemData( BT_Plus,  (string)string.Empty, i, new EZValueChangedDelegate(OnClick_Plus));   

			newListItem.SetListItemData( DT_HSBG,  true);  
			newListItem.SetListItemData( HS_volume,  (string)string.Empty, i, new EZValueChangedDelegate(OnClick_HS));  

			newListItem.SetListItemData( DT_TFBG,  true);  
			// The count field gets no change handler here. Its text is the selected quantity that
			// GetItemSelectCount reads back.
			newListItem.SetListItemData( TF_Itemnum, (string)string.Empty, i, null);

			newListItem.SetListItemData( BT_Purchase,  (string)string.Empty, i, new EZValueChangedDelegate(OnClick_Purchase));   

			newListItem.SetListItemData( DT_PvPP,  true);  
			newListItem.SetListItemData( La_Price,  true);  
			newListItem.SetListItemData( BT_Detailinfo,  (string)string.Empty, i, new EZValueChangedDelegate(OnClick_DetailInfo));  
			newListItem.SetListItemData( La_Count,  true);  

			// For rank 3, DT_Star01 to DT_Star03 get the filled star and DT_Star04 and DT_Star05
			// the star background. Items that need no stars hide all five.
			if(Plugin_Item.Is_NeedDrawStar((long)(itemShopInfo.itemUnique))) 
			{
				for(int j = 0; j < 5; ++j)
				{
					string starName = string.Format("DT_Star0{0}", j + 1);

					if(j < Item_Total_Manager.Get_Instance().Get_Rank((long)(itemShopInfo.itemUnique)))
					{
						newListItem.SetListItemData( starName, NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star"));
					}
					else
					{
						newListItem.SetListItemData( starName, NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG"));
					}
				}
			}
			else
			{
				for(int j = 0; j < 5; ++j)
				{
					string starName = string.Format("DT_Star0{0}", j + 1);
					newListItem.SetListItemData(starName, false);
				}
			}

			// The level text, and the Get_Treasure_Time_Str text below it, both appear only when
			// equipLevel is above zero.
			if(itemShopInfo.equipLevel > 0)
			{
				string sLvString = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref sLvString,NrTSingleton<TableText>.Instance.GetTextByInterface("155"), "GLV", itemShopInfo.equipLevel);
				newListItem.SetListItemData( La_Lv, sLvString); 
			}
			else
			{
				newListItem.SetListItemData( La_Lv, false );  
			}

			if(itemShopInfo.equipLevel > 0)
			{
				newListItem.SetListItemData( La_Day, Item_Total_Manager.Get_Instance().Get_Treasure_Time_Str((long)(itemShopInfo.itemUnique)) );  
			}
			else
			{
				newListItem.SetListItemData( La_Day, false );  
			}

			mNLB_PvPPShop.Add(newListItem);
			// Recorded only after the row is added, so the handlers never find a mapping to a row
			// that does not exist.
			mNLBIndexDic.Add (i , GroupIndex ++);
		}				
		// Defaults run after every row is added and positioned, because they look controls up by
		// row index.
		mNLB_PvPPShop.RepositionItems();
		SetNLB_DefaultData();
	}


	/// <summary>
	/// Puts each row in its starting state: quantity 1 with the slider at 1/max, or quantity 0 and
	/// slider 0 when no purchase is allowed. It then shows needPVPPoint in the price label. For
	/// example, max 4 gives slider 0.25 and a field of "1".
	/// </summary>
	private void SetNLB_DefaultData()
	{
		for(int i = 0; i < (int)PVPSHOP_DIVIDE_CONSTANT.DVCO_ITEM_MAX_SELECT_COUNT; ++i)
		{
			PVPSHOP_ITEM_INFO itemShopInfo = NrTSingleton<PVPShopManager>.Instance.GetNowShowItemData (i);
			
			if(itemShopInfo == null)
			{
				continue;
			}
			
			int buyCount = 0;
			// Despite its name, buyCount receives the row index for slot i.
			if(mNLBIndexDic.TryGetValue(i, out buyCount) == false)
			{
				continue;
			}
			
			Label priceLabel = mNLB_PvPPShop.Get_Element<Label>(buyCount, La_Price);
			
			if(priceLabel == null)
			{
				continue;
			}
			
			int canBuyCountMax = NrTSingleton<PVPShopManager>.Instance.GetCanBuyCountMax(i);		
			
			if(canBuyCountMax == 0)		// 최대 구입개수가 없다는건 총 구입할수 있는 개수가 0개일때로... 예를들어 서버에 잔여재고가 없다던가...
			{
				SetHSValue(buyCount, 0f);
				SetItemSelectCount(buyCount, 0);
				SetLastBuyItemInfo(i, 0);
			}
			else
			{
				SetHSValue(buyCount, 1.0f / canBuyCountMax);
				SetItemSelectCount(buyCount, 1);
				SetLastBuyItemInfo(i, 1);
			}
			
			priceLabel.SetText(Plugin_Common.Number_Format(itemShopInfo.needPVPPoint));			
		}
	}

	/// <summary>
	/// Returns 0 if the count field is missing or its text does not parse as an int.
	/// </summary>
	private int GetItemSelectCount(int NLBIndex)
	{
		TextField tfItemCount = mNLB_PvPPShop.Get_Element<TextField>(NLBIndex, TF_Itemnum);
		if(tfItemCount == null)
		{
			return 0;
		}

		int itemcount = 0;
		int.TryParse(tfItemCount.GetText(), out itemcount);

		return itemcount;
	}

	private void SetItemSelectCount(int NLBIndex, int value)
	{
		TextField tfItemCount = mNLB_PvPPShop.Get_Element<TextField>(NLBIndex, TF_Itemnum);
		if(tfItemCount == null)
		{
			return;
		}

		tfItemCount.SetText(value.ToString()); 
	}

	private float GetHSValue(int NLBIndex)
	{
		HorizontalSlider hsVolume  = mNLB_PvPPShop.Get_Element<HorizontalSlider>(NLBIndex, HS_volume);
		
		if(hsVolume == null)
		{
			return 0f;
		}
		
		return hsVolume.Value;
	}

	private void SetHSValue(int NLBIndex, float value)
	{
		HorizontalSlider hsVolume  = mNLB_PvPPShop.Get_Element<HorizontalSlider>(NLBIndex, HS_volume);
		
		if(hsVolume == null)
		{
			return;
		}

		// Raised before the assignment so that the OnClick_HS call after this change is skipped
		// once.
		mIsClickButton = true;
		hsVolume.Value = value;

	}

	private void SetPriceLabel(int NLBIndex, long price)
	{
		Label priceLabel = mNLB_PvPPShop.Get_Element<Label>( NLBIndex, La_Price);
		
		if(priceLabel == null)
		{
			return;
		}

		priceLabel.SetText(Plugin_Common.Number_Format(price)); 
	}

	/// <summary>
	/// Updates the row's count label from the item data PVPShopManager returns for this slot at the
	/// given quantity. With a purchase limit, it shows ItemPurchaseLimit - count through text 2681
	/// (limit 5 and count 2 give 3) and hides the label when that is 0 or less. Without a limit, it
	/// shows count and needPVPPoint through text 2591.
	/// </summary>
	private void SetLastBuyItemInfo(int dataIndex, int buyItemCount)
	{
		int NLBIndex = 0;
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}

		Label labelCount  = mNLB_PvPPShop.Get_Element<Label>(NLBIndex, La_Count);
		
		if(labelCount == null)
		{
			return;
		}

		PVPSHOP_ITEM_INFO itemShopInfo = NrTSingleton<PVPShopManager>.Instance.GetItemData (dataIndex, buyItemCount);
		if(itemShopInfo == null)
		{
			return;
		}
		
		if(itemShopInfo.ItemPurchaseLimit > 0)
		{
			if(itemShopInfo.ItemPurchaseLimit - itemShopInfo.count > 0)
			{
				string sLimitCountText = NrTSingleton<TableText>.Instance.GetTextByInterface("2681");
				string sLimitTotalText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sLimitTotalText, sLimitCountText, "num", Plugin_Common.Number_Format((long)(itemShopInfo.ItemPurchaseLimit - itemShopInfo.count)));
				labelCount.SetText(sLimitTotalText);

				labelCount.Visible = true;
			}
			else
			{
				labelCount.Visible = false;
			}
		}
		else
		{
			string sBuyCountText = NrTSingleton<TableText>.Instance.GetTextByInterface("2591");
			string sBuyTotalText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sBuyTotalText, sBuyCountText, "Count", Plugin_Common.Number_Format((long)(itemShopInfo.count)), "Point", Plugin_Common.Number_Format(itemShopInfo.needPVPPoint));
			labelCount.SetText(sBuyTotalText);
		}
	}

	/// <summary>
	/// Builds "bundle/portrait/512/&lt;name&gt;&lt;suffix&gt;", where suffix picks the Android or
	/// iOS bundle and is empty on other platforms. For example, "hwangyoon" on Android gives
	/// "bundle/portrait/512/hwangyoon_512_mobile_and.assetbundle".
	/// </summary>
	private Texture GetMerchantTexture(string merchantName)
	{
		string sPath = string.Empty;
		string suffix = string.Empty;	

		if(TsPlatform.IsAndroid)
		{
			suffix = "_512_mobile_and.assetbundle";
		}
		else if(TsPlatform.IsIPhone)
		{
			suffix = "_512_mobile_ios.assetbundle";
		}
		
		sPath = string.Format("bundle/portrait/512/{0}{1}", merchantName ,suffix);

		return TsPlatform.Operator.GetTextureAtFile(sPath);
	}

	/// <summary>
	/// Lowers the quantity by one but never below 1. At 3 with max 10 it sets 2 and slider 0.2,
	/// then refreshes the GetConsumePVPPoint price and the count label.
	/// </summary>
	private void OnClick_Minus(IUIObject obj)
	{
		if(obj.Data == null)
		{
			return;
		}
		
		int dataIndex = (int)obj.Data;
		int NLBIndex = 0;
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}
		
		int maxCount = NrTSingleton<PVPShopManager>.Instance.GetCanBuyCountMax(dataIndex);
		int itemSelectCount = GetItemSelectCount(NLBIndex);
		
		if(itemSelectCount < 2)
		{
			return;
		}
		
		SetItemSelectCount(NLBIndex, itemSelectCount - 1);
		SetHSValue(NLBIndex, (float)(itemSelectCount - 1) / maxCount);
		SetPriceLabel(NLBIndex, NrTSingleton<PVPShopManager>.Instance.GetConsumePVPPoint(dataIndex, itemSelectCount - 1));
		SetLastBuyItemInfo(dataIndex , itemSelectCount - 1);
	}
	
	/// <summary>
	/// Raises the quantity by one until it equals GetCanBuyCountMax. At 9 of 10 it sets 10 with
	/// slider 1.0, and further clicks return early.
	/// </summary>
	private void OnClick_Plus(IUIObject obj)
	{
		if(obj.Data == null)
		{
			return;
		}
		
		int dataIndex = (int)obj.Data;
		int NLBIndex = 0;
		
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}

		int maxCount = NrTSingleton<PVPShopManager>.Instance.GetCanBuyCountMax(dataIndex);
		int itemSelectCount = GetItemSelectCount(NLBIndex);
		
		if(itemSelectCount == maxCount)
		{
			return;
		}
		
		SetItemSelectCount(NLBIndex, itemSelectCount + 1);
		SetHSValue(NLBIndex, (float)(itemSelectCount + 1) / maxCount);
		SetPriceLabel(NLBIndex, NrTSingleton<PVPShopManager>.Instance.GetConsumePVPPoint(dataIndex, itemSelectCount + 1));
		SetLastBuyItemInfo(dataIndex , itemSelectCount + 1);
	}

	/// <summary>
	/// Turns the slider position into a quantity by rounding up: slider 0.23 with max 10 gives
	/// ceil(2.3) = 3.
	/// </summary>
	private void OnClick_HS(IUIObject obj)
	{
		if(obj.Data == null)
		{
			return;
		}

		if(mIsClickButton)
		{
			mIsClickButton = false;
			return;
		}

		int dataIndex = (int)obj.Data;
		int NLBIndex = 0;
		
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}
		

		int maxCount = NrTSingleton<PVPShopManager>.Instance.GetCanBuyCountMax(dataIndex);
		double itemCount = System.Math.Ceiling(GetHSValue(NLBIndex) * maxCount);

		// When purchases are allowed and the slider is dragged to 0, the slider snaps back to
		// 1/max and the quantity to 1. This matches the floor that OnClick_Minus keeps.
		if(maxCount != 0 && itemCount == 0)
		{
			SetHSValue(NLBIndex , 1.0f / maxCount);
			itemCount = 1;
		}

		SetItemSelectCount(NLBIndex, (int)itemCount);
		SetPriceLabel(NLBIndex, NrTSingleton<PVPShopManager>.Instance.GetConsumePVPPoint(dataIndex, (int)itemCount));
		SetLastBuyItemInfo(dataIndex, (int)itemCount);
	}

	/// <summary>
	/// Caps the typed quantity at max: typing 15 with max 10 gives 10 and slider 1.0. Lower values
	/// are kept as typed.
	/// </summary>
	private void OnClick_TFCount(IUIObject obj)
	{
		if(obj.Data == null)
		{
			return;
		}

		int dataIndex = (int)obj.Data;
		int NLBIndex = 0;
		
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}
		

		int maxCount = NrTSingleton<PVPShopManager>.Instance.GetCanBuyCountMax(dataIndex);
		int itemCount = GetItemSelectCount(NLBIndex);

		if(itemCount > maxCount)
		{
			itemCount = maxCount;
		}
		
		SetHSValue(NLBIndex, (float)itemCount / maxCount);
		SetItemSelectCount(NLBIndex, itemCount);
		SetPriceLabel(NLBIndex, NrTSingleton<PVPShopManager>.Instance.GetConsumePVPPoint(dataIndex, itemCount));
		SetLastBuyItemInfo(dataIndex, itemCount);
	}

	/// <summary>
	/// Sends no packet itself. It looks up the slot's item data and reads the chosen quantity from
	/// the row.
	/// </summary>
	private void OnClick_Purchase(IUIObject obj)
	{
		if(obj.Data == null)
		{
			return;
		}
		
		int dataIndex = (int)obj.Data;
		int NLBIndex = 0;
		
		if(mNLBIndexDic.TryGetValue(dataIndex, out NLBIndex) == false)
		{
			return;
		}

		PVPSHOP_ITEM_INFO itemShopInfo = NrTSingleton<PVPShopManager>.Instance.GetNowShowItemData (dataIndex);
		if(itemShopInfo == null)
		{
			return;
		}
		
		int buyCount = GetItemSelectCount(NLBIndex);

		// A quantity of 0 shows notify text 194 and stops here.
		if(buyCount == 0)
		{
			Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify("194"), SYSTEM_MESSAGE_TYPE.INFO_1);
			return;
		}

		// If ShowForm does not return a PVPShop_MsgBox_BuyPVPP_Dlg, no data is passed.
		PVPShop_MsgBox_BuyPVPP_Dlg dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.PVPSHOP_MSGBOX_BUYPVPP_DLG) as PVPShop_MsgBox_BuyPVPP_Dlg;
		
		if(dlg != null)
		{
			dlg.SetData (itemShopInfo, buyCount, NrTSingleton<PVPShopManager>.Instance.GetConsumePVPPoint(dataIndex, buyCount),
			             NrTSingleton<PVPShopManager>.Instance.GetAddItemCount(dataIndex, buyCount));
		}

	}

	/// <summary>
	/// Opens the detail form without using the clicked row's data.
	/// </summary>
	private void OnClick_DetailInfo(IUIObject obj)
	{
		NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.PVPSHOP_DETAILINFO_DLG);
	}

}
