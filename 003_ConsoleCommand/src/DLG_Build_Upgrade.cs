/*
 * Shows one building's upgrade screen and starts the upgrade. The screen lists the next level's
 * name, image, time and instant-gold cost, the stat changes for the building's function type, the
 * upgrade conditions and the player's resource counts. OnInitComponent binds the named widgets
 * once. InitData then reads the building at a location and calls SetData, which fills the shared
 * parts, picks a general and shows one status layer. SetGeneralComponent stores SelectedGeneralId
 * and recomputes the time, gold cost and condition list, since those depend on the general. Both
 * upgrade buttons pass through OpenMessageBoxGuide before BuildingUpgrade sends the request and
 * closes the form.
 */
using Teldetec.Memory;
using Protocol.Plugin.Define;
using System;
using System.Text;
using UnityEngine;
using UnityForms;

public class DLG_Build_Upgrade : Form
{
	/// <summary>
	/// One row of the condition list. A row with a nonzero itemUnique is an item need and goes to
	/// the long overload of MakeConditionListItem. Any other row names a required building
	/// (conditionIdx) and level (conditionLevel) and goes to the ConditionInfo overload.
	/// </summary>
	public class ConditionInfo
	{
		public int conditionIdx;

		public int conditionLevel;

		public long itemUnique;

		public int Index
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Names of the child elements that both MakeConditionListItem overloads look up inside each
	/// condition list cell.
	/// </summary>
	private const string CONDITION_ICON_NAME = "DT_ConditionIcon";

	private const string CONDITION_LABEL_NAME = "La_ConditionNum";

	private const string CONDITION_CHECK_IMAGE_NAME = "DT_Check";

	private const string CONDITION_BUTTON_NAME = "BT_Condition";

	private const string CONDITION_BUTTON_LABEL_NAME = "La_ConditionBT";

	/// <summary>
	/// Number of status rows. The three label arrays below have this length, and the
	/// OnInitComponent loop and HideStatusComponent both run up to it.
	/// </summary>
	private const int STATUS_COUNT_MAX = 4;

	private UILabel LB_title;

	private UILabel La_Built01;

	private UILabel La_Built02;

	private UILabel UpgradeTextLabel;

	private UILabel BuildingNameLabel;

	private UITexture BuildingImage;

	private BindScrollView ConditionListBox;

	private UITextButton UpgradeImmediatelyButton;

	private UILabel UpgradeImmediatelyGoldLabel;

	private UITextButton UpgradeButton;

	private UILabel UpgradeTimeLabel;

	private UILabel Label_Stat_Pol;

	private UILabel Label_Comment01;

	private UITexture GeneralFaceImage;

	private UILabel GeneralNameLabel;

	private UILabel GeneralPolStatusLabel;

	private UILabel DecreaseUpgradeTimeLabel;

	private UILabel La_BuffName4;

	private UILabel La_BuffName3;

	private UILabel La_BuffName2;

	private UILabel La_BuffName1;

	private UILabel StatusExplainLabel;

	private UILabel StatusNameLabel;

	private UILabel StatusBeforeLabel;

	private UILabel StatusAfterLabel;

	private UILabel StatusExplainOnlyLabel;

	private UILabel RetainedGoldLabel;

	private UILabel RetainedRiceLabel;

	private UILabel RetainedWoodLabel;

	private UILabel RetainedCopperLabel;

	private UILabel RetainedIronLabel;

	private UITextButton AddGoldButton;

	private UITextButton AddRiceButton;

	private UITextButton AddWoodButton;

	private UITextButton AddCopperButton;

	private UITextButton AddIronButton;

	/// <summary>
	/// Row i holds the widgets La_BuffName, La_BuffBefore and La_BuffAfter with suffix i + 1, bound
	/// in OnInitComponent. Rows 0 to 3 therefore map to suffixes 1 to 4.
	/// </summary>
	private UILabel[] StatusNameLabels = new UILabel[4];

	private UILabel[] StatusBeforeLabels = new UILabel[4];

	private UILabel[] StatusAfterLabels = new UILabel[4];

	/// <summary>
	/// Set by InitData. It is the key for Get_UserBuilding in OpenMessageBoxGuide and the location
	/// sent with Building_Extension.
	/// </summary>
	private int BuillingLocation;

	/// <summary>
	/// BuildingUnique and BuilingLevel describe the current building. Most table lookups below pass
	/// BuilingLevel + 1 to read the next level's values.
	/// </summary>
	private int BuildingUnique;

	private int BuilingLevel;

	/// <summary>
	/// UpgradeNeedGoldCount and BuildingUpgradeTime are written by SetCommonComponent and handed to
	/// the instant-upgrade message box. They hold the values computed for the general selected at
	/// the last refresh.
	/// </summary>
	private int UpgradeNeedGoldCount;

	private long BuildingUpgradeTime;

	/// <summary>
	/// Zero means no general is selected. SetGeneralComponent writes this field; the time rate, the
	/// resource reduction and the upgrade request read it.
	/// </summary>
	private long SelectedGeneralId;

	public DLG_Build_Upgrade()
	{
	}

