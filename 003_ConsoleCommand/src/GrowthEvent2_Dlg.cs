/// <summary>
/// Shows a mission list for the second growth event: a card background and event icon loaded from
/// asset bundles, an event period label, and a scrolling list with one row per non-null entry from
/// GrowthEvent2Manager. OnInitComponent binds the controls and hooks SetNLB_MissionItem to the
/// list's OnChange, then OnInitData calls SetData, which fills the header and rebuilds the list.
/// Each row gets a reward button tagged with the mission's IDX and a detail button tagged with the
/// row index. SetRewardButton then walks the row scripts to enable, grey out or mark each reward as
/// complete. A reward click sends a claim request, and a detail click opens a detail dialog.
/// </summary>
public class GrowthEvent2_Dlg : Form
{
	#region Control member variable declaration

	UITextButton m_BT_Close;

	UITexture m_DT_CardBG;
	UILabel m_LB_EventTime;
	UITexture m_DT_EventIcon;
	BindScrollView m_NLB_Mission;

	#endregion

	/// <summary>
	/// Names of child controls inside a mission row, passed to LoopBaseItem.Get when rows are
	/// filled and when their buttons are updated.
	/// </summary>
	string DT_nlbBG = "DT_nlbBG";
	string LB_MissonTitle = "LB_MissonTitle";
	string DT_ItemImage = "DT_ItemImage";
	string LB_ItemName = "LB_ItemName";
	string BT_Reward = "BT_Reward";
	string DT_Complete = "DT_Complete";
	string BT_Detail = "BT_Detail";

