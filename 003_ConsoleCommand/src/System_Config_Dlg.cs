/*
 * Settings dialog with four tabs. It loads saved sound, chat filter, language, push and attack
 * alarm settings into its controls, writes most changes back as they happen, and sends push
 * options to the server when it closes. OnInitComponent binds the controls and handlers, and
 * SetData then fills them and ends by clearing CannotPlaySound, which several handlers check so
 * that the values SetData assigns neither play click sounds nor rewrite alarm settings. The static
 * PushOptions array is shared with the rest of the game through SetPushOption and IsSetPushFlag.
 * OnClose first cancels local notifications for unchecked options, then copies the checkbox states
 * into that array and into the request packet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME.ID;

public class System_Config_Dlg : Form
{
	MobileLoginDlg  m_LoginDlg = null;
	StgLoginMobile	m_StgLogin = null;

	/// <summary>
	/// Tab indices 0 to 3 are cast straight to these values, and OnClickTab shows layer 2 for
	/// Normal through layer 5 for Beacon.
	/// </summary>
	enum LayerType : int
	{
		Normal,
		PushAlarm,
		GameInfo,
		Beacon,
	};

	/// <summary>
	/// Bounds for the soldier alarm threshold: the count is kept between 1 and 100000, the slider
	/// shows count / 100000, and the plus and minus buttons step by 5000.
	/// </summary>
	private const int		ALARM_SOLDIER_MIN_COUNT	= 1;
	private const int		ALARM_SOLDIER_MAX_COUNT	= 100000; // 10만
	private const int		ALARM_SOLDIER_INTERVAL_COUNT = 5000; // 5000 단위
	private const int		TAB_COUNT				= 4;

	/// <summary>
	/// These values double as indices into PushOptions, PushOptionCheckBoxes and the packet's
	/// pushOption array, so they must stay 0 to 13 in this order.
	/// </summary>
	public enum PushOption
	{ 
		MakeEnd			= 0, 
		PersonMail		= 1,
		ResourceFull	= 2,
		Attacked		= 3, 
		AllyMail		= 4, 
		AllyReturn		= 5, 
		AllyChat		= 6, 
		TimeReward		= 7,
		NewSoldier		= 8,
		ExpeditionReturn= 9,
		ActionPowFull	= 10,
		UnitReturn		= 11,
		HotTime			= 12,
		GuildOpenHideout		= 13,
	};
	/// <summary>
	/// List index of the language picked in the drop-down, kept for
	/// OnClickChangedValueCountryMsgOk, which applies iIndex + 1.
	/// </summary>
	private int iIndex;

	/// <summary>
	/// Shared by all dialog instances; a value of 1 means the option is on. SetPushOption can
	/// replace the whole array.
	/// </summary>
	static short[]	PushOptions = new short[14];		// 옵션 리스트
	/// <summary>
	/// The slots for PersonMail and AllyChat stay null because no checkbox is bound for them, so
	/// every loop over this array checks for null.
	/// </summary>
	private UIToggle[] PushOptionCheckBoxes = new UIToggle[14];

	private UIToggle ChattingFilterCheckBox;
	private UISlider SfxHorizontalSlider;
	private UISlider BgmHorizontalSlider;
	private BindableDropDown CountryDropDownList;

	private UIToggle MonsterAttackAlarmCheckBox;
	private UIToggle AllianceAttackAlarmCheckBox;
	private UITextButton AlarmSoldierMinusButton;
	private UITextButton AlarmSoldierPlusButton;
	private UISlider AlarmSoldierSlider;
	private UIInput AlarmSoldierTextField;
	/// <summary>
	/// Current castle alarm soldier threshold, kept in step with the text field and the slider by
	/// every handler that changes it.
	/// </summary>
	private int AlarmSoldierCount;

	/// <summary>
	/// True until SetData finishes and again after OnClose, so handlers fired by values assigned in
	/// code return early or skip their sounds.
	/// </summary>
	private bool CannotPlaySound = true;

	public override void OnInitComponent()
	{
		UITextButton _BT_Close = dataBindContext.Get<UITextButton>("BT_Close");

		_BT_Close.Click = delegate( UITextButton obj )
		{
			base.Close();
		};

		UITabBar _TB_ToolBar = dataBindContext.Get<UITabBar>("TB_ToolBar");

		// Each tab's index is what OnClickTab receives and casts to LayerType, so the tab order
		// must match the enum.
		_TB_ToolBar.selectIndex		= 0;
		_TB_ToolBar.GetTabInfo(0).index = 0;
		_TB_ToolBar.GetTabInfo(1).index = 1;
		_TB_ToolBar.GetTabInfo(2).index = 2;
		_TB_ToolBar.GetTabInfo(3).index = 3;
		_TB_ToolBar.GetTabInfo(0).callback += OnClickTab;
		_TB_ToolBar.GetTabInfo(1).callback += OnClickTab;
		_TB_ToolBar.GetTabInfo(2).callback += OnClickTab;
		_TB_ToolBar.GetTabInfo(3).callback += OnClickTab;
		_TB_ToolBar.UpdateTabMenu();

		// Developer
		UITextButton _BT_Developer = dataBindContext.Get<UITextButton>("BT_Developer");
		_BT_Developer.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("489");
		_BT_Developer.gameObject.SetActive(false);// 테스트하려는 중에 버튼 잠시 끔
		_BT_Developer.Click = OnClickIntroduceMovie;

		UITextButton _BT_OpeningMove = dataBindContext.Get<UITextButton>("BT_OpeningMove");
		_BT_OpeningMove.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("488");
		_BT_OpeningMove.gameObject.SetActive(false);// 테스트하려는 중에 버튼 잠시 끔
		_BT_OpeningMove.Click = OnClickOpeningMovie;

		
		ChattingFilterCheckBox = dataBindContext.Get<UIToggle>("CB_Filter");
		ChattingFilterCheckBox.onChange.Add( new EventDelegate(OnChangedValueChattingFilter) );
		SfxHorizontalSlider = dataBindContext.Get<UISlider>("HS_SFX_volume");
		SfxHorizontalSlider.onChange.Add( new EventDelegate(OnChangedValueSfx) );
		BgmHorizontalSlider = dataBindContext.Get<UISlider>("HS_BGM_volume");
		BgmHorizontalSlider.onChange.Add( new EventDelegate(OnChangedValueBgm) );

		CountryDropDownList = dataBindContext.Get<BindableDropDown>("DL_Country");
		CountryDropDownList.onChanged += OnChangedValueCountry;
		// Languages are listed only when no language pack is used. Each item's data is the
		// SystemLanguage value that SetLanguage later compares.
		if (!TsPlatform.UseLangPack)
		{
			foreach (KeyValuePair<SystemLanguage, string> pair in NrTSingleton<Language>.Instance.GetSupportedLanguageDic())
			{
				CountryDropDownList.AddItem(NrTSingleton<TableTextBeforePatch>.Instance.GetText(NrTSingleton<Language>.Instance.GetInitializeKey(pair.Value)), pair.Key);
			}
		}
		CountryDropDownList.UpdateComponent();

		// Index i binds to the checkbox "CB_option" + (i + 1), so ResourceFull (2) uses
		// CB_option3. PersonMail and AllyChat are skipped.
		for (int i = 0; i < 14; i++)
		{
			if (i != (int)PushOption.PersonMail && i != (int)PushOption.AllyChat)
			{
				PushOptionCheckBoxes[i] = dataBindContext.Get<UIToggle>("CB_option" + (i + 1));
				PushOptionCheckBoxes[i].onChange.Add(new EventDelegate(OnChangedValuePushOption));
			}
		}

		MonsterAttackAlarmCheckBox = dataBindContext.Get<UIToggle>("CB_option_monster");
		MonsterAttackAlarmCheckBox.onChange.Add(new EventDelegate(OnChangedValueMonsterAttackAlarm));
		AllianceAttackAlarmCheckBox = dataBindContext.Get<UIToggle>("CB_option_alliance");
		AllianceAttackAlarmCheckBox.onChange.Add(new EventDelegate(OnChangedValueAllianceAttackAlarm));
		AlarmSoldierMinusButton = dataBindContext.Get<UITextButton>("BT_Sol_Minus");
		AlarmSoldierMinusButton.Click = OnClickAlarmSoldierMinus;
		AlarmSoldierPlusButton = dataBindContext.Get<UITextButton>("BT_Sol_Plus");
		AlarmSoldierPlusButton.Click = OnClickAlarmSoldierPlus;
		AlarmSoldierSlider = dataBindContext.Get<UISlider>("HS_Sol_volume");
		AlarmSoldierSlider.onChange.Add(new EventDelegate(OnChangedValueAlarmSoldierSlider));
		// The slider starts disabled; OnChangedValueAllianceAttackAlarm enables it when the castle
		// alarm is turned on.
		AlarmSoldierSlider.enabled = false;
		AlarmSoldierTextField = dataBindContext.Get<UIInput>("TF_Sol");
		AlarmSoldierTextField.onChange.Add(new EventDelegate(OnChangedValueAlarmSoldierText));
		AlarmSoldierTextField.validation = UIInput.Validation.Integer;
		AlarmSoldierTextField.characterLimit = ALARM_SOLDIER_MAX_COUNT;
	}

	public override void OnInitData()
	{
		SetData();
	}

	public override void OnShow()
	{
		// Hides the push, game info and beacon layers, then clicks tab 0 so that OnClickTab shows
		// the Normal layer.
		SetShowLayer(3, false);
		SetShowLayer(4, false);
		SetShowLayer(5, false);
		UITabBar _TB_ToolBar = dataBindContext.Get<UITabBar>("TB_ToolBar");
		_TB_ToolBar.Clk_TabBtn(0);
	}

	public override void OnHide()
	{	
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		// Local notifications for unchecked options are cancelled before SaveOptionToDB copies the
		// checkbox states into PushOptions and sends them.
		ChecklLocalPushOption();
		SaveOptionToDB();
		// Sets the guard again so the next SetData can assign values without side effects.
		CannotPlaySound = true;
	}

	public override void OnRefresh()
	{	
	}

	public void SetData()
	{
		bool stateOn = true;
		// When nothing is stored under these keys, volume defaults to 1.0 and the chat filter
		// defaults to on.
		SfxHorizontalSlider.value = PlayerPrefs.GetFloat("SFX", 1.0f);
		BgmHorizontalSlider.value = PlayerPrefs.GetFloat("BGM", 1.0f);
		ChattingFilterCheckBox.value = (PlayerPrefs.GetInt("CHAT_FILTER", 1) == 1) ? true : false;
		SetLanguage();

		for (int i = 0; i < 14; i++) 
		{
			if(PushOptionCheckBoxes[i] != null)
				PushOptionCheckBoxes[i].value = (PushOptions[i] == 1) ? true : false;
		}

		MonsterAttackAlarmCheckBox.value		= (NrTSingleton<WarAlarmManager>.Instance.IsSetMonsterAlarm() == stateOn);
		AllianceAttackAlarmCheckBox.value		= (NrTSingleton<WarAlarmManager>.Instance.IsSetCastleAlarm() == stateOn);
		AlarmSoldierCount						= NrTSingleton<WarAlarmManager>.Instance.GetCastleAlarmSolNum();
		// A stored threshold outside 1..100000 is clamped. For example, 0 becomes 1, and the
		// slider then shows 1 / 100000 = 0.00001.
		if (ALARM_SOLDIER_MIN_COUNT > AlarmSoldierCount)
		{
			AlarmSoldierCount					= ALARM_SOLDIER_MIN_COUNT;
		}
		if (ALARM_SOLDIER_MAX_COUNT < AlarmSoldierCount)
		{
			AlarmSoldierCount					= ALARM_SOLDIER_MAX_COUNT;
		}
		AlarmSoldierTextField.value				= AlarmSoldierCount.ToString();
		AlarmSoldierSlider.value				= AlarmSoldierCount / (float)ALARM_SOLDIER_MAX_COUNT;

		// Only after this point do the guarded handlers react to the user.
		CannotPlaySound = false;
	}

	private void SetLanguage()
	{
		if (!TsPlatform.UseLangPack)
		{
			// GetLanguageIndex is one-based against the drop-down items, hence index - 1. The loop
			// selects the first item with the same language and falls back to the first item.
			int index = NrTSingleton<Language>.Instance.GetLanguageIndex();
			SystemLanguage lang = (SystemLanguage)(int)CountryDropDownList.popup_List.itemData[index - 1];
			for (int i = 0; i < CountryDropDownList.popup_List.itemData.Count; i++)
			{
				string info = CountryDropDownList.popup_List.items[i];
				SystemLanguage eachLang = (SystemLanguage)(int)CountryDropDownList.popup_List.itemData[i];
				if (eachLang == lang)
				{
					CountryDropDownList.popup_List.Set(info);
					return;
				}
			}
			CountryDropDownList.popup_List.Set(CountryDropDownList.popup_List.items[0]);
		}
	}

	/// <summary>
	/// Copies each bound checkbox into both PushOptions and the request as 1 or 0. Slots without a
	/// checkbox keep their PushOptions value and the packet's own value for that slot.
	/// </summary>
	private void SaveOptionToDB()
	{
		// 설정 전송
		GS_CHAR_PUSHOPTION_SET_REQ pktRequest = new GS_CHAR_PUSHOPTION_SET_REQ();

		for (int i = 0; i < 14; i++) 
		{
			if(PushOptionCheckBoxes[i] != null)
			{
				short value = (short)(PushOptionCheckBoxes[i].value ? 1 : 0);
				PushOptions[i]				= value;
				pktRequest.pushOption[i]	= value;	
			}
		}
		PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.GS_CHAR_PUSHOPTION_SET_REQ, pktRequest );
	}

	private void ChecklLocalPushOption()
	{
		for (int i = 0; i < 14; i++)
		{
			if( PushOptionCheckBoxes[i] != null && PushOptionCheckBoxes[i].value == false)
			{
				CancelLocalPush( i );
			}
		}
	}

	/// <summary>
	/// Only options with a case here have local notifications to cancel; any other index does
	/// nothing. MakeEnd cancels one id per territory cell, from 0 to the cell count minus 1, and
	/// the rest each cancel a single fixed id.
	/// </summary>
	private void CancelLocalPush( int optionIndex )
	{
		switch(optionIndex)
		{
		case (int)PushOption.MakeEnd : for( int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); i++) NrUtil.CancelLocalPush(i); break;
		case (int)PushOption.ResourceFull : NrUtil.CancelLocalPush(1010); break; //자원 가득
		case (int)PushOption.TimeReward : NrUtil.CancelLocalPush(1012); break; //시간 보상
		case (int)PushOption.NewSoldier : NrUtil.CancelLocalPush(1014); break; //새 주둔병 도착
		case (int)PushOption.ExpeditionReturn : NrUtil.CancelLocalPush(2000); break; //원정 완료
		case (int)PushOption.ActionPowFull : NrUtil.CancelLocalPush(1016); break; //공적치 가득
		}
	}

	private void OnClickOpeningMovie(UITextButton _obj)
	{
		// Without Wi-Fi, a message box asks first and the movie plays only from its OK callback.
		// On Wi-Fi it plays at once, passing null, null, which OpeningMovie ignores.
		if (TsPlatform.Operator.IsWifiConnect() == false)
		{
			MsgBoxUI msgBox = MsgBoxUI.Create(OpeningMovie, null, null, null,
												NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"), 
												NrTSingleton<TableTextBeforePatch>.Instance.GetText("9"));
		}
		else
		{
			OpeningMovie(null, null);
		}
	}

	private void OnClickIntroduceMovie(UITextButton _obj)
	{
		if (TsPlatform.Operator.IsWifiConnect() == false)
		{
			MsgBoxUI msgBox = MsgBoxUI.Create(IntroMovie, null, null, null,
												NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"),
												NrTSingleton<TableTextBeforePatch>.Instance.GetText("9"));
		}
		else
		{
			IntroMovie(null, null);
		}
	}

	// 그룹 레이어 클릭시 불림
	private void OnClickTab(uint _tabIdx)
	{
		// Only the one of layers 2 to 5 that matches the tab is shown; an index above 3 hides all
		// four.
		LayerType	eLayerType = (LayerType)_tabIdx;
		SetShowLayer(2, LayerType.Normal == eLayerType);
		SetShowLayer(3, LayerType.PushAlarm == eLayerType);
		SetShowLayer(4, LayerType.GameInfo == eLayerType);
		SetShowLayer(5, LayerType.Beacon == eLayerType);
	}


	private void OnChangedValueChattingFilter()
	{
		// Applies the filter to chat at once and saves it as 1 or 0 under CHAT_FILTER, the key
		// SetData reads.
		NrChatManager.ChatFilter = ChattingFilterCheckBox.value;
		PlayerPrefs.SetInt("CHAT_FILTER", ChattingFilterCheckBox.value ? 1 : 0);
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	private void OnChangedValueSfx()
	{
		// The SFX slider drives seven audio types together; SetVolume applies the same grouping
		// from the saved values.
		TsAudio.SetVolumeScaling(EAudioType.SFX, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.AMBIENT, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.UI, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.VOICE, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.SYSTEM, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.GAME_DRAMA, SfxHorizontalSlider.value);
		TsAudio.SetVolumeScaling(EAudioType.ENVIRONMENT, SfxHorizontalSlider.value);
		TsAudio.RefreshAllAudioVolumes();

		PlayerPrefs.SetFloat("SFX", SfxHorizontalSlider.value);
	}

	private void OnChangedValueBgm()
	{
		TsAudio.SetVolumeScaling(EAudioType.BGM, BgmHorizontalSlider.value);
		TsAudio.RefreshAllAudioVolumes();

		PlayerPrefs.SetFloat("BGM", BgmHorizontalSlider.value);
	}

	private void SetChangedValueContry()
	{
		// Selects the drop-down item that matches the current one-based language index.
		int index = NrTSingleton<Language>.Instance.GetLanguageIndex();
		string info = CountryDropDownList.popup_List.items[index - 1];
		CountryDropDownList.popup_List.Set(info);
	}

	private void OnChangedValueCountry(string _name, int _idx)
	{
		iIndex = _idx;
		SystemLanguage lang = (SystemLanguage)iIndex;

		int index = NrTSingleton<Language>.Instance.GetLanguageIndex();
		// iIndex is zero-based and the language index is one-based, so picking the current
		// language (for example item 0 while the index is 1) asks nothing.
		if (iIndex + 1 != index)
		{
			MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBoxUI>(G_ID.MSGBOX_DLG);
			if (msgBoxUI != null)
			{
				string Title = NrTSingleton<TableTextBeforePatch>.Instance.GetText("100");
				string desc = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3064");
				string strOKBtn = NrTSingleton<TableTextBeforePatch>.Instance.GetText("23");
				string strCancelBtn = NrTSingleton<TableTextBeforePatch>.Instance.GetText("26");
				msgBoxUI.SetButtonOKText(strOKBtn);
				msgBoxUI.SetButtonCancelText(strCancelBtn);
				msgBoxUI.SetMsg(OnClickChangedValueCountryMsgOk, null, null, null, Title, desc, string.Empty, eMsgType.MB_OK_CANCEL);
			}
		}
	}


	void OnClickChangedValueCountryMsgOk(MsgBoxUI msgBoxUI, object obj)
	{
		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()");
		int index = NrTSingleton<Language>.Instance.GetLanguageIndex();
		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-2");
		// Applies the new language, saves its code, reloads the text tables, resets the
		// player-pref info, then restarts login and logs out, in that order.
		NrTSingleton<Language>.Instance.SetLanguage(iIndex + 1);
		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-4");
		MonoBehaviour_Singleton<AtlasMgr>.Instance.SetLanguage();
		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-5");

		NPatchLauncherBehaviour.SaveLangCode(NrTSingleton<Language>.Instance.GetLanguageStr());

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-6");
		NrTSingleton<NrTextMgr>.Instance.Reload();

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-7");
		NrTSingleton<TableTextBeforePatch>.Instance.ReLoad();

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-8");
		NrTSingleton<TableTextBeforePatch>.Instance.LoadTextList_TXT();

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-9");
		// TableText is marked unloaded before it is reloaded from the local bundle root path.
		NrTSingleton<TableText>.Instance._isLoaded = false;
		string localPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.None);
		NrTSingleton<TableText>.Instance.LoadTextList_TXT( localPath );

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-10");
		NrTSingleton<NrMainSystem>.Instance.Init_PlayerPrefInfo();

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-11");
		NrTSingleton<NrMainSystem>.Instance.ReLogin(true, true);

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-12");
		NrTSingleton<NrMainSystem>.Instance.m_ReConnect = false;

		Debug.Log(" ============================= System_Config_Dlg -> OnClickChangedValueCountryMsgOk()-13");
		YUI.Instance.Logout();
	}

	private void OnChangedValuePushOption()
	{
		// Plays the click only after SetData, so loading the saved checkbox states stays silent.
		if (!CannotPlaySound)
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	private void OpeningMovie(MsgBoxUI msgBox, object obj)
	{
		float volume = 0.0f;

		// The movie volume follows BGM: 0 when BGM is muted, otherwise the current BGM volume.
		if (TsAudio.IsMuteAudio(EAudioType.BGM))
		{	
			volume = 0.0f;
		}
		else
		{
			volume = TsAudio.GetVolumeOfAudio(EAudioType.BGM);
		}
		NrTSingleton<NrUserDeviceInfo>.Instance.PlayMovieURL(TKConfig.I.MovieAddress + "/LOHBI.mp4", Color.clear, true, volume );
	}

	private void IntroMovie(MsgBoxUI msgBox, object obj)
	{
		float volume = 0.0f;

		if (TsAudio.IsMuteAudio(EAudioType.BGM))
		{	
			volume = 0.0f;
		}
		else
		{
			volume = TsAudio.GetVolumeOfAudio(EAudioType.BGM);
		}
        NrTSingleton<NrUserDeviceInfo>.Instance.PlayMovieURL(TKConfig.I.MovieAddress + "/GINTRO.mp4", Color.clear, true, volume );
	}

	private void OnChangedValueMonsterAttackAlarm()
	{
		// Skipped during SetData, so loading the saved state does not write it back to
		// WarAlarmManager.
		if (CannotPlaySound)
			return;

		NrTSingleton<WarAlarmManager>.Instance.SetMonsterAlarm(MonsterAttackAlarmCheckBox.value);
		NrTSingleton<WarAlarmManager>.Instance.UpdateMonsterAlarm();
	}

	private void OnChangedValueAllianceAttackAlarm()
	{
		if (CannotPlaySound)
			return;

		// Every toggle resets the threshold to 1 and the slider to 0, then enables the four
		// threshold controls only when the alarm is on.
		AlarmSoldierSlider.value = 0;
		AlarmSoldierCount = ALARM_SOLDIER_MIN_COUNT;
		AlarmSoldierTextField.value				= AlarmSoldierCount.ToString();

		bool stateOn							= AllianceAttackAlarmCheckBox.value;
		AlarmSoldierMinusButton.isEnabled		= stateOn;
		AlarmSoldierPlusButton.isEnabled		= stateOn;
		AlarmSoldierSlider.enabled				= stateOn;
		AlarmSoldierTextField.enabled			= stateOn;

		NrTSingleton<WarAlarmManager>.Instance.SetCastleAlarm(stateOn);
		NrTSingleton<WarAlarmManager>.Instance.UpdateCastleAlarm();
	}

	private void OnClickAlarmSoldierMinus(UITextButton obj)
	{
		// Minus does not snap to a step: 7300 becomes 2300, and 1 becomes -4999, which is clamped
		// to 1.
		AlarmSoldierCount			-= ALARM_SOLDIER_INTERVAL_COUNT;
		if (ALARM_SOLDIER_MIN_COUNT > AlarmSoldierCount)
		{
			AlarmSoldierCount		= ALARM_SOLDIER_MIN_COUNT;
		}

		AlarmSoldierTextField.value	= AlarmSoldierCount.ToString();
		AlarmSoldierSlider.value	= AlarmSoldierCount / (float)ALARM_SOLDIER_MAX_COUNT;

		NrTSingleton<WarAlarmManager>.Instance.SetCastleAlarmSolNum(AlarmSoldierCount);
		NrTSingleton<WarAlarmManager>.Instance.UpdateCastleAlarm();
	}

	private void OnClickAlarmSoldierPlus(UITextButton obj)
	{
		AlarmSoldierCount			+= ALARM_SOLDIER_INTERVAL_COUNT;
		// Plus adds a step, then snaps down to a multiple of 5000. So 1 becomes 5001 and then
		// 5000, 7300 becomes 12300 and then 10000, and 100000 becomes 105000 and is clamped to
		// 100000.
		AlarmSoldierCount			= AlarmSoldierCount-(AlarmSoldierCount % ALARM_SOLDIER_INTERVAL_COUNT);
		if (ALARM_SOLDIER_MAX_COUNT < AlarmSoldierCount)
		{
			AlarmSoldierCount		= ALARM_SOLDIER_MAX_COUNT;
		}
		
		AlarmSoldierTextField.value	= AlarmSoldierCount.ToString();
		AlarmSoldierSlider.value	= AlarmSoldierCount / (float)ALARM_SOLDIER_MAX_COUNT;
		
		NrTSingleton<WarAlarmManager>.Instance.SetCastleAlarmSolNum(AlarmSoldierCount);
		NrTSingleton<WarAlarmManager>.Instance.UpdateCastleAlarm();
	}

	private void OnChangedValueAlarmSoldierSlider()
	{
		if (CannotPlaySound)
			return;

		// With the castle alarm off, the slider is held at 0 and the count at 1, and
		// WarAlarmManager is not told.
		if (!AllianceAttackAlarmCheckBox.value)
		{
			AlarmSoldierCount						= ALARM_SOLDIER_MIN_COUNT;
			AlarmSoldierTextField.value				= AlarmSoldierCount.ToString();
			AlarmSoldierSlider.value				= 0;
		}
		else
		{
			// For example, a slider value of 0.25 gives Math.Round(100000 * 0.25) = 25000.
			AlarmSoldierCount						= (int)Math.Round(ALARM_SOLDIER_MAX_COUNT * AlarmSoldierSlider.value);
			AlarmSoldierTextField.value				= AlarmSoldierCount.ToString();

			NrTSingleton<WarAlarmManager>.Instance.SetCastleAlarmSolNum(AlarmSoldierCount);
			NrTSingleton<WarAlarmManager>.Instance.UpdateCastleAlarm();
		}
	}

	private void OnChangedValueAlarmSoldierText()
	{
		if (CannotPlaySound)
			return;

		int count;
		// Text that is not an integer is ignored. Out-of-range values are clamped for the count
		// and the slider while the field keeps the typed text, so typing 250000 stores 100000.
		if (!int.TryParse(AlarmSoldierTextField.value, out count))
			return;
		if (ALARM_SOLDIER_MIN_COUNT > count)
		{
			count = ALARM_SOLDIER_MIN_COUNT;
		}
		if (ALARM_SOLDIER_MAX_COUNT < count)
		{
			count = ALARM_SOLDIER_MAX_COUNT;
		}
		AlarmSoldierCount							= count;
		AlarmSoldierSlider.value					= count / (float)ALARM_SOLDIER_MAX_COUNT;

		NrTSingleton<WarAlarmManager>.Instance.SetCastleAlarmSolNum(AlarmSoldierCount);
		NrTSingleton<WarAlarmManager>.Instance.UpdateCastleAlarm();
	}

	/// <summary>
	/// Replaces the shared array with the caller's array itself. IsSetPushFlag and the dialog's
	/// loops read indices 0 to 13 from it.
	/// </summary>
	public static void SetPushOption(short[] option)
	{
		PushOptions = option;
	}

	public static bool IsSetPushFlag(PushOption flag)
	{
		return (PushOptions[(int)flag] == 1) ? true : false;
	}

	/// <summary>
	/// Applies the saved SFX and BGM levels without opening the dialog, using the same audio-type
	/// grouping as the slider handlers.
	/// </summary>
	public static void SetVolume()
	{
		TsAudio.SetVolumeScaling(EAudioType.SFX, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.AMBIENT, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.UI, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.VOICE, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.SYSTEM, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.GAME_DRAMA, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.ENVIRONMENT, PlayerPrefs.GetFloat("SFX", 1.0f));
		TsAudio.SetVolumeScaling(EAudioType.BGM, PlayerPrefs.GetFloat("BGM", 1.0f));
		TsAudio.RefreshAllAudioVolumes();
	}
}