	public override void OnInitComponent()
	{
		// If the texture fails to load, only a warning is logged and the background keeps whatever
		// texture it already had.
		UITexture pubBackground = base.dataBindContext.Get<UITexture>("DT_PubBG");
		Texture2D pubBgTexture = ResourceCache.LoadFromResources("Texture/Territory/territory_pub_bg") as Texture2D;
		if (pubBgTexture != null)
		{
			pubBackground.mainTexture = pubBgTexture;
		}
		else
		{
			TsLog.LogWarning("territory_pub_bg.png load fail~~!!!");
		}
		this.LB_title = base.dataBindContext.Get<UILabel>("LB_title");
		this.LB_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("97");
		UITextButton closeButton = base.dataBindContext.Get<UITextButton>("BT_Close");
		closeButton.Click = new Action<UITextButton>(this.OnClickClose);
		this.La_Built01 = base.dataBindContext.Get<UILabel>("La_Built01");
		this.La_Built01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("106");
		this.La_Built02 = base.dataBindContext.Get<UILabel>("La_Built02");
		this.La_Built02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("107");
		this.UpgradeTextLabel = base.dataBindContext.Get<UILabel>("La_UpgradeTxt");
		this.BuildingNameLabel = base.dataBindContext.Get<UILabel>("La_BuildingName");
		this.BuildingImage = base.dataBindContext.Get<UITexture>("DT_BuildingImage");
		// For each cell the list fills, it raises OnChange, which calls ChangeGeneralInfo. The
		// list takes the container depth here, and OnShow sets it again.
		this.ConditionListBox = base.dataBindContext.Get<BindScrollView>("NLB_Build02");
		this.ConditionListBox.isEnableSelect = true;
		this.ConditionListBox.loopManager.isVertical = true;
		this.ConditionListBox.Init(base.container.depth, 31);
		this.ConditionListBox.depth = base.container.depth;
		this.ConditionListBox.OnChange += new Action<LoopBaseItem, object>(this.ChangeGeneralInfo);
		this.UpgradeImmediatelyButton = base.dataBindContext.Get<UITextButton>("BT_Built01");
		this.UpgradeImmediatelyButton.Click = new Action<UITextButton>(this.OnClickUpgradeImmediately);
		this.UpgradeImmediatelyGoldLabel = base.dataBindContext.Get<UILabel>("La_BuiltNum01");
		this.UpgradeButton = base.dataBindContext.Get<UITextButton>("BT_Built02");
		this.UpgradeButton.Click = new Action<UITextButton>(this.OnClickUpgrade);
		this.UpgradeTimeLabel = base.dataBindContext.Get<UILabel>("La_BuiltNum02");
		this.Label_Stat_Pol = base.dataBindContext.Get<UILabel>("Label_Stat_Pol");
		this.Label_Stat_Pol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
		this.Label_Comment01 = base.dataBindContext.Get<UILabel>("Label_Comment01");
		this.Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1215");
		this.GeneralFaceImage = base.dataBindContext.Get<UITexture>("DT_G");
		UITextButton gselect2Button = base.dataBindContext.Get<UITextButton>("BT_Gselect2");
		gselect2Button.Click = new Action<UITextButton>(this.OnClickGeneralSelect);
		UITextButton gselectButton = base.dataBindContext.Get<UITextButton>("BT_Gselect");
		gselectButton.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("521");
		gselectButton.Click = new Action<UITextButton>(this.OnClickGeneralSelect);
		this.GeneralNameLabel = base.dataBindContext.Get<UILabel>("La_GName");
		this.GeneralPolStatusLabel = base.dataBindContext.Get<UILabel>("Label_Stat_Pol_Num");
		this.DecreaseUpgradeTimeLabel = base.dataBindContext.Get<UILabel>("La_Stat_Detail");
		// These captions are only defaults. SetData sets row names through StatusNameLabels, which
		// the loop below binds to these same La_BuffName widgets.
		this.La_BuffName4 = base.dataBindContext.Get<UILabel>("La_BuffName4");
		this.La_BuffName4.text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");
		this.La_BuffName3 = base.dataBindContext.Get<UILabel>("La_BuffName3");
		this.La_BuffName3.text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");
		this.La_BuffName2 = base.dataBindContext.Get<UILabel>("La_BuffName2");
		this.La_BuffName2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");
		this.La_BuffName1 = base.dataBindContext.Get<UILabel>("La_BuffName1");
		this.La_BuffName1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("103");
		// Binds rows 0 to 3 to the widgets with suffixes 1 to 4, so row i and widget i + 1 always
		// match.
		for (int i = 0; i < DLG_Build_Upgrade.STATUS_COUNT_MAX; i++)
		{
			this.StatusNameLabels[i] = base.dataBindContext.Get<UILabel>("La_BuffName" + (i + 1));
			this.StatusBeforeLabels[i] = base.dataBindContext.Get<UILabel>("La_BuffBefore" + (i + 1));
			this.StatusAfterLabels[i] = base.dataBindContext.Get<UILabel>("La_BuffAfter" + (i + 1));
		}
		this.StatusExplainLabel = base.dataBindContext.Get<UILabel>("La_Explain");
		this.StatusNameLabel = base.dataBindContext.Get<UILabel>("La_StatusName");
		this.StatusNameLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("103");
		this.StatusBeforeLabel = base.dataBindContext.Get<UILabel>("La_StatusBefore");
		this.StatusAfterLabel = base.dataBindContext.Get<UILabel>("La_StatusAfter");
		this.StatusExplainOnlyLabel = base.dataBindContext.Get<UILabel>("La_ExplainOnly");
		this.RetainedGoldLabel = base.dataBindContext.Get<UILabel>("LB_GoldRemain");
		this.RetainedRiceLabel = base.dataBindContext.Get<UILabel>("LB_RiceRemain");
		this.RetainedWoodLabel = base.dataBindContext.Get<UILabel>("LB_WoodRemain");
		this.RetainedCopperLabel = base.dataBindContext.Get<UILabel>("LB_CopperRemain");
		this.RetainedIronLabel = base.dataBindContext.Get<UILabel>("LB_IronrRemain");
		// The gold button opens the store. Each material button stores an item unique in data,
		// which OnClickAddMaterial reads back. SetCommonComponent counts these same uniques for
		// the retained labels, and MakeConditionListItem maps them to sprites.
		this.AddGoldButton = base.dataBindContext.Get<UITextButton>("BT_GoldBuy");
		this.AddGoldButton.Click = new Action<UITextButton>(this.OnClickAddGold);
		this.AddRiceButton = base.dataBindContext.Get<UITextButton>("BT_RiceBuy");
		this.AddRiceButton.data = 600001;
		this.AddRiceButton.Click = new Action<UITextButton>(this.OnClickAddMaterial);
		this.AddWoodButton = base.dataBindContext.Get<UITextButton>("BT_WoodBuy");
		this.AddWoodButton.data = 600011;
		this.AddWoodButton.Click = new Action<UITextButton>(this.OnClickAddMaterial);
		this.AddCopperButton = base.dataBindContext.Get<UITextButton>("BT_CopperBuy");
		this.AddCopperButton.data = 600021;
		this.AddCopperButton.Click = new Action<UITextButton>(this.OnClickAddMaterial);
		this.AddIronButton = base.dataBindContext.Get<UITextButton>("BT_IronBuy");
		this.AddIronButton.data = 600031;
		this.AddIronButton.Click = new Action<UITextButton>(this.OnClickAddMaterial);
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Keeps the list at the container's depth each time the form is shown, the same assignment
		// OnInitComponent makes at setup.
		this.ConditionListBox.depth = base.container.depth;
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
	/// Expects a boxed int location that holds a building. Unboxing any other type throws, and the
	/// returned building is used without a null check.
	/// </summary>
	public void InitData(object builingLocation)
	{
		this.BuillingLocation = (int)builingLocation;
		Building building = Common_Building_Manager.Get_UserBuilding(this.BuillingLocation);
		this.BuildingUnique = building.Building_Unique;
		this.BuilingLevel = building.Level;
		// SetData must run after both fields are set, because every lookup it makes keys on
		// BuildingUnique and BuilingLevel.
		this.SetData();
	}

	/// <summary>
	/// Handles each cell the list fills. Init resets the cell first. A nonzero itemUnique selects
	/// the item-need overload; otherwise the building-condition overload fills the cell.
	/// </summary>
	private void ChangeGeneralInfo(LoopBaseItem _cell, object _data)
	{
		LoopBaseItem itemObject = _cell;
		DLG_Build_Upgrade.ConditionInfo conditionInfo = (DLG_Build_Upgrade.ConditionInfo)_data;
		itemObject.Init();
		if (conditionInfo.itemUnique != 0L)
		{
			this.MakeConditionListItem(itemObject, conditionInfo.itemUnique);
		}
		else
		{
			this.MakeConditionListItem(itemObject, conditionInfo);
		}
	}

	private void OnClickClose(UITextButton obj)
	{
		base.Close();
	}

	/// <summary>
	/// Both general-select buttons share this handler. It opens the sub-general select dialog in
	/// its building-select mode with one pick.
	/// </summary>
	private void OnClickGeneralSelect(UITextButton obj)
	{
		SubGeneral_Select_Dlg subGeneralSelectDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (subGeneralSelectDlg != null)
		{
			subGeneralSelectDlg.SetOpenMode(Protocol.Plugin.Define.OpenMode.FIVESTAR_SUBGEN_BUILDING_SELECT, 1, Protocol.Plugin.Define.GENERAL_SORT_SUBGENRAL.SUBGEN_1PICK_BUILD_UPBOOST);
		}
	}

	private void OnClickAddGold(UITextButton obj)
	{
		Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
		if (storeDlg != null)
		{
			storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
		}
	}

	/// <summary>
	/// obj.data must hold a boxed int item unique. The material buttons from OnInitComponent and
	/// the unmet item cells from MakeConditionListItem both store one.
	/// </summary>
	private void OnClickAddMaterial(UITextButton obj)
	{
		DLG_CustomUserItem customUserItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (customUserItemDlg != null)
		{
			int unique = (int)obj.data;
			customUserItemDlg.SetItemListResource(unique);
		}
	}

	/// <summary>
	/// If OpenMessageBoxGuide showed a prompt, it returns false and nothing more happens here. The
	/// prompt's Yes then calls BuildingUpgrade(false) through OnClickUpgradeMessageBoxYes.
	/// </summary>
	private void OnClickUpgrade(UITextButton obj)
	{
		bool canUpgrade = this.OpenMessageBoxGuide(false);
		if (canUpgrade)
		{
			this.BuildingUpgrade(false);
		}
	}

	/// <summary>
	/// Takes two steps: the guide check, then a territory message box holding the gold cost and
	/// time from the last SetCommonComponent. Only that box's Yes sends the instant upgrade.
	/// </summary>
	private void OnClickUpgradeImmediately(UITextButton obj)
	{
		bool canUpgrade = this.OpenMessageBoxGuide(true);
		if (canUpgrade)
		{
			Territory_MessageBox_DLG msgBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MSGBOX, string.Empty);
			if (msgBoxDlg != null)
			{
				msgBoxDlg.Data_Init(new Action<Territory_MessageBox_DLG, object>(this.OnClickUpgradeImmediatelyMessageBoxYes), this.UpgradeNeedGoldCount, new Action<Territory_MessageBox_DLG, object>(this.OnClickUpgradeImmediatelyMessageBoxNo), this.BuildingUpgradeTime, this.BuillingLocation, eTerritoryMsgBox_Type.eBUILDING_NOW_UPGRADE);
				msgBoxDlg.container.Open<Territory_MessageBox_DLG>();
			}
		}
	}