	public GrowthEvent2_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		SetLayer0();
	}

	public override void OnInitData()
	{
		SetData();
	}

	public override void OnShow()
	{
		// Keeps the list's draw depth in step with the dialog container, the same depth the list
		// was initialised with in SetLayer0.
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

	/// <summary>
	/// Runs from OnInitComponent, before OnInitData calls SetData, so the list is initialised and
	/// its OnChange handler attached before any item is added.
	/// </summary>
	void SetLayer0()
	{
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		SetCloseButton(m_BT_Close);

		m_DT_CardBG   = GetControl<UITexture>("DT_CardBG");
		m_LB_EventTime    = GetControl<UILabel>("LB_EventTime");
		m_DT_EventIcon = GetControl<UITexture>("DT_EventIcon");
		// The mission list here is bound to the control named NLB_Mission2.
		m_NLB_Mission = GetControl<BindScrollView>("NLB_Mission2");

		// Initialises the list with the container's depth and the GUI layer id.
		m_NLB_Mission.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		// The list calls SetNLB_MissionItem for each row it fills, with the row script and the
		// object that was passed to AddItem.
		m_NLB_Mission.OnChange	+= SetNLB_MissionItem;
	}

	/// <summary>
	/// Fills the header first, then the list, whose last step updates the reward buttons.
	/// </summary>
	public void SetData()
	{
		SetInfo();

		SetNLB();
	}

	void SetInfo()
	{
		SetCardBG();
		SetEventIcon();
		SetEventTime();
	}

	void SetCardBG()
	{
		// The path is a fixed base name followed by the platform postfix and the bundle asset
		// extension.
		string filePath = string.Format("bundle/ui_image/Card_Basic{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_CardBG, filePath, this);
	}

	void SetEventIcon()
	{
		// Looks up the event record by the code held in GrowthEvent2Manager; if there is none, the
		// icon texture is left untouched.
		Protocol.Plugin.Define.EVENT_DATA eventData = NrTSingleton<EventManager>.Instance.GetEventData(NrTSingleton<GrowthEvent2Manager>.Instance.GetEventCode());
		if(eventData == null) return;

		// The bundle path comes from EventManager.GetBundlePath for the event's IDX, with the same
		// postfix and extension as the background.
		string filePath = string.Format("bundle/{0}{1}{2}", NrTSingleton<EventManager>.Instance.GetBundlePath(eventData.IDX), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BundleLoadManager.Load(m_DT_EventIcon, filePath, this);
	}

	void SetEventTime()
	{
		Protocol.Plugin.Define.EVENT_DATA eventData = NrTSingleton<EventManager>.Instance.GetEventData(NrTSingleton<GrowthEvent2Manager>.Instance.GetEventCode());
		if(eventData == null) return;

		// An event with limited_Type 2 and active_Type 1 shows a fixed interface text; any other
		// combination shows a start and end date.
		if(eventData.limited_Type == 2 && eventData.active_Type == 1)
		{
			m_LB_EventTime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1780");
		}
		else
		{
			// Server times become local dates, then the month, day and hour of start and end fill
			// the mm1/dd1/hh1 and mm2/dd2/hh2 tokens; minutes and years are not shown.
			System.DateTime startTime = Plugin_Common.GetLocalDate(eventData.startTime);
			System.DateTime endTime = Plugin_Common.GetLocalDate(eventData.endTime);
			string bascStr = NrTSingleton<TableText>.Instance.GetTextByInterface("1781");
			string parseStr = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref parseStr, bascStr, "mm1", startTime.Month, "dd1", startTime.Day, "hh1", startTime.Hour, "mm2", endTime.Month, "dd2", endTime.Day, "hh2", endTime.Hour);
			m_LB_EventTime.text = parseStr;
		}
	}

	void SetNLB()
	{
		// Clearing first means repeated SetData calls do not duplicate rows.
		m_NLB_Mission.Clear();

		for(int i=0; i<NrTSingleton<GrowthEvent2Manager>.Instance.GetGrowthEventCount(); ++i)
		{
			GrowthEvent2 growthEvent = NrTSingleton<GrowthEvent2Manager>.Instance.GetGrowthEventData(i);
			if(growthEvent == null) continue;

			m_NLB_Mission.AddItem(growthEvent);
		}

		// Lays out the rows after all items are added; SetRewardButton runs afterwards and reads
		// the row scripts from loopManager.itemScripts.
		m_NLB_Mission.Repostiion();

		SetRewardButton();
	}

	void SetNLB_MissionItem(LoopBaseItem _item, object _data)
	{
		// _data is the GrowthEvent2 added in SetNLB; the cast throws for any other type.
		GrowthEvent2 growthEvent = (GrowthEvent2)_data;

		UILabel titleLabel = _item.Get<UILabel>(LB_MissonTitle);
		// The title comes from the challenge text table, keyed by conditionTextKey as a string.
		titleLabel.text = NrTSingleton<TableText>.Instance.GetText("challenge", growthEvent.conditionTextKey.ToString());

		UISprite itemTexture = _item.Get<UISprite>(DT_ItemImage);
		// Only the first reward (index 0 of rewardUnique and rewardNum) is shown; its sprite name
		// also selects the atlas that holds it.
		itemTexture.spriteName = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(growthEvent.rewardUnique[0]);
		itemTexture.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(itemTexture.spriteName);

		UILabel itemNameLabel = _item.Get<UILabel>(LB_ItemName);
		string parseItemName = string.Empty;
		// The template's itemname and count tokens are filled with the first reward's name and
		// amount.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref parseItemName, NrTSingleton<TableText>.Instance.GetTextByInterface("1761"), "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(growthEvent.rewardUnique[0]), "count", growthEvent.rewardNum[0]);
		itemNameLabel.text = parseItemName;

		// Attaches OnClick_Reward with growthEvent.IDX as data; OnClick_Reward and SetRewardButton
		// later read the button's data as that int.
		_item.Get<UITextButton>(BT_Reward, growthEvent.IDX, OnClick_Reward);
		// The detail button carries the row index, not IDX; OnClick_Detail hands it to
		// GrowthEvent2_Detail_Dlg.SetData.
		_item.Get<UITextButton>(BT_Detail, _item.index, OnClick_Detail);

		UISprite completeSprite = _item.Get<UISprite>(DT_Complete);
		// The complete marker starts hidden here; SetRewardButton turns it on for finished
		// missions.
		completeSprite.gameObject.SetActive(false);
	}

	void SetRewardButton()
	{
		// If the user has no building for id 1, the method returns and the buttons stay as the
		// rows drew them.
		if(Common_Building_Manager.Get_UserBuilding(1) == null) return;

		// For each manager index i, scans the live row scripts for the one whose index equals i;
		// rows not in itemScripts are not touched.
		for(int i=0; i<NrTSingleton<GrowthEvent2Manager>.Instance.GetGrowthEventCount(); ++i)
		{
			for(int j=0; j<m_NLB_Mission.loopManager.itemScripts.Count; ++j)
			{
				LoopBaseItem item = m_NLB_Mission.loopManager.itemScripts[j];
				if(item.index != i) continue;

				UITextButton buttonControl = item.Get<UITextButton>(BT_Reward);
				if(buttonControl == null) continue;

				UISprite completeSprite = item.Get<UISprite>(DT_Complete);
				if(completeSprite == null) continue;

				GrowthEvent2 growthEvent = NrTSingleton<GrowthEvent2Manager>.Instance.GetGrowthEventData(i);
				if(growthEvent == null) continue;

				// A claimed mission (IsCheckEnd on the button's IDX) gets a disabled button with
				// the Win_B_Purchase04 background and the complete marker.
				if(NrTSingleton<GrowthEvent2Manager>.Instance.IsCheckEnd((int)buttonControl.data))
				{
					buttonControl.isEnabled = false;
					buttonControl.Init_BgSprite("Win_B_Purchase04");
					completeSprite.gameObject.SetActive(true);
				}
				else
				{
					completeSprite.gameObject.SetActive(false);

					// An unclaimed mission is enabled only when the level of building 1 reaches
					// growthEvent.param; with param 5, level 4 leaves it disabled and level 5
					// enables it.
					if(Common_Building_Manager.Get_UserBuilding(1).Level >= growthEvent.param)
					{
						buttonControl.isEnabled = true;
						buttonControl.Init_BgSprite("Win_B_Purchase03");
					}
					else
					{
						buttonControl.isEnabled = false;
						buttonControl.Init_BgSprite("Win_B_Purchase04");
					}
				}
			}
		}
	}

	#region OnClick Method

	void OnClick_Reward(UITextButton obj)
	{
		// Buttons without data are ignored.
		if(obj.data == null) return;

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		// Sends a claim request carrying the mission IDX; the dialog changes no state of its own
		// here.
		var param = new PROTOCOL.GS_GROWTHEVENT2_ITEM_ADD_REQ();
		param.IDX = (int) obj.data;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GROWTHEVENT2_ITEM_ADD_REQ, param);
	}

	void OnClick_Detail(UITextButton obj)
	{
		if(obj.data == null) return;

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		// The row index on the detail button goes to the detail dialog once UIMgr opens it; if
		// Open returns null, nothing more happens.
		int index = (int) obj.data;
		GrowthEvent2_Detail_Dlg frm = MonoBehaviour_Singleton<UIMgr>.Instance.Open<GrowthEvent2_Detail_Dlg>(G_ID.GROWTHEVENT2_DETAIL_DLG, string.Empty);
		if(frm != null)
		{
			frm.SetData(index);
		}
	}

	#endregion
}
