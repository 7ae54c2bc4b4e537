/*
 * Runs a store dialog with a tab bar over two horizontal scroll lists and a panel for an
 * accumulated purchase reward. Picking a tab goes through OnClickToolbar and Set_StoreItemList,
 * which clears both lists and fills one of them: voucher store entries go into m_NLB_Store and are
 * bound by MakeVoucherHero, while cash entries and material store entries go into
 * m_NLB_BuyResource and are bound through SetNLB_BuyResourceItem. Whether cash tabs are shown,
 * taken from ContentLimitManager, decides both the tab layout and how a tab position maps to a
 * TB_INDEX. Update refreshes the cash rows every frame, and purchase clicks either open other
 * dialogs or send request packets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Store_Dlg : Form, IUpdateable
{
	/// <summary>
	/// Names match the widget names that MakeMaterialList and MakeCashList look up on a
	/// m_NLB_BuyResource row.
	/// </summary>
	private enum NLB_BuyResource_Columns
	{
		DT_ITEMBG,
		DT_Goods,
		DT_GoodsFrame,
		DT_Goods2,
		DT_ItemOpBG,
		La_ItemOp,
		DT_NameLine,
		La_Name,
		BT_Purchase,
		DT_I_DragonJade,
		La_Price,
		La_Price03,
		La_Price02,
		DT_ArrowPrice,
		BT_Tooltip,
		DT_New,
		DT_Event,
		La_DetailTxt,
		LB_Count,
		DT_TimeBG,
		LB_Time,
		DT_SandGlass
	}

	/// <summary>
	/// Names match the widget names that MakeVoucherHero looks up on a m_NLB_Store row.
	/// </summary>
	private enum NLB_Store_Columns
	{
		DT_ITEMBG,
		DT_Goods,
		DT_NameTag,
		DT_NameLine,
		La_Name,
		BT_Purchase,
		DT_I_DragonJade,
		La_Price,
		La_Price03,
		La_Price02,
		DT_ArrowPrice,
		La_DetailTxt,
		BT_Tooltip,
		DT_New,
		DT_Event
	}

	/// <summary>
	/// Values follow tab order when cash tabs are shown. With cash tabs hidden, a tab position is
	/// shifted by two before it is read as one of these values.
	/// </summary>
	public enum TB_INDEX
	{
		CASH_RECOMMEND_INDEX,
		CASHINDEX,
		GENERALINDEX,
		MATERIALINDEX,
		BUFFINDEX,
		WARINDEX,
		OTHERSINDEX
	}

	/// <summary>
	/// Matches the seven tabs that SetTap_UseGoldTap names, indices 0 to 6.
	/// </summary>
	private const int MAX_TAB_COUNT = 7;

	private UITexture m_DT_PubBG;

	private UITextButton m_BT_Close;

	private UITextButton m_Button_MoneyInfo;

	private UITextButton m_Button_DragonBallPickupRate;

	private UITabBar m_TB_ToolBar;

	private BindScrollView m_NLB_Store;

	private UILabel m_La_TreasureJade;

	private UISprite m_DT_DragonJadeState_C;

	private UILabel m_La_GoldRemain;

	private UILabel m_La_DragonJadeRemain;

	private UISprite m_DT_TreasureJade;

	private BindScrollView m_NLB_BuyResource;

	private UISlider m_PB_GageBar;

	private UILabel m_La_AccBuyGold;

	/// <summary>
	/// One label per reward threshold. The loops in OnInitComponent and Set_UserItemInfo both run
	/// over exactly six entries.
	/// </summary>
	private UILabel[] m_La_BuyGold = new UILabel[6];

	private UITextButton m_Button_BuyGoldReward;

	private UITexture m_DT_Reward_FX;

	private UITextButton m_BT_BuyGoldRewardInfo;

	private UIBox m_DT_Notice;

	/// <summary>
	/// Created on demand by Set_UserItemInfo or SetGoldEffect and reused after that. OnClose
	/// destroys it and sets it to null, so the next open creates a new one.
	/// </summary>
	private BaseEffect m_GoldRewardEffect;

	/// <summary>
	/// Holds the raw tab position given by the tab bar, not the shifted store type. When cash tabs
	/// are hidden the two are different.
	/// </summary>
	private TB_INDEX selected;

	public override void OnInitComponent()
	{
		// The background texture is loaded right after its widget is fetched, because
		// SetBackGround writes to m_DT_PubBG.
		m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
		SetBackGround();
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_BT_Close.Click = delegate
		{
			Close();
		};
		m_Button_MoneyInfo = GetControl<UITextButton>("Button_MoneyInfo");
		m_Button_MoneyInfo.Click = OnClick_ChargedItemInfo;
		m_Button_DragonBallPickupRate = GetControl<UITextButton>("Button_DragonBallPickupRate");
		m_Button_DragonBallPickupRate.Click = OnClick_DragonBallPickupRate;
		m_TB_ToolBar = GetControl<UITabBar>("TB_ToolBar");
		m_NLB_Store = GetControl<BindScrollView>("NLB_Store");
		// Both lists scroll horizontally and take their depth from the container, so they draw in
		// the dialog's own layer order.
		m_NLB_Store.scrollDirection = UIScrollView.Movement.Horizontal;
		m_NLB_Store.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// Each time the store list needs a row shown, it passes the row and its bound STORE_ITEM
		// to MakeVoucherHero.
		m_NLB_Store.OnChange += MakeVoucherHero;
		m_La_GoldRemain = GetControl<UILabel>("La_GoldRemain");
		m_La_DragonJadeRemain = GetControl<UILabel>("La_DragonJadeRemain");
		m_La_TreasureJade = GetControl<UILabel>("La_TreasureJade");
		// The treasure jade widgets start hidden, and nothing in this class shows them again.
		m_La_TreasureJade.gameObject.SetActive(false);
		m_DT_TreasureJade = GetControl<UISprite>("DT_TreasureJade");
		m_DT_TreasureJade.gameObject.SetActive(false);
		m_DT_DragonJadeState_C = GetControl<UISprite>("DT_DragonJadeState_C");
		m_DT_DragonJadeState_C.gameObject.SetActive(false);
		m_NLB_BuyResource = GetControl<BindScrollView>("NLB_BuyResource");
		m_NLB_BuyResource.scrollDirection = UIScrollView.Movement.Horizontal;
		m_NLB_BuyResource.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// This list can hold STORE_ITEM and cash item data in the same run, so its handler sorts
		// rows by the type of the data.
		m_NLB_BuyResource.OnChange += SetNLB_BuyResourceItem;
		m_PB_GageBar = GetControl<UISlider>("PB_GageBar");
		// Looks up the labels La_BuyGold_0 to La_BuyGold_5 in order into m_La_BuyGold.
		for (int i = 0; i < 6; i++)
		{
			string name = $"La_BuyGold_{i}";
			m_La_BuyGold[i] = GetControl<UILabel>(name);
		}
		m_La_AccBuyGold = GetControl<UILabel>("La_AccBuyGold");
		m_Button_BuyGoldReward = GetControl<UITextButton>("Button_BuyGoldReward");
		m_DT_Reward_FX = GetControl<UITexture>("DT_Reward_FX");
		m_BT_BuyGoldRewardInfo = GetControl<UITextButton>("BT_BuyGoldRewardInfo");
		m_BT_BuyGoldRewardInfo.Click = OnClick_BuyGoldRewardInfo;
		m_DT_Notice = GetControl<UIBox>("DT_Notice");
		// The notice box starts hidden. Set_UserItemInfo shows it only while a gold reward can be
		// claimed.
		m_DT_Notice.gameObject.SetActive(false);
		// Layer 5 starts hidden. OnInitData shows it on each open, unless gold rewards are
		// content-limited.
		SetShowLayer(5, _isShow: false);
	}

	public override void OnInitData()
	{
		// Runs on each open, so the reward layer follows the current content limit even if it
		// changed since the last open.
		if (!NrTSingleton<ContentLimitManager>.Instance.IS_GoldReward())
		{
			SetShowLayer(5, _isShow: false);
		}
		else
		{
			SetShowLayer(5, _isShow: true);
		}
	}

	public override void OnShow()
	{
		// The list depths are copied again on every show, because the container depth can differ
		// between opens.
		m_NLB_Store.depth = base.container.depth;
		m_NLB_BuyResource.depth = base.container.depth;
		// The tab layout is rebuilt on every show from the cash tab content limit. Both layouts
		// select tab 0.
		if (!NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap())
		{
			SetTap_NotUseGoldTap();
		}
		else
		{
			SetTap_UseGoldTap();
		}
		// Requests the open sound and plays it as soon as it has downloaded.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		// Turns the pub dialog's graph back on when this dialog closes, if that dialog exists.
		Pub_Dlg pubDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Pub_Dlg>(G_ID.PUB_DLG);
		if (pubDlg != null)
		{
			pubDlg.SetActiveGraph(value: true);
		}
		if (m_GoldRewardEffect != null)
		{
			// A destroy time of zero removes the effect at once. The field is cleared so
			// Set_UserItemInfo or SetGoldEffect will create a new one.
			m_GoldRewardEffect.SetDestroyTime(0f);
			m_GoldRewardEffect = null;
		}
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Runs every frame while a cash tab is selected. It rebuilds the selected tab's list when the
	/// cash store reports it needs setting, then refreshes the reset countdown labels.
	/// </summary>
	public void Update()
	{
		// Both conditions are needed. With cash tabs hidden, positions 0 and 1 are material tabs,
		// and their rows hold STORE_ITEM data, which updateCashItemNextResetTime cannot read.
		if ((selected == TB_INDEX.CASHINDEX || selected == TB_INDEX.CASH_RECOMMEND_INDEX) && NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap())
		{
			// Rebuilds the list only when the cash store asks for it. The countdown labels below
			// are refreshed on every frame.
			if (NrTSingleton<CashStoreManager>.Instance.CashStore.NeedSetting())
			{
				Set_StoreItemList(selected);
			}
			updateCashItemNextResetTime();
		}
	}

	private void SetTap_UseGoldTap()
	{
		// Seven tabs: positions 0 and 1 are the cash tabs, and positions 2 to 6 use the same text
		// keys that SetTap_NotUseGoldTap puts on positions 0 to 4.
		m_TB_ToolBar.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2230");
		m_TB_ToolBar.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2430");
		m_TB_ToolBar.GetTabInfo(2u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("285");
		m_TB_ToolBar.GetTabInfo(3u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("287");
		m_TB_ToolBar.GetTabInfo(4u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("286");
		m_TB_ToolBar.GetTabInfo(5u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("288");
		m_TB_ToolBar.GetTabInfo(6u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("289");
		m_TB_ToolBar.selectIndex = 0u;
		// Every tab in the tab bar gets OnClickToolbar, which receives the tab position.
		for (int i = 0; i < m_TB_ToolBar.tabInfo_List.Count; i++)
		{
			m_TB_ToolBar.GetTabInfo((uint)i).callback = OnClickToolbar;
		}
		m_TB_ToolBar.UpdateTabMenu();
	}

	/// <summary>
	/// Five visible tabs. The text keys are those of positions 2 to 6 in the cash layout, which
	/// matches the shift by two in Set_StoreItemList.
	/// </summary>
	private void SetTap_NotUseGoldTap()
	{
		m_TB_ToolBar.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("285");
		m_TB_ToolBar.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("287");
		m_TB_ToolBar.GetTabInfo(2u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("286");
		m_TB_ToolBar.GetTabInfo(3u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("288");
		m_TB_ToolBar.GetTabInfo(4u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("289");
		// The last two tabs are switched off, and the loop below leaves them without a callback.
		m_TB_ToolBar.GetTabInfo(5u).status = UITabBar.TabBtnStatus.Deactive;
		m_TB_ToolBar.GetTabInfo(6u).status = UITabBar.TabBtnStatus.Deactive;
		m_TB_ToolBar.selectIndex = 0u;
		// Count - 2 skips the last two, switched-off tabs. With seven tabs it sets callbacks on
		// positions 0 to 4.
		for (int i = 0; i < m_TB_ToolBar.tabInfo_List.Count - 2; i++)
		{
			m_TB_ToolBar.GetTabInfo((uint)i).callback = OnClickToolbar;
		}
		m_TB_ToolBar.UpdateTabMenu();
	}

	private void SetBackGround()
	{
		string text = "Texture/Territory/";
		// The pattern match rejects both a failed load and an asset that is not a Texture2D. In
		// either case the old texture stays and only a warning is logged.
		if (Teldetec.Memory.ResourceCache.LoadFromResources(text + "territory_pub_bg") is Texture2D mainTexture && mainTexture != null)
		{
			m_DT_PubBG.mainTexture = mainTexture;
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_pub_bg.png load fail~~!!!");
		}
	}

	private void Init_Data()
	{
		// Opens on the cash recommend tab. When cash tabs are hidden, Set_StoreItemList reads that
		// position 0 as the general tab.
		Set_UserInfo(TB_INDEX.CASH_RECOMMEND_INDEX);
	}

	/// <summary>
	/// selectedIndex is a tab position. With cash tabs hidden, Set_StoreItemList shifts it by two,
	/// so passing MATERIALINDEX (3) shows the buff list (5).
	/// </summary>
	public void Set_UserInfo(TB_INDEX selectedIndex)
	{
		// Counts and the reward panel are refreshed before the list is built. The tab bar is then
		// moved to the same position so the highlight matches the list.
		Set_UserItemInfo();
		Set_StoreItemList(selectedIndex);
		m_TB_ToolBar.selectIndex = (uint)selectedIndex;
		m_TB_ToolBar.Clk_TabBtn((uint)selectedIndex);
	}

	public void RefreshStoreInfo()
	{
		// Rebuilds whatever list the current tab shows, using the stored raw tab position.
		Set_StoreItemList(selected);
	}

	private void OnClickToolbar(uint _idx)
	{
		// Stores the position before building, so Update and RefreshStoreInfo later rebuild the
		// same tab.
		selected = (TB_INDEX)_idx;
		Set_StoreItemList(selected);
	}

	public void Set_UserItemInfo()
	{
		// The first label shows the count of item 700001 and the second the count of 700072. These
		// are the two uniques that GetIconPath turns into sprite names.
		m_La_GoldRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700001L));
		m_La_DragonJadeRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700072L));
		// Without the gold reward content the reward layer stays hidden, so none of its widgets
		// are updated.
		if (!NrTSingleton<ContentLimitManager>.Instance.IS_GoldReward())
		{
			return;
		}
		string accBuyGoldText = string.Empty;
		int goldPoint = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldPoint;
		// Puts the accumulated point into text 2539 at the GoldNum parameter.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref accBuyGoldText, NrTSingleton<TableText>.Instance.GetTextByInterface("2539"), "GoldNum", goldPoint);
		m_La_AccBuyGold.text = accBuyGoldText;
		byte month = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_Month;
		// Each of the six thresholds for the stored month is written to its label. Thresholds that
		// Is_CheckBuyGold reports get the colour prefix from key 1102, and the others show the
		// plain number.
		for (int i = 0; i < 6; i++)
		{
			int num = NrTSingleton<GoldRewardManager>.Instance.Get_BuyGold(month, i);
			if (NrTSingleton<GoldRewardManager>.Instance.Is_CheckBuyGold(i))
			{
				string text = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1102")}{num}";
				m_La_BuyGold[i].text = text;
			}
			else
			{
				m_La_BuyGold[i].text = num.ToString();
			}
		}
		// When a reward can be claimed, the button gets the active sprite and a click handler. The
		// notice shows how many claims are left: for example, a maximum of 5 with 2 already
		// received shows "4".
		if (NrTSingleton<GoldRewardManager>.Instance.Is_GoldReward(month, goldPoint))
		{
			m_Button_BuyGoldReward.Init_BgSprite("Win_I_StorymodeItem");
			m_Button_BuyGoldReward.Click = OnClick_BuyGoldReward;
			m_DT_Notice.gameObject.SetActive(true);
			int maxRewardNum = NrTSingleton<GoldRewardManager>.Instance.GetMaxRewardNum();
			m_DT_Notice.text = (maxRewardNum - NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldRewardNum).ToString();
			// The running effect is reused if one exists. Otherwise a new one is created under
			// DT_Reward_FX with an infinite lifetime, so it lasts until it is hidden or until
			// OnClose destroys it.
			if (m_GoldRewardEffect != null)
			{
				m_GoldRewardEffect.GetEffect().SetActive(value: true);
			}
			else
			{
				Vector3 localPosition = Vector3.zero;
				m_GoldRewardEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_Reward_FX.gameObject, m_DT_Reward_FX.gameObject, "Fx_Reward", float.PositiveInfinity, localPosition);
			}
		}
		else
		{
			// With no claimable reward, the click handler is set to null, so pressing the button
			// does nothing. Any LeanTween tween on the button is also cancelled.
			m_Button_BuyGoldReward.Init_BgSprite("Win_I_StorymodeItem2");
			m_Button_BuyGoldReward.Click = null;
			LeanTween.cancel(m_Button_BuyGoldReward.gameObject);
			if (m_GoldRewardEffect != null)
			{
				m_GoldRewardEffect.GetEffect().SetActive(value: false);
			}
			m_DT_Notice.gameObject.SetActive(false);
		}
		// The gauge is set on both branches, right after the reward button state.
		m_PB_GageBar.value = NrTSingleton<GoldRewardManager>.Instance.GetGageValue();
	}

	private void Set_StoreItemList(TB_INDEX selectedIndex)
	{
		// With cash tabs hidden, a tab position becomes a store type by adding 2. For example,
		// position 0 gives GENERALINDEX and position 4 gives OTHERSINDEX.
		if (!NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap())
		{
			selectedIndex += 2;
		}
		// A value that matches no case, such as a shifted position above 6, leaves both lists
		// empty only if the method that clears them ran. Here no case runs, so the lists keep
		// their contents.
		switch (selectedIndex)
		{
		// The general tab is the only one that fills m_NLB_Store. Every other tab fills
		// m_NLB_BuyResource.
		case TB_INDEX.GENERALINDEX:
			SetShowDataVoucherHero();
			break;
		case TB_INDEX.MATERIALINDEX:
			SetShowDataItem(GAME.eSTORE_GROUP_TYPE.BUY_MATERIAL);
			break;
		case TB_INDEX.BUFFINDEX:
			SetShowDataItem(GAME.eSTORE_GROUP_TYPE.BUY_BUFFITEM);
			break;
		case TB_INDEX.WARINDEX:
			SetShowDataItem(GAME.eSTORE_GROUP_TYPE.BUY_WARITEM);
			break;
		case TB_INDEX.OTHERSINDEX:
			SetShowDataItem(GAME.eSTORE_GROUP_TYPE.BUY_OTRHES);
			break;
		case TB_INDEX.CASHINDEX:
			SetShowDataCashItem(GAME.eSTORE_GROUP_TYPE.BUY_CASHITEM);
			break;
		case TB_INDEX.CASH_RECOMMEND_INDEX:
			SetShowDataCashItem(GAME.eSTORE_GROUP_TYPE.BUY_CASHITEM_RECOMMEND);
			break;
		}
	}

	public void SetShowDataVoucherHero()
	{
		// Both lists are emptied first, so only the store list has rows while this tab is shown.
		NewListBoxClear();
		// Store group 51 holds the voucher entries. Entries with voucher type 0 are left out, the
		// same rule MakeVoucherHero applies when it binds a row.
		List<STORE_ITEM> group = NrTSingleton<StoreManager>.Instance.GetGroup(51);
		for (int i = 0; i < group.Count; i++)
		{
			STORE_ITEM storeItem = group[i];
			Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(storeItem.m_Idx);
			// A missing voucher entry stops the loop, and the method returns before the Repostiion
			// below.
			if (voucherData == null)
			{
				return;
			}
			if (voucherData.ui8VoucherType != 0)
			{
				m_NLB_Store.AddItem(group[i]);
			}
		}
		m_NLB_Store.Repostiion();
	}

	public void MakeVoucherHero(LoopBaseItem _item, object _data)
	{
		// The data is always a STORE_ITEM, because SetShowDataVoucherHero adds only STORE_ITEM
		// entries to m_NLB_Store.
		STORE_ITEM storeItem = (STORE_ITEM)_data;
		if (storeItem == null)
		{
			return;
		}
		Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(storeItem.m_Idx);
		if (voucherData == null)
		{
			return;
		}
		Protocol.Plugin.Define.eVOUCHER_TYPE voucherType = (Protocol.Plugin.Define.eVOUCHER_TYPE)voucherData.ui8VoucherType;
		// Type 0 entries were filtered out when the list was built, and this check skips them here
		// as well.
		if (voucherData.ui8VoucherType == 0)
		{
			return;
		}
		UILabel detailLabel = _item.Get<UILabel>("La_DetailTxt");
		// Default layout: only the jade icon and the single price label are visible. The PICKUP
		// branch then changes these flags for its own layout.
		_item.Get<UILabel>("La_Price03").gameObject.SetActive(value: false);
		_item.Get<UILabel>("La_Price02").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_ArrowPrice").gameObject.SetActive(value: false);
		_item.Get<UILabel>("La_DetailTxt02").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_I_DragonJade").gameObject.SetActive(value: true);
		_item.Get<UILabel>("La_Price").gameObject.SetActive(value: true);
		// The five upgrade voucher types bind the row in the same way: the purchase button goes to
		// Click_BuyGeneral, the icon comes from the price unique, and the label shows the price
		// count. Only Click_BuyGeneral treats the types differently.
		if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_COMMON_VOUCHER)
		{
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_BuyGeneral);
			_item.Get<UISprite>("DT_I_DragonJade", GetIconPath(storeItem.m_nItemUnique));
			_item.Get<UILabel>("La_Price").text = Plugin_Common.Number_Format(storeItem.m_nItemNum);
			// "0" in m_Explain means there is no description, and then the detail label keeps
			// whatever text it had.
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		else if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_EPIC_VOUCHER)
		{
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_BuyGeneral);
			_item.Get<UISprite>("DT_I_DragonJade", GetIconPath(storeItem.m_nItemUnique));
			_item.Get<UILabel>("La_Price").text = Plugin_Common.Number_Format(storeItem.m_nItemNum);
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		else if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_PREMIUM_VOUCHER)
		{
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_BuyGeneral);
			_item.Get<UISprite>("DT_I_DragonJade", GetIconPath(storeItem.m_nItemUnique));
			_item.Get<UILabel>("La_Price").text = Plugin_Common.Number_Format(storeItem.m_nItemNum);
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		else if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_CONTINOUS_COMMON_VOUCHER)
		{
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_BuyGeneral);
			_item.Get<UISprite>("DT_I_DragonJade", GetIconPath(storeItem.m_nItemUnique));
			_item.Get<UILabel>("La_Price").text = Plugin_Common.Number_Format(storeItem.m_nItemNum);
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		else if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_CONTINOUS_EPIC_VOUCHER)
		{
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_BuyGeneral);
			_item.Get<UISprite>("DT_I_DragonJade", GetIconPath(storeItem.m_nItemUnique));
			_item.Get<UILabel>("La_Price").text = Plugin_Common.Number_Format(storeItem.m_nItemNum);
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		else if (voucherType == Protocol.Plugin.Define.eVOUCHER_TYPE.PICKUP)
		{
			// A pickup voucher has no price. Its button opens the pickup dialog through
			// Click_PickupGacha, and the two price-area labels show fixed texts 649 and 3378.
			_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_strTextKey);
			_item.Get<UITextButton>("BT_Purchase", storeItem, Click_PickupGacha);
			_item.Get<UISprite>("DT_I_DragonJade").gameObject.SetActive(value: false);
			_item.Get<UILabel>("La_Price").gameObject.SetActive(value: false);
			_item.Get<UILabel>("La_Price02").gameObject.SetActive(value: true);
			_item.Get<UILabel>("La_Price02").text = NrTSingleton<TableText>.Instance.GetTextByInterface("649");
			_item.Get<UILabel>("La_DetailTxt02").gameObject.SetActive(value: true);
			_item.Get<UILabel>("La_DetailTxt02").text = NrTSingleton<TableText>.Instance.GetTextByInterface("3378");
			if (!storeItem.m_Explain.Equals("0"))
			{
				detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(storeItem.m_Explain);
			}
		}
		// Every voucher row loads the shared Card_Basic background bundle, with the platform
		// postfix and the asset extension added to the path.
		UITexture bgTexture = _item.Get<UITexture>("DT_ITEMBG");
		string url = "bundle/ui_image/Card_Basic";
		url = $"{url}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BundleLoadManager.Load(bgTexture, url, this, true);
		// The goods picture is loaded from the item's own icon path under bundle/, and the same
		// postfix and extension are added.
		UITexture goodsTexture = _item.Get<UITexture>("DT_Goods");
		url = "bundle/" + storeItem.m_strIconPath;
		url = $"{url}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BundleLoadManager.Load(goodsTexture, url, this, true);
	}

	private void Click_PickupGacha(UITextButton _obj)
	{
		// The dialog is opened before the list request is sent, so the reply has a dialog to fill.
		if (_obj.data is STORE_ITEM)
		{
			DLG_Pickup_Gacha pickupDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA);
			PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ body = new PROTOCOL.GAME.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ, body);
		}
	}

	private void Click_BuyGeneral(UITextButton _obj)
	{
		// The button's data is the STORE_ITEM that MakeVoucherHero bound to the purchase button.
		STORE_ITEM storeItem = _obj.data as STORE_ITEM;
		if (storeItem == null)
		{
			return;
		}
		MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSG_UI);
		if (msgBoxUI != null)
		{
			string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("2");
			string message = string.Empty;
			Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(storeItem.m_Idx);
			Protocol.Plugin.Define.eVOUCHER_TYPE voucherType = (Protocol.Plugin.Define.eVOUCHER_TYPE)voucherData.ui8VoucherType;
			// Upgrade common, epic and continuous epic use message 610 with the goldnum parameter.
			// Premium and continuous common use 609 with ballnum. Pickup and any other type leave
			// the message empty.
			switch (voucherType)
			{
			case Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_COMMON_VOUCHER:
			case Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_EPIC_VOUCHER:
			case Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_CONTINOUS_EPIC_VOUCHER:
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, NrTSingleton<TableText>.Instance.GetTextByMessageBox("610"), "goldnum", storeItem.m_nItemNum);
				break;
			case Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_PREMIUM_VOUCHER:
			case Protocol.Plugin.Define.eVOUCHER_TYPE.UPGRADE_CONTINOUS_COMMON_VOUCHER:
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, NrTSingleton<TableText>.Instance.GetTextByMessageBox("609"), "ballnum", storeItem.m_nItemNum);
				break;
			}
			// m_Idx is passed boxed as the callback object. Request_BuyGeneral unboxes it with a
			// cast to long, which only succeeds if the boxed value is a long.
			msgBoxUI.SetMsg(Request_BuyGeneral, storeItem.m_Idx, null, null, title, message, string.Empty, eMsgType.MB_OK_CANCEL);
			msgBoxUI.Open<MsgBoxUI>();
		}
	}

	private void Request_BuyGeneral(MsgBoxUI a_cthis, object a_oObject)
	{
		// No request is sent while the result dialog is open.
		Form form = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Gacha_Result11_Dlg>(G_ID.GACHA_RESULT11_DLG);
		if (form != null)
		{
			return;
		}
		// The close button and all visible purchase buttons are turned off before the packet is
		// sent. Nothing in this class turns them back on; SetEnableCloseButton and
		// SetNewListBoxButtonEnable are public.
		SetEnableCloseButton(value: false);
		SetNewListBoxButtonEnable(value: false);
		long itemID = (long)a_oObject;
		Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(itemID);
		if (voucherData != null)
		{
			PROTOCOL.GAME.GS_GENERAL_RECRUIT_GACHA_REQ request = new PROTOCOL.GAME.GS_GENERAL_RECRUIT_GACHA_REQ();
			// The request carries the voucher type and the store ID from the voucher data, not the
			// item index it was looked up with.
			request.type = voucherData.ui8VoucherType;
			request.storeIDX = voucherData.i64StoreID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_RECRUIT_GACHA_REQ, request);
		}
	}

	private void SetShowDataItem(GAME.eSTORE_GROUP_TYPE groupType)
	{
		// The cash items of the same group value are added first, so they come before the
		// STORE_ITEM entries in the list.
		NewListBoxClear();
		AddDataCashItem(groupType);
		List<STORE_ITEM> group = NrTSingleton<StoreManager>.Instance.GetGroup((int)groupType);
		for (int i = 0; i < group.Count; i++)
		{
			Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(group[i].m_Idx);
			// Only store entries that have voucher data with a nonzero type are shown.
			if (voucherData != null && voucherData.ui8VoucherType != 0)
			{
				m_NLB_BuyResource.AddItem(group[i]);
			}
		}
		m_NLB_BuyResource.Repostiion();
	}

	private void SetNLB_BuyResourceItem(LoopBaseItem _item, object _data)
	{
		// The row is bound by the type of its data: STORE_ITEM rows become material rows, and
		// anything else is cast to cash item data. Any other type would make that cast throw.
		if (_data is STORE_ITEM)
		{
			MakeMaterialList(ref _item, (STORE_ITEM)_data);
		}
		else
		{
			MakeCashList(ref _item, (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)_data);
		}
	}

	public void MakeMaterialList(ref LoopBaseItem _item, STORE_ITEM _stoerItem)
	{
		if (_stoerItem == null)
		{
			return;
		}
		Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(_stoerItem.m_Idx);
		if (voucherData == null)
		{
			return;
		}
		// The label is cleared because MakeCashList may have given the reused button a caption.
		UITextButton purchaseButton = _item.Get<UITextButton>("BT_Purchase");
		purchaseButton.Init_Label(string.Empty);
		purchaseButton.data = _stoerItem;
		purchaseButton.Click = Click_BuyItem;
		// The goods texture starts as the item's own texture. SetMateralGoodsImage replaces it
		// with a bundle when the store entry has an icon path.
		_item.Get<UITexture>("DT_Goods").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(voucherData.i32ItemUnique);
		_item.Get<UISprite>("DT_GoodsFrame").gameObject.SetActive(value: true);
		_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(_stoerItem.m_strTextKey);
		UISprite priceIcon = _item.Get<UISprite>("DT_I_DragonJade");
		priceIcon.gameObject.SetActive(value: true);
		priceIcon.spriteName = GetIconPath(_stoerItem.m_nItemUnique);
		UILabel priceLabel = _item.Get<UILabel>("La_Price");
		priceLabel.gameObject.SetActive(value: true);
		priceLabel.text = Plugin_Common.Number_Format(_stoerItem.m_nItemNum);
		UILabel detailLabel = _item.Get<UILabel>("La_DetailTxt");
		// "0" in m_Explain means there is no description, so the label is hidden instead of
		// keeping old text.
		if (!_stoerItem.m_Explain.Equals("0"))
		{
			detailLabel.gameObject.SetActive(value: true);
			detailLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(_stoerItem.m_Explain);
		}
		else
		{
			detailLabel.gameObject.SetActive(value: false);
		}
		UILabel itemOpLabel = _item.Get<UILabel>("La_ItemOp");
		UISprite itemOpBG = _item.Get<UISprite>("DT_ItemOpBG");
		// Option text is shown only for items in the ITEM_SHOP area whose language index parses to
		// a value above 0. int.Parse throws if that index is not numeric.
		if (Plugin_Item.Get_Item_Area(voucherData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA.ITEM_SHOP)
		{
			if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(voucherData.i32ItemUnique)) > 0)
			{
				string text = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(voucherData.i32ItemUnique), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(voucherData.i32ItemUnique));
				// The option text gets the colour prefix from key 1107.
				text = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1107")}{text}";
				itemOpLabel.gameObject.SetActive(value: true);
				itemOpLabel.text = text;
			}
			else
			{
				itemOpBG.gameObject.SetActive(value: false);
				itemOpLabel.gameObject.SetActive(value: false);
			}
		}
		else
		{
			itemOpBG.gameObject.SetActive(value: false);
			itemOpLabel.gameObject.SetActive(value: false);
		}
		// Widgets that only cash rows use are hidden, so a row reused from a cash entry shows none
		// of them.
		_item.Get<UITexture>("DT_Goods2").gameObject.SetActive(value: false);
		_item.Get<UILabel>("La_Price03").gameObject.SetActive(value: false);
		_item.Get<UILabel>("La_Price02").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_ArrowPrice").gameObject.SetActive(value: false);
		_item.Get<UITextButton>("BT_Tooltip").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_New").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_Event").gameObject.SetActive(value: false);
		_item.Get<UILabel>("LB_Count").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_TimeBG").gameObject.SetActive(value: false);
		_item.Get<UILabel>("LB_Time").gameObject.SetActive(value: false);
		_item.Get<UISprite>("DT_SandGlass").gameObject.SetActive(value: false);
		UITexture bgTexture = _item.Get<UITexture>("DT_ITEMBG");
		string url = $"bundle/ui_image/Card_Basic{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BundleLoadManager.Load(bgTexture, url, this, true);
		SetMateralGoodsImage(ref _item, _stoerItem);
	}

	private void SetMateralGoodsImage(ref LoopBaseItem _item, STORE_ITEM itemData)
	{
		UITexture goodsTexture = _item.Get<UITexture>("DT_Goods");
		UISprite goodsFrame = _item.Get<UISprite>("DT_GoodsFrame");
		string text = itemData.m_strIconPath;
		// Without an icon path, meaning empty or "0", the item texture set by MakeMaterialList
		// stays in place with its frame.
		if (string.IsNullOrEmpty(text) || text.Equals("0"))
		{
			goodsTexture.gameObject.SetActive(value: true);
			goodsFrame.gameObject.SetActive(value: true);
			return;
		}
		// With an icon path, the frame is hidden and the bundle picture is loaded into the same
		// DT_Goods texture.
		goodsFrame.gameObject.SetActive(value: false);
		BundleLoadManager.Load(goodsTexture, "bundle/" + $"{text}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}", this, true);
	}

	private Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA GetPeriodItemShowData()
	{
		// Builds an entry that exists only on the client for the recommend tab. It gets group 1,
		// so Click_BuyCashItem sends it to the trade dialog, and IDX -1.
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA periodItem = new Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA();
		periodItem.ApplePID = null;
		periodItem.canBuyOnlyGuildMember = false;
		periodItem.conditionGroup = 0;
		periodItem.conditionSort = 0;
		periodItem.Discount_Rate = 0;
		periodItem.eventKind = 0;
		periodItem.Gift = false;
		periodItem.GooglePID = null;
		periodItem.group = 1;
		List<Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA> group = NrTSingleton<CashStoreManager>.Instance.GetGroup(1);
		// Returns null when cash group 1 is empty. The entry borrows its icon from the first item
		// of that group.
		if (group == null || group.Count == 0)
		{
			return null;
		}
		periodItem.iconPath = group[0].iconPath;
		periodItem.IDX = -1L;
		periodItem.isCanRetract = false;
		periodItem.isGroupView = false;
		periodItem.isNew = false;
		periodItem.isRecommend = true;
		periodItem.isShow = true;
		periodItem.MainShow_Num = 0;
		periodItem.moneyType = 0;
		// The explain key 1595 and the text key 753 are table keys, read in MakeCashList through
		// ToString.
		periodItem.m_ExplainKey = 1595;
		periodItem.Price_KR = 0L;
		periodItem.Price_US = 0f;
		periodItem.OriginPrice_KR = 0;
		periodItem.OriginPrice_US = 0f;
		periodItem.isBonus = false;
		// No price is set, and the OriginPrice_KR of 0 makes MakeCashList take the single price
		// label path.
		periodItem.SaleNum = 1;
		periodItem.textKey = 753;
		periodItem.VipExp = 0;
		return periodItem;
	}

	private void AddDataCashItem(GAME.eSTORE_GROUP_TYPE groupType)
	{
		List<Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA> list = new List<Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA>();
		// The recommend tab puts the period entry first, if there is one, followed by cash groups
		// 4 and 3 in that order. Any other tab uses the cash group with the same number as the
		// store group type.
		if (groupType == GAME.eSTORE_GROUP_TYPE.BUY_CASHITEM_RECOMMEND)
		{
			Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA periodItem = GetPeriodItemShowData();
			if (periodItem != null)
			{
				list.Add(periodItem);
			}
			list.AddRange(NrTSingleton<CashStoreManager>.Instance.GetGroup(4));
			list.AddRange(NrTSingleton<CashStoreManager>.Instance.GetGroup(3));
		}
		else
		{
			// In this branch the manager's own list is used directly, not a copy.
			list = NrTSingleton<CashStoreManager>.Instance.GetGroup((int)groupType);
		}
		if (list == null)
		{
			return;
		}
		if (list.Count == 0)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Hidden entries are skipped, and so are entries with 0 purchases left. A count of -1,
			// which MakeCashList treats as no count to show, still passes.
			if (list[i].isShow && NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftBuyCount(list[i].IDX) != 0)
			{
				m_NLB_BuyResource.AddItem(list[i]);
			}
		}
		m_NLB_BuyResource.Repostiion();
	}

	private void SetShowDataCashItem(GAME.eSTORE_GROUP_TYPE groupType)
	{
		// Cash tabs show only cash entries. SetShowDataItem calls the same helper and then adds
		// store entries.
		NewListBoxClear();
		AddDataCashItem(groupType);
	}

	public void MakeCashList(ref LoopBaseItem _item, Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA _storeItem)
	{
		if (_storeItem == null)
		{
			return;
		}
		UITexture goods2Texture = _item.Get<UITexture>("DT_Goods2");
		goods2Texture.gameObject.SetActive(value: true);
		UITexture goodsTexture = _item.Get<UITexture>("DT_Goods");
		UISprite goodsFrame = _item.Get<UISprite>("DT_GoodsFrame");
		// With an icon path, DT_Goods2 is shown and the plain texture with its frame is hidden.
		// Without one the reverse applies. The bundle load below runs in both cases.
		string text = TKString.NEWString(_storeItem.iconPath);
		if (string.IsNullOrEmpty(text) || text.Equals("0"))
		{
			goodsTexture.gameObject.SetActive(value: true);
			goodsFrame.gameObject.SetActive(value: true);
			goods2Texture.gameObject.SetActive(value: false);
		}
		else
		{
			goodsTexture.gameObject.SetActive(value: false);
			goodsFrame.gameObject.SetActive(value: false);
			goods2Texture.gameObject.SetActive(value: true);
		}
		BundleLoadManager.Load(goods2Texture, "bundle/" + $"{text}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}", this, true);
		_item.Get<UILabel>("La_Name").text = NrTSingleton<TableText>.Instance.GetTextByInterface(_storeItem.textKey.ToString());
		UILabel priceLabel = _item.Get<UILabel>("La_Price");
		UILabel salePriceLabel = _item.Get<UILabel>("La_Price03");
		UILabel originPriceLabel = _item.Get<UILabel>("La_Price02");
		UISprite arrowPrice = _item.Get<UISprite>("DT_ArrowPrice");
		UITextButton purchaseButton = _item.Get<UITextButton>("BT_Purchase");
		UISprite moneyIcon = _item.Get<UISprite>("DT_I_DragonJade");
		// An original price above 0 switches to the sale layout: the sale price, the struck price
		// and the arrow take the place of the single price label.
		if (_storeItem.OriginPrice_KR > 0)
		{
			priceLabel.gameObject.SetActive(value: false);
			salePriceLabel.gameObject.SetActive(value: true);
			originPriceLabel.gameObject.SetActive(value: true);
			salePriceLabel.text = Plugin_Common.Number_Format(_storeItem.Price_TW);
			originPriceLabel.text = Plugin_Common.Number_Format(_storeItem.OriginPrice_TW);
			arrowPrice.gameObject.SetActive(value: true);
		}
		else
		{
			// A bonus entry shows fixed text 948 instead of a number.
			if (_storeItem.isBonus)
			{
				priceLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("948");
			}
			else
			{
				priceLabel.text = Plugin_Common.Number_Format(_storeItem.Price_TW);
			}
			priceLabel.gameObject.SetActive(value: true);
			salePriceLabel.gameObject.SetActive(value: false);
			originPriceLabel.gameObject.SetActive(value: false);
			arrowPrice.gameObject.SetActive(value: false);
		}
		// Group 1 entries have a captioned button and no price or currency icon. Other groups show
		// the I_NTD currency icon next to the price.
		if (_storeItem.group == 1)
		{
			purchaseButton.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("2231"));
			purchaseButton.data = _storeItem;
			purchaseButton.Click = Click_BuyCashItem;
			moneyIcon.gameObject.SetActive(value: false);
			priceLabel.gameObject.SetActive(value: false);
		}
		else
		{
			purchaseButton.Init_Label(string.Empty);
			purchaseButton.data = _storeItem;
			purchaseButton.Click = Click_BuyCashItem;
			moneyIcon.gameObject.SetActive(value: true);
			moneyIcon.spriteName = "I_NTD";
		}
		_item.Get<UILabel>("La_DetailTxt").text = NrTSingleton<TableText>.Instance.GetTextByInterface(_storeItem.m_ExplainKey.ToString());
		// The tooltip button of non-group-1 rows also calls Click_BuyCashItem, so it opens the
		// same dialog as the purchase button.
		if (_storeItem.group == 1)
		{
			_item.Get<UITextButton>("BT_Tooltip").gameObject.SetActive(value: false);
		}
		else
		{
			_item.Get<UITextButton>("BT_Tooltip", _storeItem, Click_BuyCashItem);
		}
		_item.Get<UISprite>("DT_New").gameObject.SetActive(_storeItem.isNew);
		_item.Get<UISprite>("DT_Event").gameObject.SetActive(_storeItem.isRecommend);
		int leftBuyCount = NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftBuyCount(_storeItem.IDX);
		// -1 means there is no purchase limit to show, and the count label is hidden. Otherwise
		// the remaining count goes into text 2120 at the count parameter.
		if (leftBuyCount == -1)
		{
			_item.Get<UILabel>("LB_Count").gameObject.SetActive(value: false);
		}
		else
		{
			string countFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2120");
			string countText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, countFormat, "count", leftBuyCount);
			_item.Get<UILabel>("LB_Count").text = countText;
		}
		UISprite timeBG = _item.Get<UISprite>("DT_TimeBG");
		UILabel timeLabel = _item.Get<UILabel>("LB_Time");
		UISprite sandGlass = _item.Get<UISprite>("DT_SandGlass");
		long leftResetTime = NrTSingleton<CashStoreManager>.Instance.CashStore.GetLeftResetTime(_storeItem.IDX);
		// -1 from the reset time means the entry does not reset, and the timer widgets are hidden.
		// The timer text itself is written every frame by updateCashItemNextResetTime.
		if (leftResetTime == -1)
		{
			timeBG.gameObject.SetActive(value: false);
			timeLabel.gameObject.SetActive(value: false);
			sandGlass.gameObject.SetActive(value: false);
		}
		else
		{
			timeBG.gameObject.SetActive(value: true);
			timeLabel.gameObject.SetActive(value: true);
			sandGlass.gameObject.SetActive(value: true);
		}
		// Widgets that only material rows use are hidden.
		_item.Get<UISprite>("DT_ItemOpBG").gameObject.SetActive(value: false);
		_item.Get<UILabel>("La_ItemOp").gameObject.SetActive(value: false);
		UITexture bgTexture = _item.Get<UITexture>("DT_ITEMBG");
		string url = $"bundle/ui_image/Card_Basic{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BundleLoadManager.Load(bgTexture, url, this, true);
	}

	/// <summary>
	/// Walks the visible row scripts and treats each purchase button's data as cash item data: on
	/// the cash tabs the rows on show hold cash items only.
	/// </summary>
	private void updateCashItemNextResetTime()
	{
		for (int i = 0; i < m_NLB_BuyResource.loopManager.itemScripts.Count; i++)
		{
			LoopBaseItem listItem = m_NLB_BuyResource.loopManager.itemScripts[i];
			UILabel timeLabel = listItem.Get<UILabel>("LB_Time");
			// Rows without a timer label or a purchase button are skipped.
			if (!(timeLabel == null))
			{
				UITextButton purchaseButton = listItem.Get<UITextButton>("BT_Purchase");
				if (!(purchaseButton == null))
				{
					Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)purchaseButton.data;
					if (cashItem != null)
					{
						// The label text comes from the cash store for the row's IDX. Update calls
						// this every frame, so the countdown moves.
						timeLabel.text = NrTSingleton<CashStoreManager>.Instance.CashStore.GetNextResetTime_Str(cashItem.IDX);
					}
				}
			}
		}
	}

	private void SetCashGoodsImage()
	{
		// Shows either the bundle picture or the plain texture with its frame for each cash row,
		// using the same icon-path rule as MakeCashList.
		for (int i = 0; i < m_NLB_BuyResource.loopManager.itemScripts.Count; i++)
		{
			LoopBaseItem listItem = (LoopBaseItem)m_NLB_BuyResource.loopManager.itemDatas[i];
			UITexture goodsTexture = listItem.Get<UITexture>("DT_Goods");
			if (!(goodsTexture == null))
			{
				UISprite goodsFrame = listItem.Get<UISprite>("DT_GoodsFrame");
				if (!(goodsFrame == null))
				{
					UITexture goods2Texture = listItem.Get<UITexture>("DT_Goods2");
					if (!(goods2Texture == null))
					{
						UITextButton purchaseButton = listItem.Get<UITextButton>("BT_Purchase");
						if (!(purchaseButton == null))
						{
							Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)purchaseButton.data;
							if (cashItem != null)
							{
								string text = TKString.NEWString(cashItem.iconPath);
								if (string.IsNullOrEmpty(text) || text.Equals("0"))
								{
									goodsTexture.gameObject.SetActive(value: true);
									goodsFrame.gameObject.SetActive(value: true);
									goods2Texture.gameObject.SetActive(value: false);
								}
								else
								{
									goodsTexture.gameObject.SetActive(value: false);
									goodsFrame.gameObject.SetActive(value: false);
									goods2Texture.gameObject.SetActive(value: true);
									BundleLoadManager.Load(goods2Texture, "bundle/" + $"{text}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}", this, true);
								}
							}
						}
					}
				}
			}
		}
	}

	private void Click_BuyCashItem(UITextButton _obj)
	{
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = _obj.data as Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA;
		if (cashItem == null)
		{
			return;
		}
		// Group checks come first. Group 1 opens the trade dialog, and group 4 opens the growth
		// dialog only when its IDX matches the growth plan event constant; otherwise it does
		// nothing. isGroupView is checked only for other groups.
		if (cashItem.group == 1)
		{
			Trade_CashStore_Dlg tradeCashStoreDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Trade_CashStore_Dlg>(G_ID.TRADE_CASHSTORE_DLG);
			if (tradeCashStoreDlg != null)
			{
				tradeCashStoreDlg.SetData();
			}
		}
		else if (cashItem.group == 4)
		{
			if (EVENT_CONSTANT_Manager.GetInstance().GetValue(GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_GROWTH_PLAN_SHOP_UNIQUE) == cashItem.IDX)
			{
				GrowthEvent_Dlg growthEventDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<GrowthEvent_Dlg>(G_ID.GROWTHEVENT_DLG);
				if (growthEventDlg != null)
				{
					growthEventDlg.SetData();
				}
			}
		}
		else if (cashItem.isGroupView)
		{
			Store_BuyInfo_Group_Dlg.SetBuyInfoDlg(cashItem);
		}
		else
		{
			Store_BuyInfo_Dlg.SetBuyInfoDlg(cashItem);
		}
	}

	private void Click_BuyItem(UITextButton _obj)
	{
		STORE_ITEM storeItem = _obj.data as STORE_ITEM;
		if (storeItem != null)
		{
			// The price is compared with the count of item 700001 unless the price unique is
			// 700072. For example, a price of 500 with 320 held opens the buy dialog asking for
			// 180.
			if (storeItem.m_nItemUnique != 700072L && Common_Item.GetItemNum(700001L) < storeItem.m_nItemNum)
			{
				NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
				MsgBox_BuyGold_Dlg.OpenDlg((int)(storeItem.m_nItemNum - Common_Item.GetItemNum(700001L)));
			}
			else
			{
				// With enough held, or when the price unique is 700072, the purchase is confirmed
				// in the buy item dialog.
				MsgBox_BuyItem_Dlg buyItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG);
				if (buyItemDlg != null)
				{
					buyItemDlg.SetData(storeItem);
				}
			}
		}
	}

	private void OnClick_ChargedItemInfo(UITextButton obj)
	{
		// Sends the count request before opening the dialog that shows the result.
		PROTOCOL.GS_CHARGED_ITEM_COUNT_REQ body = new PROTOCOL.GS_CHARGED_ITEM_COUNT_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHARGED_ITEM_COUNT_REQ, body);
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Charged_Item_Dlg>(G_ID.CHARGED_ITEM_DLG);
	}

	private void OnClick_DragonBallPickupRate(UITextButton obj)
	{
		SystemLanguage language = NrTSingleton<Language>.Instance.GetLanguage();
		int lang = 0;
		// Korean, Japanese and the two Chinese variants each get their own code. Any other
		// language falls back to 3, the same code as Traditional Chinese.
		switch (language)
		{
		case SystemLanguage.Korean:
			lang = 1;
			break;
		case SystemLanguage.Japanese:
			lang = 2;
			break;
		case SystemLanguage.ChineseTraditional:
			lang = 3;
			break;
		case SystemLanguage.ChineseSimplified:
			lang = 4;
			break;
		default:
			lang = 3;
			break;
		}
		string url = string.Format(NrTSingleton<NrTableDomain>.Instance.GetURL(5, lang));
		// Spaces are removed from the table URL before it is opened in the web view.
		url = url.Replace(" ", string.Empty);
		NrWebViewManager.I.OpenURL(url, true, true);
	}

	private void SetMaterialListItemVisible(ref UnityForms.NewListItem listItem, bool value, int slot)
	{
		// Sets six entries, three apart, starting at slot + 1. For example, slot 1 sets entries 2,
		// 5, 8, 11, 14 and 17.
		listItem.SetListItemData(1 + slot, value);
		listItem.SetListItemData(4 + slot, value);
		listItem.SetListItemData(7 + slot, value);
		listItem.SetListItemData(10 + slot, value);
		listItem.SetListItemData(13 + slot, value);
		listItem.SetListItemData(16 + slot, value);
	}

	private string GetIconPath(long unique)
	{
		// Only these two uniques have a sprite. Any other unique returns an empty name.
		switch (unique)
		{
		case 700001L:
			return "Win_I_Goldbar";
		case 700072L:
			return "Win_I_DragonJadeS";
		default:
			return string.Empty;
		}
	}

	public void SetEnableCloseButton(bool value)
	{
		m_BT_Close.isEnabled = value;
	}

	private void NewListBoxClear()
	{
		// Both lists are cleared on every tab change, so each tab shows only what it adds.
		m_NLB_Store.Clear();
		m_NLB_BuyResource.Clear();
		m_NLB_Store.Repostiion();
		m_NLB_BuyResource.Repostiion();
	}

	public void SetNewListBoxButtonEnable(bool value)
	{
		// Only the row scripts the loop manager holds at that moment are changed, and rows without
		// a purchase button are skipped.
		for (int i = 0; i < m_NLB_Store.loopManager.itemScripts.Count; i++)
		{
			LoopBaseItem storeListItem = m_NLB_Store.loopManager.itemScripts[i];
			UITextButton storeButton = storeListItem.Get<UITextButton>("BT_Purchase");
			if (!(storeButton == null))
			{
				storeButton.isEnabled = value;
			}
		}
		for (int j = 0; j < m_NLB_BuyResource.loopManager.itemScripts.Count; j++)
		{
			LoopBaseItem resourceListItem = m_NLB_BuyResource.loopManager.itemScripts[j];
			UITextButton resourceButton = resourceListItem.Get<UITextButton>("BT_Purchase");
			if (!(resourceButton == null))
			{
				resourceButton.isEnabled = value;
			}
		}
	}

	private void OnClick_BuyGoldReward(UITextButton obj)
	{
		PROTOCOL.GAME.GS_GOLD_REWARD_GET_REQ request = new PROTOCOL.GAME.GS_GOLD_REWARD_GET_REQ();
		// Sends the number of rewards already received.
		request.rewardNum = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldRewardNum;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GOLD_REWARD_GET_REQ, request);
	}

	private void OnClick_BuyGoldRewardInfo(UITextButton obj)
	{
		// The reward effect is hidden while the info dialog is opened. Set_UserItemInfo or
		// SetGoldEffect shows it again if a reward can still be claimed.
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<AccPurchaseReward_Dlg>(G_ID.ACCPURCHASEREWARD_DLG);
		if (m_GoldRewardEffect != null)
		{
			m_GoldRewardEffect.GetEffect().SetActive(value: false);
		}
	}

	public void SetGoldEffect()
	{
		// Uses the same claim check as Set_UserItemInfo, but changes only the effect: it shows or
		// creates the effect when a reward can be claimed, and hides it otherwise.
		int goldPoint = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldPoint;
		byte month = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_Month;
		if (NrTSingleton<GoldRewardManager>.Instance.Is_GoldReward(month, goldPoint))
		{
			if (m_GoldRewardEffect != null)
			{
				m_GoldRewardEffect.GetEffect().SetActive(value: true);
				return;
			}
			Vector3 localPosition = Vector3.zero;
			m_GoldRewardEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_Reward_FX.gameObject, m_DT_Reward_FX.gameObject, "Fx_Reward", float.PositiveInfinity, localPosition);
		}
		else if (m_GoldRewardEffect != null)
		{
			m_GoldRewardEffect.GetEffect().SetActive(value: false);
		}
	}
}