	/// <summary>
	/// obj.data holds the conditionIdx stored by MakeConditionListItem. If the player owns that
	/// building, the form closes and the main territory view focuses on the building's cell.
	/// </summary>
	private void OnClickMoveTarget(UITextButton obj)
	{
		int param = (int)obj.data;
		DLG_TerritoryMain territoryMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		if (territoryMainDlg != null)
		{
			Building building = Common_Building_Manager.Get_UserBuilding_byUnique(param);
			if (building != null)
			{
				this.Close();
				territoryMainDlg.PanelMoveAndFocusToBuild(building.Cellpos, true);
			}
			else
			{
				// For a building that is not built yet, the main dialog returns a cell position.
				// Only a positive result moves the view and closes this form; otherwise this form
				// stays open.
				int buildCellPos = territoryMainDlg.NotBuiltBuildingShortCutHandle(param);
				if (buildCellPos > 0)
				{
					territoryMainDlg.PanelMoveAndFocusToBuild(buildCellPos, true);
					this.Close();
				}
			}
		}
	}

	/// <summary>
	/// obj is the flag passed to MsgBoxUI.Create in OpenMessageBoxGuide, so a normal or instant
	/// upgrade continues with the same choice.
	/// </summary>
	private void OnClickUpgradeMessageBoxYes(MsgBoxUI msgBox, object obj)
	{
		bool isImmedietly = (bool)obj;
		this.BuildingUpgrade(isImmedietly);
	}

	private void OnClickUpgradeImmediatelyMessageBoxYes(Territory_MessageBox_DLG dlg, object obj)
	{
		this.BuildingUpgrade(true);
	}

