/// <summary>
/// Shows the growth plan event: header art, a fixed period text, a purchase button priced from the
/// cash store, the count held of item 700001, and a list of missions from GrowthEventManager.
/// OnInitComponent binds the controls of two layers and hooks SetNLB_MissionItem to the list.
/// OnInitData does nothing, so the content is filled only when the public SetData is called. Each
/// row's reward button is enabled only while the plan is open, the mission is unclaimed and the
/// character level is high enough. Buying opens a buy-info dialog for the plan's store item, and
/// the gold button opens the store on its cash tab.
/// </summary>
public class GrowthEvent_Dlg : Form
{
	#region Control member variable declaration

	UITextButton m_BT_Close;

	UITexture m_DT_CardBG;
	UILabel m_LB_EventTime;
	UITexture m_DT_EventIcon;
	UITextButton m_BT_Buy;
	UISprite m_DT_Gold2;
	UILabel m_LB_Gold;
	BindScrollView m_NLB_Mission;
	UITextButton m_BT_GoldBuy;
	UILabel m_La_GoldRemain;

	#endregion

	/// <summary>
	/// Names of child controls inside a mission row, passed to LoopBaseItem.Get.
	/// </summary>
	string DT_nlbBG = "DT_nlbBG";
	string LB_MissonTitle = "LB_MissonTitle";
	string DT_ItemImage = "DT_ItemImage";
	string LB_ItemName = "LB_ItemName";
	string BT_Reward = "BT_Reward";
	string DT_Complete = "DT_Complete";

	public GrowthEvent_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		// Layer 3 holds the gold balance and gold purchase controls; both layers are bound before
		// SetData writes to them.
		SetLayer0();
		SetLayer3();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Keeps the list depth equal to the container depth it was initialised with.
		m_NLB_Mission.depth      = container.depth;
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
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		SetCloseButton(m_BT_Close);

		m_DT_CardBG   = GetControl<UITexture>("DT_CardBG");
		m_LB_EventTime    = GetControl<UILabel>("LB_EventTime");
		m_DT_EventIcon = GetControl<UITexture>("DT_EventIcon");
		// Assigning Click replaces any earlier handler with OnClick_Buy.
		m_BT_Buy		= GetControl<UITextButton>("BT_Buy");		m_BT_Buy.Click = OnClick_Buy;
		m_DT_Gold2		= GetControl<UISprite>("DT_Gold2");
		m_LB_Gold		= GetControl<UILabel>("LB_Gold");
		m_NLB_Mission = GetControl<BindScrollView>("NLB_Mission");

