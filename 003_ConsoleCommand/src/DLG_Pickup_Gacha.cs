/*
 * Runs a pick-up gacha dialog. The server's list of 50 card slots is split into rows of ten for a
 * scrolling card grid, and a rate table fills a second list with one general per row. Clicking a
 * face-down card toggles it in slotIdxList, up to ten. UpdateSelectNum then recomputes the draw
 * count, the total cost and whether the draw button and the hint toast show. The draw button
 * checks the held item count against the cost and asks for confirmation, and On_OK sends the
 * chosen slot indexes. pickupGachaList holds the revealed cards and feeds both the remaining-card
 * counter and the per-general remaining counts.
 */
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DLG_Pickup_Gacha : Form
{
	/// <summary>
	/// Row payload for the card list, holding one card per slot widget of a list item.
	/// </summary>
	public class Nlb_Cardlist_Info
	{
		public PICKUP_GACHA_INFO[] info_Array = new PICKUP_GACHA_INFO[10];
	}

	/// <summary>
	/// Row payload for the score list; SetNlbScoreListData fills only the first element and
	/// SetScoreList reads only the first element.
	/// </summary>
	public class Nlb_Scorelist_Info
	{
		public NrDataPickupRate[] info_Array = new NrDataPickupRate[5];
	}

	private const int MAX_SLOT = 10;

	private const int MAX_SCORE_SLOT = 5;

	/// <summary>
	/// Cards chosen for the next draw, at most ten; cleared by InitValueNumData and read by On_OK
	/// to build the request.
	/// </summary>
	private List<PICKUP_GACHA_INFO> slotIdxList = new List<PICKUP_GACHA_INFO>();

	/// <summary>
	/// Cards from the latest server list whose i32GeneralIdx is positive, meaning already revealed;
	/// rebuilt on every list ack.
	/// </summary>
	private List<PICKUP_GACHA_INFO> pickupGachaList = new List<PICKUP_GACHA_INFO>();

	private UITextButton BtClose;

	private BindScrollView NlbCardlist;

	private BindScrollView NlbScoreList;

	private UISprite DtRollShadow;

	private PICKUP_GACHA_INFO m_Item;

	private UITextButton BT_PickupGachaRate;

	private UITextButton BT_Reset;

	private UITextButton BT_Gacha;

	private UITextButton BT_Help;

	private UILabel Label_DragonNum;

	private UILabel Label_GachaNum;

	private UILabel Label_GachaDragonNum;

	private UILabel La_PickupCardCount;

	public UIPanel m_PL_ToastMsgBoxPanel;

	private UISprite Sprite_ToastMsgBox;

	private UILabel Label_ToastMsgBox;

	/// <summary>
	/// Set by Is_Select_Image to the selection sprite it last turned on.
	/// </summary>
	private UISprite m_SelectTexture;

	private string GunAssetPath = string.Empty;

	private string BronzeCardAssetPath = string.Empty;

	private string SilverCardAssetPath = string.Empty;

	private string GoldCardAssetPath = string.Empty;

	private string DragonGodCardAssetPath = string.Empty;

	/// <summary>
	/// Builds the card background bundle paths, binds named widgets from the data context and wires
	/// the click and list callbacks; OnInitData and OnShow use the fields bound here, so this has
	/// to run first.
	/// </summary>
	public override void OnInitComponent()
	{
		GunAssetPath = "bundle/ui_image/NationGun_BG";
		BronzeCardAssetPath = "bundle/ui_image/Card_Bronze";
		SilverCardAssetPath = "bundle/ui_image/Card_Silver";
		GoldCardAssetPath = "bundle/ui_image/Card_Gold";
		DragonGodCardAssetPath = "bundle/ui_image/Card_DragonGod";
		// Each base path gets the platform postfix and then the bundle extension appended, giving
		// the full string that BundleLoadManager.Load receives in SetCardList.
		GunAssetPath = $"{GunAssetPath}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BronzeCardAssetPath = $"{BronzeCardAssetPath}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		SilverCardAssetPath = $"{SilverCardAssetPath}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		GoldCardAssetPath = $"{GoldCardAssetPath}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		DragonGodCardAssetPath = $"{DragonGodCardAssetPath}{TsPlatform.GetPlatformPostfix()}{TsBundle.Option.extAsset}";
		BtClose = base.dataBindContext.Get<UITextButton>("BT_Close");
		BtClose.Click = delegate
		{
			base.container.Close();
		};
		NlbCardlist = base.dataBindContext.Get<BindScrollView>("NLB_CardList");
		NlbCardlist.isEnableClick = true;
		NlbCardlist.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		BindScrollView nlbCardlist = NlbCardlist;
		// SetCardList is called for each list item as its row data is bound.
		nlbCardlist.OnChange += new Action<LoopBaseItem, object>(SetCardList);
		NlbScoreList = base.dataBindContext.Get<BindScrollView>("NLB_ScoreList");
		NlbScoreList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		BindScrollView nlbScoreList = NlbScoreList;
		nlbScoreList.OnChange += new Action<LoopBaseItem, object>(SetScoreList);
		BT_PickupGachaRate = base.dataBindContext.Get<UITextButton>("BT_PickupGachaRate");
		BT_PickupGachaRate.Click = new Action<UITextButton>(OnClickBtnPickupGachaRate);
		BT_Reset = base.dataBindContext.Get<UITextButton>("BT_Reset");
		BT_Reset.Click = new Action<UITextButton>(OnClickBtnReset);
		BT_Gacha = base.dataBindContext.Get<UITextButton>("BT_Gacha");
		BT_Gacha.Click = new Action<UITextButton>(OnClickBtnGacha);
		BT_Help = base.dataBindContext.Get<UITextButton>("BT_Help");
		BT_Help.Click = new Action<UITextButton>(OnClickBtnHelp);
		Label_DragonNum = base.dataBindContext.Get<UILabel>("Label_DragonNum");
		Label_GachaNum = base.dataBindContext.Get<UILabel>("Label_GachaNum");
		Label_GachaDragonNum = base.dataBindContext.Get<UILabel>("Label_GachaDragonNum");
		La_PickupCardCount = base.dataBindContext.Get<UILabel>("La_PickupCardCount");
		m_PL_ToastMsgBoxPanel = base.dataBindContext.Get<UIPanel>("Layer_2");
		Sprite_ToastMsgBox = base.dataBindContext.Get<UISprite>("Sprite_ToastMsgBox");
		Label_ToastMsgBox = base.dataBindContext.Get<UILabel>("Label_ToastMsgBox");
	}

	/// <summary>
	/// RefreshData is empty, so this only resets the selection state and labels through
	/// InitValueNumData.
	/// </summary>
	public override void OnInitData()
	{
		RefreshData();
		InitValueNumData();
	}

	/// <summary>
	/// Keeps both lists at the dialog's depth and puts the toast panel two above it so the toast
	/// draws over them.
	/// </summary>
	public override void OnShow()
	{
		NlbCardlist.depth = base.container.depth;
		NlbScoreList.depth = base.container.depth;
		m_PL_ToastMsgBoxPanel.depth = base.container.depth + 2;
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
	/// Binds one card row. Slot 0 widgets have no name suffix and slots 1-9 use the slot number, so
	/// slot 3 reads "DT_Select3". A card with i32GeneralIdx &lt;= 0 is still face down: its back
	/// stays clickable and its mark shows only if slotIdxList holds a card with the same slot
	/// index. A revealed card hides its back and gets a portrait, name, stars and a grade-based
	/// background.
	/// </summary>
	private void SetCardList(LoopBaseItem _item, object _data)
	{
		Nlb_Cardlist_Info cardRow = (Nlb_Cardlist_Info)_data;
		for (int i = 0; i < cardRow.info_Array.Length; i++)
		{
			string suffix = string.Empty;
			if (i != 0)
			{
				suffix = i.ToString();
			}
			UISprite selectSprite = _item.dataContext.Get<UISprite>($"DT_Select{suffix}");
			UITextButton cardBackButton = _item.dataContext.Get<UITextButton>($"DT_CardBGBack{suffix}");
			UITexture generalImage = _item.dataContext.Get<UITexture>($"DT_GImage{suffix}");
			UILabel generalNameLabel = _item.dataContext.Get<UILabel>($"La_GName{suffix}");
			UILabel talentLabel = _item.dataContext.Get<UILabel>($"La_talent{suffix}");
			UITexture cardBgTexture = _item.dataContext.Get<UITexture>($"DT_CardBG{suffix}");
			// The card stored on the button is how Click_SelectCard and Is_Select_Image find which
			// slot was clicked.
			cardBackButton.data = cardRow.info_Array[i];
			cardBackButton.Click = new Action<UITextButton>(Click_SelectCard);
			if (cardRow.info_Array[i].i32GeneralIdx <= 0)
			{
				// Matching by i32SlotIdx rather than by object finds the selection even when the
				// row holds a different PICKUP_GACHA_INFO instance for the same slot.
				selectSprite.gameObject.SetActive(slotIdxList.Exists(x => x.i32SlotIdx == cardRow.info_Array[i].i32SlotIdx));
				cardBackButton.enabled = true;
				cardBackButton.gameObject.SetActive(true);
				continue;
			}
			selectSprite.gameObject.SetActive(false);
			cardBackButton.enabled = false;
			cardBackButton.gameObject.SetActive(false);
			generalImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(cardRow.info_Array[i].i32GeneralIdx, eCHAR_IMG_TYPE.eCHAR_IMG_RANKUP);
			generalNameLabel.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(cardRow.info_Array[i].i32GeneralIdx);
			int generalGrade = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetGeneralGrade(cardRow.info_Array[i].i32GeneralIdx);
			// Star sprites 0-4 are keyed by their position and the grade; sprites 5 and 6 below
			// both reuse position 0's key.
			for (int j = 0; j < 5; j++)
			{
				UISprite rankSprite = _item.dataContext.Get<UISprite>($"DT_Rank{j}Normal{suffix}");
				rankSprite.spriteName = Common_General.GetGeneralStarKey(j, generalGrade);
			}
			UISprite rank5Sprite = _item.dataContext.Get<UISprite>($"DT_Rank{5}Normal{suffix}");
			rank5Sprite.spriteName = Common_General.GetGeneralStarKey(0, generalGrade);
			UISprite rank6Sprite = _item.dataContext.Get<UISprite>($"DT_Rank{6}Normal{suffix}");
			rank6Sprite.spriteName = Common_General.GetGeneralStarKey(0, generalGrade);
			// The grade picks the background and talent text: up to 10 bronze, 11-20 silver, 21-30
			// gold, 31-39 dragon god. For example, grade 15 loads the silver card. A grade above
			// 39 leaves the background and talent label unchanged.
			if (generalGrade <= 10)
			{
				BundleLoadManager.Load(cardBgTexture, BronzeCardAssetPath, this, true);
				talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("290");
			}
			else if (11 <= generalGrade && generalGrade <= 20)
			{
				BundleLoadManager.Load(cardBgTexture, SilverCardAssetPath, this, true);
				talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("291");
			}
			else if (21 <= generalGrade && generalGrade <= 30)
			{
				BundleLoadManager.Load(cardBgTexture, GoldCardAssetPath, this, true);
				talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("292");
			}
			else if (31 <= generalGrade && generalGrade <= 39)
			{
				BundleLoadManager.Load(cardBgTexture, DragonGodCardAssetPath, this, true);
				talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3274");
			}
		}
	}

	/// <summary>
	/// Binds one score row from its first rate entry: icon, star background, name and the count
	/// still left for that general. Its background button carries the entry so OnClickGeneralInfo
	/// can open that general.
	/// </summary>
	private void SetScoreList(LoopBaseItem _item, object _data)
	{
		Nlb_Scorelist_Info scoreRow = (Nlb_Scorelist_Info)_data;
		_item.Get<UITexture>("DT_CharacterIcon").mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)scoreRow.info_Array[0].charKind, eCHAR_IMG_TYPE.eCHAR_IMG_ICON_30X30);
		_item.Get<UISprite>("DT_CharacterIconBg").spriteName = Common_General.GetGeneralStarBGKey(0, scoreRow.info_Array[0].grade);
		// The remaining count is slotcnt minus the revealed cards of that char kind; slotcnt 3
		// with one revealed shows "x2".
		_item.Get<UILabel>("La_UserNum").text = $"x{scoreRow.info_Array[0].slotcnt - SetUseNum((int)scoreRow.info_Array[0].charKind)}";
		_item.Get<UILabel>("La_UserName").text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name((int)scoreRow.info_Array[0].charKind);
		UITextButton backgroundButton = _item.dataContext.Get<UITextButton>("DT_Background");
		backgroundButton.data = scoreRow.info_Array[0];
		backgroundButton.Click = new Action<UITextButton>(OnClickGeneralInfo);
	}

	private void RefreshData()
	{
	}

	/// <summary>
	/// Puts the dialog in its no-selection state: draw disabled and grey, selection cleared, count
	/// and cost labels at zero, and the held item count refreshed from inventory.
	/// </summary>
	public void InitValueNumData()
	{
		BT_Gacha.enabled = false;
		BT_Gacha.defaultColor = Color.gray;
		slotIdxList.Clear();
		// With an empty selection this shows the toast, unless the revealed count has already
		// reached the life constant.
		UpdateSelectNum();
		Label_DragonNum.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700072L));
		string gachaNumText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref gachaNumText, NrTSingleton<TableText>.Instance.GetTextByInterface("3381"), "num", 0);
		Label_GachaNum.text = gachaNumText;
		Label_GachaDragonNum.text = "0";
	}

	/// <summary>
	/// Counts revealed cards whose i32GeneralIdx equals iCharKind by a linear scan of
	/// pickupGachaList.
	/// </summary>
	private int SetUseNum(int iCharKind)
	{
		int useCount = 0;
		for (int i = 0; i < pickupGachaList.Count; i++)
		{
			if (pickupGachaList[i].i32GeneralIdx == iCharKind)
			{
				useCount++;
			}
		}
		return useCount;
	}

	/// <summary>
	/// Rebuilds the card grid from the server's slot list. It reads exactly the first 50 entries,
	/// so info must hold at least 50, and packs them ten per row into five rows while collecting
	/// revealed cards. It then updates the remaining counter and enables Reset only when something
	/// is revealed. Last, it rebuilds the score list, whose counts depend on the pickupGachaList
	/// just filled.
	/// </summary>
	public void OnRecv_GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK(PICKUP_GACHA_INFO[] info)
	{
		List<PICKUP_GACHA_INFO> list = new List<PICKUP_GACHA_INFO>();
		NlbCardlist.Clear();
		pickupGachaList.Clear();
		int infoIdx = 0;
		while (infoIdx < 50)
		{
			Nlb_Cardlist_Info cardRow = new Nlb_Cardlist_Info();
			for (int i = 0; i < 10; i++)
			{
				if (infoIdx < 50)
				{
					PICKUP_GACHA_INFO cardInfo = info[infoIdx];
					cardRow.info_Array[i] = cardInfo;
					if (cardInfo.i32GeneralIdx > 0)
					{
						pickupGachaList.Add(cardInfo);
					}
				}
				else
				{
					cardRow.info_Array[i] = null;
				}
				infoIdx++;
			}
			NlbCardlist.AddItem(cardRow);
		}
		NlbCardlist.Repostiion();
		// Shows the life constant minus the revealed count over 50 in a coloured span; with 12
		// revealed the number is the constant minus 12.
		La_PickupCardCount.text = $"[ffcc00]{COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_LIFE) - pickupGachaList.Count}[-]/50";
		if (pickupGachaList.Count > 0)
		{
			BT_Reset.enabled = true;
			BT_Reset.defaultColor = Color.white;
		}
		else
		{
			BT_Reset.enabled = false;
			BT_Reset.defaultColor = Color.gray;
		}
		SetNlbScoreListData();
	}

	/// <summary>
	/// Fills the score list from the pickup rate table in table order, one rate per row; a null
	/// table entry leaves that row's slot null. Rows go straight into loopManager.itemDatas rather
	/// than through AddItem, and Repostiion then lays them out.
	/// </summary>
	private void SetNlbScoreListData()
	{
		List<NrDataPickupRate> pickupRates = new List<NrDataPickupRate>();
		pickupRates.AddRange(NrTSingleton<NrTablePickupRate>.Instance.GetList());
		int ratesPerRow = 1;
		NlbScoreList.Clear();
		int rateIdx = 0;
		while (rateIdx < pickupRates.Count)
		{
			Nlb_Scorelist_Info scoreRow = new Nlb_Scorelist_Info();
			// ratesPerRow is 1, so each row takes one rate entry and rateIdx advances once per row.
			for (int i = 0; i < ratesPerRow; i++, rateIdx++)
			{
				if (rateIdx < pickupRates.Count)
				{
					NrDataPickupRate pickupRate = pickupRates[rateIdx];
					if (pickupRate != null)
					{
						scoreRow.info_Array[i] = pickupRate;
					}
				}
				else
				{
					scoreRow.info_Array[i] = null;
				}
			}
			NlbScoreList.loopManager.itemDatas.Add(scoreRow);
		}
		NlbScoreList.Repostiion();
	}

	/// <summary>
	/// Toggles a face-down card in the selection. Is_Select_Image flips the on-screen mark and
	/// reports whether the card was marked. A marked card is removed; otherwise it is added, unless
	/// ten are already chosen, in which case a fail sound and a notice play.
	/// </summary>
	private void Click_SelectCard(UITextButton _obj)
	{
		PICKUP_GACHA_INFO clickedCard = _obj.data as PICKUP_GACHA_INFO;
		if (clickedCard == null)
		{
			return;
		}
		if (clickedCard != null)
		{
			if (Is_Select_Image(clickedCard))
			{
				slotIdxList.Remove(clickedCard);
			}
			else
			{
				// Is_Select_Image has already skipped turning the mark on when ten are selected,
				// so a rejected eleventh card shows no mark.
				if (slotIdxList.Count >= 10)
				{
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("906"), SYSTEM_MESSAGE_TYPE.EMOTICON_MESSAGE);
					return;
				}
				slotIdxList.Add(clickedCard);
			}
		}
		UpdateSelectNum();
	}

	/// <summary>
	/// Has three states. When revealed cards reach the life constant, the toast hides and the draw
	/// button is left as it was. With a selection, the toast hides and draw is enabled. With none,
	/// the toast shows and draw is disabled. The labels then show the count and the count times the
	/// cost constant; three selected at a cost of 5 would show 15.
	/// </summary>
	public void UpdateSelectNum()
	{
		if (pickupGachaList.Count >= COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_LIFE))
		{
			ToastMsgBoxOff();
		}
		else if (slotIdxList.Count > 0)
		{
			ToastMsgBoxOff();
			BT_Gacha.enabled = true;
			BT_Gacha.defaultColor = Color.white;
		}
		else
		{
			ToastMsgBoxOn();
			BT_Gacha.enabled = false;
			BT_Gacha.defaultColor = Color.gray;
		}
		string gachaNumText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref gachaNumText, NrTSingleton<TableText>.Instance.GetTextByInterface("3381"), "num", slotIdxList.Count);
		Label_GachaNum.text = gachaNumText;
		Label_GachaDragonNum.text = $"{slotIdxList.Count * COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_COST)}";
	}

	public void ToastMsgBoxOn()
	{
		Sprite_ToastMsgBox.gameObject.SetActive(true);
		Label_ToastMsgBox.gameObject.SetActive(true);
	}

	public void ToastMsgBoxOff()
	{
		Sprite_ToastMsgBox.gameObject.SetActive(false);
		Label_ToastMsgBox.gameObject.SetActive(false);
	}

	/// <summary>
	/// Finds, among the card list's item scripts, the slot whose button holds a card with the same
	/// slot index, and flips that slot's mark. A mark that is on is turned off and the method
	/// returns true. A mark that is off is turned on only while fewer than ten are selected, and
	/// the method returns false. It also returns false when no item shows that slot.
	/// </summary>
	private bool Is_Select_Image(PICKUP_GACHA_INFO l_item)
	{
		List<LoopBaseItem> itemScripts = NlbCardlist.loopManager.itemScripts;
		for (int i = 0; i < itemScripts.Count; i++)
		{
			LoopBaseItem rowItem = itemScripts[i];
			int index = rowItem.index;
			for (int j = 0; j < 10; j++)
			{
				string suffix = string.Empty;
				if (j != 0)
				{
					suffix = j.ToString();
				}
				UISprite selectSprite = rowItem.Get<UISprite>($"DT_Select{suffix}");
				UITextButton cardBackButton = rowItem.Get<UITextButton>($"DT_CardBGBack{suffix}");
				// Slots missing either widget are skipped.
				if (!(selectSprite != null) || !(cardBackButton != null))
				{
					continue;
				}
				PICKUP_GACHA_INFO buttonCard = cardBackButton.data as PICKUP_GACHA_INFO;
				if (buttonCard == null || buttonCard.i32SlotIdx != l_item.i32SlotIdx)
				{
					continue;
				}
				if (selectSprite.gameObject.activeSelf)
				{
					selectSprite.gameObject.SetActive(false);
					return true;
				}
				if (slotIdxList.Count < 10)
				{
					selectSprite.gameObject.SetActive(true);
					m_SelectTexture = selectSprite;
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps the client language to a version index for domain entry 6: Korean 1, Japanese 2,
	/// Traditional Chinese 3, Simplified Chinese 4 and any other language 3. It then removes spaces
	/// from the URL and opens it in the web view.
	/// </summary>
	private void OnClickBtnPickupGachaRate(UITextButton _obj)
	{
		SystemLanguage language = NrTSingleton<Language>.Instance.GetLanguage();
		int networkVersion = 0;
		switch (language)
		{
		case SystemLanguage.Korean:
			networkVersion = 1;
			break;
		case SystemLanguage.Japanese:
			networkVersion = 2;
			break;
		case SystemLanguage.ChineseTraditional:
			networkVersion = 3;
			break;
		case SystemLanguage.ChineseSimplified:
			networkVersion = 4;
			break;
		default:
			networkVersion = 3;
			break;
		}
		string url = string.Format(NrTSingleton<NrTableDomain>.Instance.GetURL(6, networkVersion));
		url = url.Replace(" ", string.Empty);
		NrWebViewManager.I.OpenURL(url, true, true);
	}

	/// <summary>
	/// Asks for confirmation before resetting; Request_Reset runs on OK and receives the button's
	/// data cast to STORE_ITEM, which is null if the data is of another type.
	/// </summary>
	private void OnClickBtnReset(UITextButton _obj)
	{
		STORE_ITEM storeItem = _obj.data as STORE_ITEM;
		MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG, string.Empty);
		if (msgBoxUI != null)
		{
			string buttonOk = NrTSingleton<TableText>.Instance.GetTextByInterface("23");
			string message = string.Empty;
			message = NrTSingleton<TableText>.Instance.GetTextByInterface("3384");
			msgBoxUI.SetMsg(Request_Reset, storeItem, null, null, buttonOk, message, string.Empty, eMsgType.MB_OK_CANCEL);
			msgBoxUI.Open<MsgBoxUI>();
		}
	}

	/// <summary>
	/// Sends an empty reset request; nothing here changes local state.
	/// </summary>
	private void Request_Reset(MsgBoxUI a_cthis, object a_oObject)
	{
		GS_GENERAL_PICKUP_GACHA_RESET_REQ request = new GS_GENERAL_PICKUP_GACHA_RESET_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_RESET_REQ, request);
	}

	/// <summary>
	/// Rejects the draw with a notice when the held item count is below the selected count times
	/// the cost. Otherwise it opens the territory message box showing the total cost, with On_OK
	/// and On_NO as its handlers.
	/// </summary>
	private void OnClickBtnGacha(UITextButton obj)
	{
		int itemNum = Common_Item.GetItemNum(700072L);
		if (itemNum < slotIdxList.Count * COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_COST))
		{
			string message = string.Empty;
			message = NrTSingleton<TableText>.Instance.GetTextByNotify("909");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.EMOTICON_MESSAGE);
			return;
		}
		int costDragon = slotIdxList.Count * COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_COST);
		int mailzone = 0;
		Territory_MessageBox_DLG msgBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORYMSGBOX_DLG, string.Empty);
		if (msgBoxDlg != null)
		{
			msgBoxDlg.Data_Init(On_OK, costDragon, On_NO, null, mailzone, eTerritoryMsgBox_Type.ePickupGacha);
			msgBoxDlg.container.Open<Territory_MessageBox_DLG>();
		}
	}

	/// <summary>
	/// Copies each selected slot index into the request array in selection order, then sends the
	/// count and the total cost. The selection is not cleared here.
	/// </summary>
	public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		GS_GENERAL_PICKUP_GACHA_REQ request = new GS_GENERAL_PICKUP_GACHA_REQ();
		for (int i = 0; i < slotIdxList.Count; i++)
		{
			request.i32ArrSlotIdx[i] = slotIdxList[i].i32SlotIdx;
		}
		request.i32GachaCnt = slotIdxList.Count;
		request.i32GachaCost = slotIdxList.Count * COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_COST);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_REQ, request);
	}

	/// <summary>
	/// Closes the confirmation box if one is loaded.
	/// </summary>
	public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		Territory_MessageBox_DLG msgBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORYMSGBOX_DLG, string.Empty);
		if (msgBoxDlg != null)
		{
			msgBoxDlg.Close();
		}
	}

	/// <summary>
	/// Hides the toast, then opens the gacha result dialog for the clicked rate entry, passing its
	/// char kind and whatever GetGeneral returned for it.
	/// </summary>
	private void OnClickGeneralInfo(UITextButton obj)
	{
		NrDataPickupRate pickupRate = (NrDataPickupRate)obj.data;
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(pickupRate.charKind);
		ToastMsgBoxOff();
		int generalID = (int)pickupRate.charKind;
		DLG_Gacha_Result gachaResultDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Gacha_Result>(G_ID.DLG_GACHA_RESULT, string.Empty);
		if (gachaResultDlg != null)
		{
			gachaResultDlg.SetGeneralInfo(generalID, general);
		}
	}

	/// <summary>
	/// Hides the toast before opening the stat info dialog.
	/// </summary>
	private void OnClickBtnHelp(UITextButton obj)
	{
		ToastMsgBoxOff();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<StatInfo_Dlg>(G_ID.DLG_STAT_INFO, string.Empty);
	}
}