	/// <summary>
	/// Closes only the message box; this upgrade form stays open.
	/// </summary>
	private void OnClickUpgradeImmediatelyMessageBoxNo(Territory_MessageBox_DLG dlg, object obj)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TERRITORY_MSGBOX);
	}

	/// <summary>
	/// Returns true when the caller may go on with the upgrade. It returns false when the building
	/// at BuillingLocation is missing, or when a guide prompt was shown that takes over the flow.
	/// </summary>
	private bool OpenMessageBoxGuide(bool isImmedietly)
	{
		bool hasItem700201 = Common_Item.GetItemNum(700201L) > 0;
		bool hasItem700494 = Common_Item.GetItemNum(700494L) > 0;
		Building building = Common_Building_Manager.Get_UserBuilding(this.BuillingLocation);
		if (building != null)
		{
			// Only this one unique and level pair can raise the prompt, and only if the player
			// holds one of the two items counted above. The message key depends on which items are
			// held: both give "85", only the first gives "67", and only the second gives "86".
			if (building.Building_Unique == 100 && building.Level == 5)
			{
				if (hasItem700201 || hasItem700494)
				{
					string title = NrTSingleton<TableText>.Instance.GetTextByInterface("443");
					string message = string.Empty;
					if (hasItem700201 && hasItem700494)
					{
						message = NrTSingleton<TableText>.Instance.GetTextByMessageBox("85");
					}
					else if (hasItem700201)
					{
						message = NrTSingleton<TableText>.Instance.GetTextByMessageBox("67");
					}
					else if (hasItem700494)
					{
						message = NrTSingleton<TableText>.Instance.GetTextByMessageBox("86");
					}
					// Yes in this prompt calls BuildingUpgrade directly with the same flag. On the
					// instant path, the territory gold message box is therefore not shown.
					// Returning false stops the button handler from upgrading a second time.
					MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.OnClickUpgradeMessageBoxYes), isImmedietly, title, message, eMsgType.MB_OK_CANCEL);
					return false;
				}
			}
			return true;
		}
		return false;
	}

	private void BuildingUpgrade(bool isImmedietly)
	{
		// The second argument is 1 for an instant upgrade and 0 for a normal one. The general id
		// is 0 when no general is selected.
		Common_Building_Manager.Building_Extension(this.BuillingLocation, (byte)((!isImmedietly) ? 0 : 1), this.SelectedGeneralId);
		this.Close();
		// Fires the button-click event with the name "BT_Built02" for both normal and instant
		// upgrades.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.BUILD_UPGRADE_DLG, "BT_Built02", null);
	}

	public void SetData()
	{
		// SetCommonComponent runs here, and SetBestGeneral calls it again through
		// SetGeneralComponent once a general is picked. The second pass uses the picked general's
		// rate.
		this.SetCommonComponent();
		this.SetBestGeneral();
		// All three status layers are hidden first, and at most one case below shows one again.
		// Layer 3 uses the row arrays, layer 4 the single explain, name, before and after labels,
		// and layer 5 only StatusExplainOnlyLabel. A type with no case, other than 19, leaves all
		// three hidden.
		base.SetShowLayer(3, false);
		base.SetShowLayer(4, false);
		base.SetShowLayer(5, false);
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(this.BuildingUnique);
		string statusText = string.Empty;
		switch (functionType)
		{
		case 5:
		case 6:
		case 7:
		{
			base.SetShowLayer(5, true);
			// Looks up the next soldier kind this building makes and the building level that
			// unlocks it. The level and the soldier's name fill the "buildLv" and "solname" slots
			// of text "400".
			int id = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(this.BuildingUnique, this.BuilingLevel);
			int solMakeBuildLevel = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(id);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("400"),
				"buildLv",
				solMakeBuildLevel,
				"solname",
				Base_Soldier_Manager.Get_Instance().Get_SolName(id)
			});
			this.StatusExplainOnlyLabel.text = statusText;
			break;
		}
		case 11:
			base.SetShowLayer(5, true);
			this.StatusExplainOnlyLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("910");
			break;
		case 8:
			base.SetShowLayer(5, true);
			this.StatusExplainOnlyLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("859");
			break;
		case 16:
			base.SetShowLayer(5, true);
			this.StatusExplainOnlyLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2951");
			break;
		case 4:
		{
			base.SetShowLayer(5, true);
			// Same lookup as cases 5 to 7 but with text "909".
			int id = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(this.BuildingUnique, this.BuilingLevel);
			int solMakeBuildLevel = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(id);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("909"),
				"buildLv",
				solMakeBuildLevel,
				"solname",
				Base_Soldier_Manager.Get_Instance().Get_SolName(id)
			});
			this.StatusExplainOnlyLabel.text = statusText;
			break;
		}
		// Puts the soldier text in the explain label and shows the make count at the current and
		// next level side by side.
		case 3:
		{
			base.SetShowLayer(4, true);
			int id = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(this.BuildingUnique, this.BuilingLevel);
			int solMakeBuildLevel = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(id);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("909"),
				"buildLv",
				solMakeBuildLevel,
				"solname",
				Base_Soldier_Manager.Get_Instance().Get_SolName(id)
			});
			this.StatusExplainLabel.text = statusText;
			this.StatusNameLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1812");
			this.StatusBeforeLabel.text = Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel).ToString();
			this.StatusAfterLabel.text = " → " + Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel + 1);
			break;
		}
		case 13:
		{
			base.SetShowLayer(3, true);
			string guildSolFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1306");
			// Uses only row 0: the save-max count formatted into "GuildSol" now and, if a next
			// level exists, after the arrow.
			this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1415");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				guildSolFormat,
				"GuildSol",
				Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel)
			});
			this.StatusBeforeLabels[0].text = statusText;
			// A zero next index means the building has no next level, so the after cell is left
			// blank.
			long nextBuildingIdx = Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel);
			if (nextBuildingIdx != 0L)
			{
				// Cleared before the second ReplaceParam so the next-level text starts from an
				// empty target.
				statusText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
				{
					guildSolFormat,
					"GuildSol",
					Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel + 1)
				});
				this.StatusAfterLabels[0].text = " → " + statusText;
			}
			else
			{
				this.StatusAfterLabels[0].text = string.Empty;
			}
			this.HideStatusComponent(1);
			break;
		}
		case 14:
		{
			// Row 1 shows the maximum support count and row 0 the time decrease as time text, each
			// at the current and, if it exists, the next level.
			base.SetShowLayer(3, true);
			string numFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1299");
			this.StatusNameLabels[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1412");
			this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1413");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				numFormat,
				"num",
				NrTSingleton<NrTableNewGuildSupport>.Instance.GetMaxSupportCount(this.BuilingLevel)
			});
			this.StatusBeforeLabels[1].text = statusText;
			this.StatusBeforeLabels[0].text = Plugin_Common.TimeToText_Normal((long)NrTSingleton<NrTableNewGuildSupport>.Instance.Get_Time_Decrease(this.BuilingLevel));
			if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel) != 0L)
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
				{
					numFormat,
					"num",
					NrTSingleton<NrTableNewGuildSupport>.Instance.GetMaxSupportCount(this.BuilingLevel + 1)
				});
				this.StatusAfterLabels[1].text = " → " + statusText;
				this.StatusAfterLabels[0].text = " → " + Plugin_Common.TimeToText_Normal((long)NrTSingleton<NrTableNewGuildSupport>.Instance.Get_Time_Decrease(this.BuilingLevel + 1));
			}
			else
			{
				this.StatusAfterLabels[1].text = string.Empty;
				this.StatusAfterLabels[0].text = string.Empty;
			}
			// Rows 2 and 3 are hidden because only rows 0 and 1 are used.
			this.HideStatusComponent(2);
			break;
		}
		case 15:
		{
			// If there is no next level, the after value repeats the current one; a save max of 50
			// shows as "50 → 50".
			base.SetShowLayer(4, true);
			int saveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel);
			int nextSaveMaxCount = 0;
			if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel) != 0L)
			{
				nextSaveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel + 1);
			}
			else
			{
				nextSaveMaxCount = saveMaxCount;
			}
			// The explain text key is read from the building table for the current level instead
			// of being fixed here.
			string index = Territory_Total_Manager.Get_Instance().Get_BuildingDetail_Explain_TextKey(this.BuildingUnique, this.BuilingLevel);
			this.StatusExplainLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(index);
			this.StatusNameLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1223");
			this.StatusBeforeLabel.text = saveMaxCount.ToString();
			this.StatusAfterLabel.text = " → " + nextSaveMaxCount;
			break;
		}
		case 17:
		{
			base.SetShowLayer(4, true);
			// Builds a two-line explain text. The first line is "1454" with the unlock level. The
			// second lists the soldier names separated by ", ", so kinds named A and B give "A,
			// B".
			StringBuilder stringBuilder = new StringBuilder();
			int next_Makesol_BDLevel = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Next_Makesol_BDLevel(this.BuilingLevel);
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			// Country stays 0 when there is no character info, and that 0 is passed to the
			// next-soldier lookup.
			int country = 0;
			if (myCharInfo != null)
			{
				country = (int)myCharInfo.COUNTRY;
			}
			int[] nextSoldierKinds = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Next_Makesol(this.BuilingLevel, country);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("1454"),
				"buildLv",
				next_Makesol_BDLevel
			});
			stringBuilder.AppendLine(statusText);
			for (int i = 0; i < nextSoldierKinds.Length; i++)
			{
				if (i != 0)
				{
					stringBuilder.Append(", ");
				}
				stringBuilder.Append(Base_Soldier_Manager.Get_Instance().Get_SolName(nextSoldierKinds[i]));
			}
			int saveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel);
			int nextSaveMaxCount = 0;
			if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel) != 0L)
			{
				nextSaveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel + 1);
			}
			else
			{
				nextSaveMaxCount = saveMaxCount;
			}
			this.StatusExplainLabel.text = stringBuilder.ToString();
			this.StatusNameLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6006");
			this.StatusBeforeLabel.text = saveMaxCount.ToString();
			this.StatusAfterLabel.text = " → " + nextSaveMaxCount;
			break;
		}
		case 18:
		case 20:
		case 21:
		case 22:
		case 23:
		case 25:
		{
			// All six types share the same layout: row 1 shows the make count and row 0 the save
			// max. Only the captions differ, with one pair each for 18 and 25 and a shared default
			// pair for the rest.
			base.SetShowLayer(3, true);
			if (functionType == 18)
			{
				this.StatusNameLabels[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("903");
				this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("6006");
			}
			else if (functionType == 25)
			{
				this.StatusNameLabels[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1453");
				this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1452");
			}
			else
			{
				this.StatusNameLabels[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");
				this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("103");
			}
			this.StatusBeforeLabels[1].text = Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel).ToString();
			this.StatusBeforeLabels[0].text = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel).ToString();
			long nextBuildingIdx = Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel);
			if (nextBuildingIdx != 0L)
			{
				this.StatusAfterLabels[1].text = " → " + Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel + 1);
				this.StatusAfterLabels[0].text = " → " + Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel + 1);
			}
			else
			{
				this.StatusAfterLabels[1].text = string.Empty;
				this.StatusAfterLabels[0].text = string.Empty;
			}
			this.HideStatusComponent(2);
			break;
		}
		case 24:
		{
			base.SetShowLayer(3, true);
			// The next-level detail may be null at the top level. Each after cell is then left
			// with whatever text it already had.
			WATCHTOWER_DETAIL watchTowerDetail = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetData(this.BuildingUnique, this.BuilingLevel);
			WATCHTOWER_DETAIL nextWatchTowerDetail = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetData(this.BuildingUnique, this.BuilingLevel + 1);
			int statusIdx = 0;
			if (watchTowerDetail != null)
			{
				// Buff rows are packed from index 0, and zero buff entries are skipped. For
				// example, buffs {x, 0, y} fill rows 0 and 1, the kill row lands at 2, and row 3
				// is hidden.
				for (int j = 0; j < 3; j++)
				{
					if (watchTowerDetail.buff[j] != 0)
					{
						// The rows are switched back on here because HideStatusComponent on an
						// earlier refresh may have turned them off.
						this.StatusNameLabels[statusIdx].gameObject.SetActive(true);
						this.StatusBeforeLabels[statusIdx].gameObject.SetActive(true);
						this.StatusAfterLabels[statusIdx].gameObject.SetActive(true);
						this.StatusNameLabels[statusIdx].text = NrTSingleton<TableText>.Instance.GetText(watchTowerDetail.titleLangType, watchTowerDetail.titleLangIdxBuff[j]);
						BUFF_DETAIL detailData = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData((long)watchTowerDetail.buff[j]);
						if (detailData != null)
						{
							// PARAM1 is scaled by 0.01, so 250 becomes "+2.5%".
							this.StatusBeforeLabels[statusIdx].text = "+" + 0.01 * (double)detailData.PARAM1 + "%";
						}
						if (nextWatchTowerDetail != null)
						{
							detailData = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData((long)nextWatchTowerDetail.buff[j]);
							if (detailData != null)
							{
								// The bracketed hex code is NGUI label color markup for the arrow
								// and value that follow it.
								this.StatusAfterLabels[statusIdx].text = " [5EC256] → +" + 0.01 * (double)detailData.PARAM1 + "%";
							}
						}
						statusIdx++;
					}
				}
			}
			// This row follows the last buff row in use. At most three buffs are shown, so index
			// statusIdx stays within the four status slots.
			this.StatusNameLabels[statusIdx].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1450");
			int solKillMax = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetSolKillMax(this.BuildingUnique, this.BuilingLevel);
			// The per-level kill maximum is scaled by battle constant 61; a table value of 3 with
			// a constant of 10 shows 30.
			solKillMax *= (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(61);
			this.StatusBeforeLabels[statusIdx].text = solKillMax.ToString();
			int nextSolKillMax = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetSolKillMax(this.BuildingUnique, this.BuilingLevel + 1);
			nextSolKillMax *= (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(61);
			this.StatusAfterLabels[statusIdx].text = " → " + nextSolKillMax;
			// Hides every row after the kill row, whose index is statusIdx.
			this.HideStatusComponent(statusIdx + 1);
			break;
		}
		case 2:
		{
			base.SetShowLayer(3, true);
			string makeCountFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("809");
			string saveCountFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("627");
			this.StatusNameLabels[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("957");
			this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("954");
			// The table's make count is scaled by 0.01 and truncated, so 12345 shows as 123.
			int makeCount = (int)((double)Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel) * 0.01);
			int saveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				makeCountFormat,
				"num",
				Plugin_Common.Number_Format((long)makeCount)
			});
			this.StatusBeforeLabels[1].text = statusText;
			// The same statusText variable is used as the ReplaceParam target again. This works only if
			// ReplaceParam overwrites the target rather than appending to it.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
			{
				saveCountFormat,
				"count",
				Plugin_Common.Number_Format((long)saveMaxCount)
			});
			this.StatusBeforeLabels[0].text = statusText;
			if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel) != 0L)
			{
				int nextMakeCount = (int)((double)Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel + 1) * 0.01);
				int nextSaveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(this.BuildingUnique, this.BuilingLevel + 1);
				// The arrow is put in front of the format string itself, so it appears before the
				// formatted value in the after cell.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
				{
					" → " + makeCountFormat,
					"num",
					Plugin_Common.Number_Format((long)nextMakeCount)
				});
				this.StatusAfterLabels[1].text = statusText;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statusText, new object[]
				{
					" → " + saveCountFormat,
					"count",
					Plugin_Common.Number_Format((long)nextSaveMaxCount)
				});
				this.StatusAfterLabels[0].text = statusText;
			}
			else
			{
				this.StatusAfterLabels[1].text = string.Empty;
				this.StatusAfterLabels[0].text = string.Empty;
			}
			this.HideStatusComponent(2);
			break;
		}
		default:
			// Type 19 has no next-building check; a next-level make count of zero or less blanks
			// the after cell instead.
			if (functionType == 19)
			{
				base.SetShowLayer(3, true);
				this.StatusNameLabels[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("895");
				this.StatusBeforeLabels[0].text = Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel).ToString();
				int nextMakeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(this.BuildingUnique, this.BuilingLevel + 1);
				if (nextMakeCount > 0)
				{
					this.StatusAfterLabels[0].text = " → " + nextMakeCount;
				}
				else
				{
					this.StatusAfterLabels[0].text = string.Empty;
				}
				this.HideStatusComponent(1);
			}
			break;
		}
	}

	/// <summary>
	/// Only deactivates rows from startIndex up to STATUS_COUNT_MAX - 1 and leaves earlier rows as
	/// they are. A startIndex of 2 hides rows 2 and 3.
	/// </summary>
	private void HideStatusComponent(int startIndex)
	{
		for (int i = startIndex; i < DLG_Build_Upgrade.STATUS_COUNT_MAX; i++)
		{
			this.StatusNameLabels[i].gameObject.SetActive(false);
			this.StatusBeforeLabels[i].gameObject.SetActive(false);
			this.StatusAfterLabels[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the header, image, time, gold cost, resource counts and reduction text. It also stores
	/// the cost and time that the instant-upgrade box uses. The results depend on
	/// SelectedGeneralId.
	/// </summary>
	private void SetCommonComponent()
	{
		string buildingName = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(this.BuildingUnique);
		this.BuildingNameLabel.text = buildingName;
		long nextBuildingIdx = Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(this.BuildingUnique, this.BuilingLevel);
		if (nextBuildingIdx != 0L)
		{
			string upgradeText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref upgradeText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("98"),
				"BDname",
				buildingName,
				"nextLV",
				this.BuilingLevel + 1
			});
			this.UpgradeTextLabel.text = upgradeText;
		}
		else
		{
			// At the top level, a fixed text replaces the "BDname/nextLV" upgrade text.
			this.UpgradeTextLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3122");
		}
		string imagePath = Territory_Total_Manager.Get_Instance().Get_Building_512ImagePath(this.BuildingUnique, this.BuilingLevel + 1);
		// A path of "0" means no image for the next level; loading is skipped and BuildingImage
		// keeps its current texture.
		if (!imagePath.Equals("0"))
		{
			BundleLoadManager.Load(this.BuildingImage, "bundle/" + imagePath + "_mobile_and.assetbundle", this, true);
		}
		// The rate multiplies the base time, so 1 means no reduction. A time of 3600 at rate 0.8
		// becomes 2880.
		float buildingUpgradeTimeDecreaseRate = Common_General.GetBuildingUpgradeTimeDecreaseRate(this.SelectedGeneralId, false);
		long upgradeTime = Territory_Total_Manager.Get_Instance().Get_Building_Time(this.BuildingUnique, this.BuilingLevel + 1);
		upgradeTime = (long)((float)upgradeTime * buildingUpgradeTimeDecreaseRate);
		this.UpgradeTimeLabel.text = Plugin_Common.TimeToText_Normal(upgradeTime);
		// Gold is the reduced time divided by the instant-completion constant, rounded up. With a
		// constant of 60, 2880 gives 48 and 2881 gives 49.
		double instantGold = Math.Ceiling((double)upgradeTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.INSTANT_BUILDING_COMPLETION));
		// The label color changes only when the held count of 700001, the item RetainedGoldLabel
		// shows, is below the cost.
		if (Common_Item.GetItemNum(700001L) < instantGold)
		{
			this.UpgradeImmediatelyGoldLabel.color = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1204");
		}
		this.UpgradeImmediatelyGoldLabel.text = instantGold.ToString();
		this.RetainedGoldLabel.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001L));
		this.RetainedRiceLabel.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600001L));
		this.RetainedWoodLabel.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600011L));
		this.RetainedCopperLabel.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600021L));
		this.RetainedIronLabel.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600031L));
		// Stored for OnClickUpgradeImmediately, which passes these values to the territory message
		// box.
		this.UpgradeNeedGoldCount = (int)instantGold;
		this.BuildingUpgradeTime = upgradeTime;
		// The shown percentage is the part of the time removed, rounded. A rate of 0.8 gives 0.2,
		// which shows as 20.
		float timeCutRate = 1f - buildingUpgradeTimeDecreaseRate;
		string decreaseText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref decreaseText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("3102"),
			"GSetPer",
			(int)Math.Round((double)(timeCutRate * 100f))
		});
		this.DecreaseUpgradeTimeLabel.text = decreaseText;
	}

	/// <summary>
	/// Rebuilds the list from scratch. Up to four building conditions for the next level come
	/// first, skipping zero indices. Up to four item needs follow, skipping zero counts. No item
	/// rows are added when the need array is null.
	/// </summary>
	private void SetConditionList()
	{
		this.ConditionListBox.Clear();
		for (int i = 0; i < 4; i++)
		{
			int conditionIdx = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_IDX(this.BuildingUnique, this.BuilingLevel + 1, i);
			int conditionLevel = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_Level(this.BuildingUnique, this.BuilingLevel + 1, i);
			if (conditionIdx != 0)
			{
				DLG_Build_Upgrade.ConditionInfo conditionInfo = new DLG_Build_Upgrade.ConditionInfo();
				conditionInfo.conditionIdx = conditionIdx;
				conditionInfo.conditionLevel = conditionLevel;
				this.ConditionListBox.AddItem(conditionInfo);
			}
		}
		long[] needItemUniques = Territory_Total_Manager.Get_Instance().Get_Need_ItemUnique(this.BuildingUnique, this.BuilingLevel + 1);
		for (int j = 0; j < 4; j++)
		{
			if (needItemUniques != null)
			{
				int needItemCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.BuildingUnique, this.BuilingLevel + 1, needItemUniques[j]);
				// This check uses the raw table count. The general-based reduction is applied
				// later, when the cell is drawn.
				if (needItemCount != 0)
				{
					DLG_Build_Upgrade.ConditionInfo itemConditionInfo = new DLG_Build_Upgrade.ConditionInfo();
					itemConditionInfo.itemUnique = needItemUniques[j];
					this.ConditionListBox.AddItem(itemConditionInfo);
				}
			}
		}
		// Lays out the list after all rows are added.
		this.ConditionListBox.Repostiion();
	}

	private void MakeConditionListItem(LoopBaseItem _cell, DLG_Build_Upgrade.ConditionInfo _data)
	{
		int conditionIdx = _data.conditionIdx;
		int conditionLevel = _data.conditionLevel;
		_cell.dataContext.Get<UISprite>(CONDITION_ICON_NAME).spriteName = "Win_I_SandGlass";
		_cell.dataContext.Get<UILabel>(CONDITION_LABEL_NAME).text = string.Concat(new object[]
		{
			"Lv.",
			conditionLevel,
			" ",
			Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(conditionIdx)
		});
		// A met condition turns the check on and hides the button. An unmet one shows the button,
		// which moves to the building through OnClickMoveTarget using conditionIdx.
		if (Common_Building_Manager.Is_Contain_Building(conditionIdx, conditionLevel))
		{
			_cell.dataContext.Get<UISprite>(CONDITION_CHECK_IMAGE_NAME).spriteName = "Win_I_CheckOn";
			_cell.dataContext.Get<UITextButton>(CONDITION_BUTTON_NAME).gameObject.SetActive(false);
			_cell.dataContext.Get<UILabel>(CONDITION_BUTTON_LABEL_NAME).gameObject.SetActive(false);
		}
		else
		{
			_cell.dataContext.Get<UISprite>(CONDITION_CHECK_IMAGE_NAME).spriteName = "Win_I_CheckOut";
			UITextButton conditionButton = _cell.dataContext.Get<UITextButton>(CONDITION_BUTTON_NAME);
			conditionButton.gameObject.SetActive(true);
			conditionButton.data = conditionIdx;
			conditionButton.Click = new Action<UITextButton>(this.OnClickMoveTarget);
			UILabel buttonLabel = _cell.dataContext.Get<UILabel>(CONDITION_BUTTON_LABEL_NAME);
			buttonLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("64");
			buttonLabel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Draws an item-need cell. The table count is reduced by the selected general's politics rate,
	/// capped at POLITICS_DOWN_LIMIT percent. The cell is then marked met or unmet against the held
	/// count.
	/// </summary>
	private bool MakeConditionListItem(LoopBaseItem _cell, long itemUnique)
	{
		int needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.BuildingUnique, this.BuilingLevel + 1, itemUnique);
		int generalStateForBuildigUpgrade = Common_General.GetGeneralStateForBuildigUpgrade(this.SelectedGeneralId);
		// The reduction applies only when the general's upgrade state reaches the POLITICS_2
		// constant and the general can be found.
		if (generalStateForBuildigUpgrade >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.POLITICS_2))
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.SelectedGeneralId);
			if (general != null)
			{
				// The stat rate is divided by 10000 and capped at the limit over 100. A rate of
				// 1500 gives 0.15; a limit of 10 caps it at 0.10, so a need of 1000 becomes 900
				// after truncation.
				double resourceDownRate = NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(eGeneralStatType.BD_RESOURCE_DOWN, (int)general.Get_POL(general.GetGrade(), 0)) / 10000f;
				float downLimit = (float)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.POLITICS_DOWN_LIMIT) / 100f;
				resourceDownRate = ((resourceDownRate > (double)downLimit) ? ((double)downLimit) : resourceDownRate);
				needCount = (int)((double)needCount - (double)needCount * resourceDownRate);
			}
		}
		// A need reduced to zero returns false before anything is drawn, so the cell keeps the
		// state Init left it in. ChangeGeneralInfo ignores the result.
		if (needCount == 0)
		{
			return false;
		}
		string needText = string.Empty;
		needText = Plugin_Common.Number_Format((long)needCount);
		string spriteName = string.Empty;
		// The four material uniques get their own sprite and a plain number. Any other item gets
		// the silver sprite and the "itemname/itemnum" text from key "897".
		if (itemUnique == 600001L)
		{
			spriteName = "Win_I_RiceS";
		}
		else if (itemUnique == 600011L)
		{
			spriteName = "Win_I_WoodS";
		}
		else if (itemUnique == 600021L)
		{
			spriteName = "Win_I_CopperS";
		}
		else if (itemUnique == 600031L)
		{
			spriteName = "Win_I_IronS";
		}
		else
		{
			spriteName = "Win_I_SilverS";
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref needText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("897"),
				"itemname",
				Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique),
				"itemnum",
				needCount
			});
		}
		_cell.dataContext.Get<UISprite>(CONDITION_ICON_NAME).spriteName = spriteName;
		_cell.dataContext.Get<UILabel>(CONDITION_LABEL_NAME).text = needText;
		// The held count is compared with the reduced need, not the table value.
		if (Common_Item.GetItemNum(itemUnique) >= (long)needCount)
		{
			_cell.dataContext.Get<UISprite>(CONDITION_CHECK_IMAGE_NAME).spriteName = "Win_I_CheckOn";
			_cell.dataContext.Get<UITextButton>(CONDITION_BUTTON_NAME).gameObject.SetActive(false);
			_cell.dataContext.Get<UILabel>(CONDITION_BUTTON_LABEL_NAME).gameObject.SetActive(false);
		}
		else
		{
			_cell.dataContext.Get<UISprite>(CONDITION_CHECK_IMAGE_NAME).spriteName = "Win_I_CheckOut";
			UITextButton conditionButton = _cell.dataContext.Get<UITextButton>(CONDITION_BUTTON_NAME);
			conditionButton.gameObject.SetActive(true);
			// Stored as int because OnClickAddMaterial unboxes data as int.
			conditionButton.data = (int)itemUnique;
			conditionButton.Click = new Action<UITextButton>(this.OnClickAddMaterial);
			UILabel buttonLabel = _cell.dataContext.Get<UILabel>(CONDITION_BUTTON_LABEL_NAME);
			buttonLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("59");
			buttonLabel.gameObject.SetActive(true);
		}
		return true;
	}

	/// <summary>
	/// Among active generals with position type 0, picks the one with the highest upgrade state.
	/// Because the comparison is &lt;= and the best state starts at 0, a later general wins a tie,
	/// and a general with state 0 can still be picked.
	/// </summary>
	private void SetBestGeneral()
	{
		NrGeneral[] activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
		long bestGeneralId = 0L;
		int bestState = 0;
		for (int i = 0; i < activeGeneralList.Length; i++)
		{
			if (activeGeneralList[i].GetPosType() == 0)
			{
				int generalStateForBuildigUpgrade = Common_General.GetGeneralStateForBuildigUpgrade(activeGeneralList[i].GetGeneralID());
				if (bestState <= generalStateForBuildigUpgrade)
				{
					bestState = generalStateForBuildigUpgrade;
					bestGeneralId = activeGeneralList[i].GetGeneralID();
				}
			}
		}
		// Passes 0 when no general qualifies, and SetGeneralComponent then shows the empty
		// portrait.
		this.SetGeneralComponent(bestGeneralId);
	}

	/// <summary>
	/// Public so the selected general can be changed after SetData. It updates the portrait, name
	/// and politics labels and then recomputes the time, cost and conditions.
	/// </summary>
	public void SetGeneralComponent(long generalId)
	{
		this.SelectedGeneralId = generalId;
		if (this.SelectedGeneralId > 0L)
		{
			this.GeneralFaceImage.mainTexture = Common_General.Get_Portrait_Small(this.SelectedGeneralId);
			string labelText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("378"),
				"GLV",
				NrTSingleton<NrCharacterManager>.Instance.GetLevel(this.SelectedGeneralId),
				"GName",
				NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(this.SelectedGeneralId)
			});
			this.GeneralNameLabel.text = labelText;
			this.GeneralNameLabel.gameObject.SetActive(true);
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.SelectedGeneralId);
			if (general != null)
			{
				// Index 0 gives the total politics value and index 1 the base value. For a total
				// of 120 and a base of 100, the label shows all three parts with a bonus of 20. A
				// bonus of zero or less shows only the total.
				float totalPol = general.Get_POL(general.GetGrade(), 0);
				float basePol = general.Get_POL(general.GetGrade(), 1);
				float bonusPol = totalPol - basePol;
				if (bonusPol <= 0f)
				{
					labelText = Plugin_Common.Number_Format(totalPol);
				}
				else
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
					{
						NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
						"total",
						Plugin_Common.Number_Format(totalPol),
						"base",
						Plugin_Common.Number_Format(basePol),
						"add",
						Plugin_Common.Number_Format(bonusPol)
					});
				}
				this.GeneralPolStatusLabel.text = labelText;
			}
			else
			{
				TsLog.LogWarning("LogWarning!!!!! Not Find General. GID=" + this.SelectedGeneralId);
			}
		}
		else
		{
			// With no general, the portrait gets a transparent texture and the name label is
			// hidden. The politics label keeps its previous text.
			this.GeneralFaceImage.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
			this.GeneralNameLabel.gameObject.SetActive(false);
		}
		// Must run after SelectedGeneralId is set, because the time rate, gold cost and item
		// reductions all read it. The list is rebuilt after the common part.
		this.SetCommonComponent();
		this.SetConditionList();
	}

	/// <summary>
	/// Returns the unique read by the last InitData call.
	/// </summary>
	public int GetBuildingUnique()
	{
		return this.BuildingUnique;
	}
}