		// Initialises the list with the container's depth and the GUI layer id; each filled row
		// then calls SetNLB_MissionItem.
		m_NLB_Mission.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Mission.OnChange	+= SetNLB_MissionItem;
	}
	
	void SetLayer3()
	{
		m_BT_GoldBuy	= GetControl<UITextButton>("BT_GoldBuy");		m_BT_GoldBuy.Click = OnClick_GoldBuy;
		m_La_GoldRemain = GetControl<UILabel>("La_GoldRemain");
	}

	/// <summary>
	/// Not called by any of the dialog's lifecycle methods; fills the balance, then the header,
	/// then the list.
	/// </summary>
	public void SetData()
	{
		SetGoldData();

		SetInfo();

		SetNLB();
	}

	void SetGoldData()
	{
		// Shows the count held of item 700001, formatted by Decimal_Number_Format.
		m_La_GoldRemain.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700001));
	}
	
	void SetInfo()
	{
		SetCardBG();
		SetEventIcon();
		SetEventTime();
		SetBuyButton();
	}

	void SetCardBG()
	{
		string filePath = string.Format("bundle/ui_image/Card_Basic{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_CardBG, filePath, this);
	}
	
	void SetEventIcon()
	{
		// Looks up the event by the code held in GrowthEventManager; with no record, the icon is
		// left as it is.
		Protocol.Plugin.Define.EVENT_DATA eventData = NrTSingleton<EventManager>.Instance.GetEventData(NrTSingleton<GrowthEventManager>.Instance.GetEventCode());
		if(eventData == null) return;
		
		string filePath = string.Format("bundle/{0}{1}{2}", NrTSingleton<EventManager>.Instance.GetBundlePath(eventData.IDX), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_EventIcon, filePath, this);
	}
	
	void SetEventTime()
	{
		// Always shows the same interface text, with no date range.
		m_LB_EventTime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1780");
	}

	void SetBuyButton()
	{
		// When IsOpen is true, the price sprite and label are hidden and the button is disabled
		// with a fixed caption; otherwise the store price is shown and the button is enabled.
		if(NrTSingleton<GrowthEventManager>.Instance.IsOpen())
		{
			m_DT_Gold2.gameObject.SetActive(false);
			m_LB_Gold.gameObject.SetActive(false);
			m_BT_Buy.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1889");
			m_BT_Buy.isEnabled = false;
				
		}
		else
		{
			// The store item id is the growth plan shop event constant; if the store has no such
			// item, the method returns and the button keeps its previous state.
			Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = NrTSingleton<CashStoreManager>.Instance.GetItem(EVENT_CONSTANT_Manager.GetInstance().GetValue(GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_GROWTH_PLAN_SHOP_UNIQUE));
			if(cashItem == null) return;

			m_DT_Gold2.spriteName = "I_NTD";
			// Price_TW is printed as is beside the I_NTD sprite, whose atlas is found by sprite
			// name.
			m_LB_Gold.text = cashItem.Price_TW.ToString();
			m_DT_Gold2.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Gold2.spriteName);
			m_BT_Buy.text = string.Empty;
			m_BT_Buy.isEnabled = true;
		}
	}
	
	void SetNLB()
	{
		// Clearing first means repeated SetData calls do not duplicate rows.
		m_NLB_Mission.Clear();

		for(int i=0; i<NrTSingleton<GrowthEventManager>.Instance.GetGrowthEventCount(); ++i)
		{
			GrowthEvent growthEvent = NrTSingleton<GrowthEventManager>.Instance.GetGrowthEventData(i);
			if(growthEvent == null) continue;
			
			m_NLB_Mission.AddItem(growthEvent);
		}

		// No separate button pass follows; each row sets its own button state in
		// SetNLB_MissionItem.
		m_NLB_Mission.Repostiion();
	}
	
	void SetNLB_MissionItem(LoopBaseItem _item, object _data)
	{
		// _data is the GrowthEvent added in SetNLB; the cast throws for any other type.
		GrowthEvent growthEvent = (GrowthEvent)_data;

		UILabel titleLabel = _item.Get<UILabel>(LB_MissonTitle);
		titleLabel.text = NrTSingleton<TableText>.Instance.GetText("challenge", growthEvent.conditionTextKey.ToString());

		UISprite itemTexture = _item.Get<UISprite>(DT_ItemImage);
		// Each mission has one reward here: rewardUnique and rewardNum are single values, not
		// arrays.
		itemTexture.spriteName = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(growthEvent.rewardUnique);
		itemTexture.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(itemTexture.spriteName);
		
		UILabel itemNameLabel = _item.Get<UILabel>(LB_ItemName);
		string parseItemName = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref parseItemName, NrTSingleton<TableText>.Instance.GetTextByInterface("1761"), "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(growthEvent.rewardUnique), "count", growthEvent.rewardNum);
		itemNameLabel.text = parseItemName;

		// Stores growthEvent.IDX as the button's data, which IsCheckEnd below and OnClick_Reward
		// read back as an int.
		UITextButton buttonControl = _item.Get<UITextButton>(BT_Reward, growthEvent.IDX, OnClick_Reward);

		UISprite completeSprite = _item.Get<UISprite>(DT_Complete);
		// Three states: plan not open gives a disabled button with no marker; a claimed mission
		// gives a disabled button with the marker; otherwise the button is enabled when character
		// level is at least param, so level 10 with param 10 enables it and level 9 does not.
		if(!NrTSingleton<GrowthEventManager>.Instance.IsOpen())
		{
			buttonControl.isEnabled = false;
			completeSprite.gameObject.SetActive(false);
		}
		else if(NrTSingleton<GrowthEventManager>.Instance.IsCheckEnd((int)buttonControl.data))
		{
			buttonControl.isEnabled = false;
			completeSprite.gameObject.SetActive(true);
		}
		else
		{
			if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetLevel() >= growthEvent.param)
				buttonControl.isEnabled = true;
			else
				buttonControl.isEnabled = false;
			
			completeSprite.gameObject.SetActive(false);
		}
	}

	#region OnClick Method

	void OnClick_Buy(UITextButton obj)
	{
		// Looks up the same store item as SetBuyButton and passes it to the buy-info dialog.
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = NrTSingleton<CashStoreManager>.Instance.GetItem(EVENT_CONSTANT_Manager.GetInstance().GetValue(GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_GROWTH_PLAN_SHOP_UNIQUE));
		Store_BuyInfo_Dlg.SetBuyInfoDlg(cashItem);
	}

	void OnClick_GoldBuy(UITextButton obj)
	{
		// Does nothing when the cash tab is not to be shown.
		if(!NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap())
			return;
		
		Store_Dlg frm = (Store_Dlg)MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>((G_ID)G_ID.STORE_DLG, string.Empty);
		if(frm == null) return;
		
		// Opens the store and switches it to the cash tab; a null form from Open stops here.
		frm.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
	}

	void OnClick_Reward(UITextButton obj)
	{
		if(obj.data == null) return;

		// Sends a claim request with the mission IDX taken from the button's data.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		var param = new PROTOCOL.GS_GROWTHEVENT_ITEM_ADD_REQ();
		param.IDX = (int) obj.data;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GROWTHEVENT_ITEM_ADD_REQ, param);
	}

	#endregion
}
