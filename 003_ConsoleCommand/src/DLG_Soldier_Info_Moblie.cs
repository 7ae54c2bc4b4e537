/*
 * Shows the player's troops in a three-tab dialog: waiting soldiers, soldiers committed to wars,
 * and traps. Picking a tab goes through OnClickToolbar to SetSolList. SetSolList clears all three
 * scroll lists, switches which form layers are visible, fills the summary labels and adds one
 * row-data object per row. Each list's OnChange handler then fills a recycled item from that row
 * data: wait and trap rows hold two entries packed column-major, while battle rows hold one war
 * with up to eight soldier slots. Update refreshes the war countdowns from m_WarList and rebuilds
 * the battle list once when a war in state 1 runs out of time. Resource amounts stored through
 * SetAcquireResource are shown once in a notification and then cleared.
 */
using Protocol;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.Framework;
using UnityEngine;
using System;
using System.Collections.Generic;

public class DLG_Soldier_Info_Moblie : Form, IUpdateable
{
	private enum NLB_Solinfo
	{
		DT_BG1,
		DT_SolBG,
		La_SolName1,
		La_SolNum1,
		DT_SolIMG1,
		La_Explain1,
		BT_Upgrade1,
		DT_TierBG0,
		La_Tier0,
		DT_BG2,
		DT_SolBG2,
		La_SolName2,
		La_SolNum2,
		DT_SolIMG2,
		La_Explain2,
		BT_Upgrade2,
		DT_TierBG1,
		La_Tier1,
		BT_FireSol0,
		BT_FireSol1
	}

	/// <summary>
	/// Row data for the wait list. It holds at most NLB_SOLINFO_WIDTH_NUM soldiers, in slot order.
	/// A one-entry row fills only the left slot, and Set_NLB_Solinfo_Item hides the right slot.
	/// </summary>
	public class NLB_Solinfo_CellData
	{
		public List<NrSoldierInfo> info_list = new List<NrSoldierInfo>();
	}

	/// <summary>
	/// Row data for the trap list. It holds at most two traps and follows the same slot rules as
	/// the wait rows.
	/// </summary>
	public class NLB_TrapInfo_CellData
	{
		public List<NrSoldierInfo> info_list = new List<NrSoldierInfo>();
	}

	private enum NLB_MilitaryInfo
	{
		DT_BG1,
		La_TotalSol,
		La_TotalSolNum,
		DT_GeneralBG,
		La_General,
		DT_SolBG1,
		DT_SolIMG1,
		La_SolName1,
		La_SolNum1,
		DT_TierBG0,
		La_Tier0,
		DT_SolBG2,
		DT_SolIMG2,
		La_SolName2,
		La_SolNum2,
		DT_TierBG1,
		La_Tier1,
		DT_SolBG3,
		DT_SolIMG3,
		La_SolName3,
		La_SolNum3,
		DT_TierBG2,
		La_Tier2,
		DT_SolBG4,
		DT_SolIMG4,
		La_SolName4,
		La_SolNum4,
		DT_TierBG3,
		La_Tier3,
		DT_SolBG5,
		DT_SolIMG5,
		La_SolName5,
		La_SolNum5,
		DT_TierBG4,
		La_Tier4,
		DT_SolBG6,
		DT_SolIMG6,
		La_SolName6,
		La_SolNum6,
		DT_TierBG5,
		La_Tier5,
		DT_SolBG7,
		DT_SolIMG7,
		La_SolName7,
		La_SolNum7,
		DT_TierBG6,
		La_Tier6,
		DT_SolBG8,
		DT_SolIMG8,
		La_SolName8,
		La_SolNum8,
		DT_TierBG7,
		La_Tier7,
		BT_ArrowL,
		BT_ArrowR,
		Label_Time,
		DrawTexture_SandGlass
	}

	private enum MLB_Trapinfo
	{
		DT_BG1,
		DT_SolBG,
		DT_SolIMG1,
		La_SolName1,
		La_SolNum1,
		DT_TierBG1,
		La_Tier1,
		BT_Delete1,
		DT_BG2,
		DT_SolBG2,
		DT_SolIMG2,
		La_SolName2,
		La_SolNum2,
		DT_TierBG2,
		La_Tier2,
		BT_Delete2
	}

	/// <summary>
	/// The first three values match tab indexes 0 to 2 of m_TB_ToolBar, so OnClickToolbar can cast
	/// the tab index straight to this enum. MAX matches no tab and marks "nothing selected yet".
	/// </summary>
	public enum TB_INDEX
	{
		Wait,
		Battle,
		trap,
		MAX
	}

	/// <summary>
	/// The number of soldier slots per wait-list row. Both SetWaitSoliderLsit and
	/// Set_NLB_Solinfo_Item use it, so the row packing and the slot filling stay in step.
	/// </summary>
	private const int NLB_SOLINFO_WIDTH_NUM = 2;

	/// <summary>
	/// The number of soldier slots per war row. Soldiers beyond this count still add to the row's
	/// total but get no slot.
	/// </summary>
	private const int NLB_MILITARY_WIDTH_NUM = 8;

	/// <summary>
	/// The cell position passed to Common_Building_Manager.Get_UserBuilding. Upgrades are offered
	/// and checked against the building found there.
	/// </summary>
	private const int ASSEMBLY_PLACE_CELLPOS = 47;

	private const int WALL_CELLPOS = 61;

	private int _nAcquireRice;

	private int _nAcquireWood;

	private int _nAcquireCooper;

	private int _nAcquireIron;

	private UITexture m_DT_PubBG;

	/// <summary>
	/// Starts at MAX so the first tab click always differs from it and builds the lists.
	/// </summary>
	private DLG_Soldier_Info_Moblie.TB_INDEX m_SelecetedTap = DLG_Soldier_Info_Moblie.TB_INDEX.MAX;

	private UITabBar m_TB_ToolBar;

	private UILabel m_La_Empty;

	private BindScrollView m_NLB_Solinfo;

	private BindScrollView m_NLB_MilitaryInfo;

	private BindScrollView m_NLB_TrapInfo;

	private UILabel m_La_TrapNum;

	private UILabel m_La_TotalNum;

	private UILabel m_La_WaitNum;

	private UILabel m_La_PlunderNum;

	private UILabel m_La_InjuryNum;

	/// <summary>
	/// Null until the battle tab is first built. While it is null, Update does nothing. After that,
	/// it holds the war array that the battle list items were added from.
	/// </summary>
	private MyWarInfoClient[] m_WarList;

	/// <summary>
	/// One draw index per war, sized to m_WarList in SetBattleSoliderList.
	/// Set_NLB_MilitaryInfo_Item resets the entry for each item it fills.
	/// </summary>
	private int[] m_WarDrawIndex;

	/// <summary>
	/// Holds whether the previous Update saw an expired war. It lets a still-expired war trigger
	/// only one rebuild instead of one per frame.
	/// </summary>
	private bool m_bWarExpiredRebuilt;

	/// <summary>
	/// Looks up every control by its bind name and sets the tab captions. It registers the handlers
	/// for the close button, the tabs and the three scroll lists. Tab selection itself is left to
	/// OnEnter.
	/// </summary>
	public override void OnInitComponent()
	{
		UITextButton closeButton = base.dataBindContext.Get<UITextButton>("BT_Close");
		closeButton.Click = delegate(UITextButton obj)
		{
			this.Close();
		};
		this.m_DT_PubBG = base.dataBindContext.Get<UITexture>("DT_PubBG");
		this.SetBackGround();
		this.m_La_Empty = base.GetControl<UILabel>("La_Empty");
		this.m_La_Empty.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6039");
		this.m_TB_ToolBar = base.dataBindContext.Get<UITabBar>("TB_ToolBar");
		// All three tabs share OnClickToolbar, which tells them apart by the index it receives.
		this.m_TB_ToolBar.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3057");
		this.m_TB_ToolBar.GetTabInfo(0u).callback = new Action<uint>(this.OnClickToolbar);
		this.m_TB_ToolBar.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3058");
		this.m_TB_ToolBar.GetTabInfo(1u).callback = new Action<uint>(this.OnClickToolbar);
		this.m_TB_ToolBar.GetTabInfo(2u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3064");
		this.m_TB_ToolBar.GetTabInfo(2u).callback = new Action<uint>(this.OnClickToolbar);
		// Only marks tab 0 in the tab bar's own state. OnEnter's Clk_TabBtn is what fills the
		// lists.
		this.m_TB_ToolBar.selectIndex = 0u;
		this.m_TB_ToolBar.UpdateTabMenu();
		// Each list is initialized at the form's container depth on the GUI layer. Its OnChange
		// handler fills a recycled LoopBaseItem from the object that was passed to AddItem.
		this.m_NLB_Solinfo = base.dataBindContext.Get<BindScrollView>("NLB_Solinfo");
		this.m_NLB_Solinfo.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.m_NLB_Solinfo.OnChange += new Action<LoopBaseItem, object>(this.Set_NLB_Solinfo_Item);
		this.m_NLB_MilitaryInfo = base.dataBindContext.Get<BindScrollView>("NLB_MilitaryInfo");
		this.m_NLB_MilitaryInfo.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.m_NLB_MilitaryInfo.OnChange += new Action<LoopBaseItem, object>(this.Set_NLB_MilitaryInfo_Item);
		this.m_NLB_TrapInfo = base.dataBindContext.Get<BindScrollView>("NLB_TrapInfo");
		this.m_NLB_TrapInfo.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.m_NLB_TrapInfo.OnChange += new Action<LoopBaseItem, object>(this.Set_NLB_TrapInfo_Item);
		this.m_La_TrapNum = base.dataBindContext.Get<UILabel>("La_TrapNum");
		this.m_La_TotalNum = base.dataBindContext.Get<UILabel>("La_TotalNum");
		this.m_La_WaitNum = base.dataBindContext.Get<UILabel>("La_WaitNum");
		this.m_La_PlunderNum = base.dataBindContext.Get<UILabel>("La_PlunderNum");
		this.m_La_InjuryNum = base.dataBindContext.Get<UILabel>("La_InjuryNUM");
	}

	public override void OnInitData()
	{
	}

	/// <summary>
	/// Copies the container's current depth onto the three lists on each show, so they draw at the
	/// form's depth as it stands then.
	/// </summary>
	public override void OnShow()
	{
		this.m_NLB_Solinfo.depth = base.container.depth;
		this.m_NLB_MilitaryInfo.depth = base.container.depth;
		this.m_NLB_TrapInfo.depth = base.container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
		// Selects the first tab on every entry. The stored tab is reset first so OnClickToolbar
		// always rebuilds the lists, even when that tab is already selected.
		this.m_SelecetedTap = DLG_Soldier_Info_Moblie.TB_INDEX.MAX;
		this.m_TB_ToolBar.Clk_TabBtn(0u);
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Hides form layers 1 to 5. SetSolList then turns back on the pair of layers its tab uses, so
	/// layers from an earlier tab never stay visible.
	/// </summary>
	private void HideScrollViewLayer()
	{
		for (int i = 1; i <= 5; i++)
		{
			base.SetShowLayer(i, false);
		}
	}

	/// <summary>
	/// Loads the background texture from Resources. If the load fails, m_DT_PubBG keeps whatever
	/// texture it had, and only a warning is logged.
	/// </summary>
	private void SetBackGround()
	{
		string bgPath = "Texture/Territory/";
		Texture2D texture2D = ResourceCache.LoadFromResources(bgPath + "territory_general_bg") as Texture2D;
		if (texture2D != null)
		{
			this.m_DT_PubBG.mainTexture = texture2D;
		}
		else
		{
			UnityEngine.Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	/// <summary>
	/// Builds an asset bundle file name from the soldier kind's 128 image path, with a platform
	/// suffix: "_and" on Android and "_ios" on iPhone. It then asks the platform operator for the
	/// texture at that file. On any other platform the name stays empty.
	/// </summary>
	public Texture2D SolList_128BundleDownload(int a_nSolKind)
	{
		string imagePath = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128(a_nSolKind);
		string bundleName = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			bundleName = string.Format("{0}_and.assetbundle", imagePath);
		}
		else if (TsPlatform.IsIPhone)
		{
			bundleName = string.Format("{0}_ios.assetbundle", imagePath);
		}
		return TsPlatform.Operator.GetTextureAtFile(bundleName);
	}

	/// <summary>
	/// Refreshes the countdown label on each war item currently held by the loop manager. It can
	/// flag the whole battle list for a rebuild. It exits until SetBattleSoliderList has set
	/// m_WarList.
	/// </summary>
	public void Update()
	{
		if (this.m_WarList == null)
		{
			return;
		}
		bool hasExpiredWar = false;
		// Goes only over the item scripts the loop manager holds, not over every war. Off-screen
		// wars get their time when OnChange fills them. Items with a missing label, or an index
		// outside m_WarList, are skipped.
		for (int i = 0; i < this.m_NLB_MilitaryInfo.loopManager.itemScripts.Count; i++)
		{
			LoopBaseItem loopBaseItem = this.m_NLB_MilitaryInfo.loopManager.itemScripts[i];
			UILabel timeLabel = loopBaseItem.dataContext.Get<UILabel>("Label_Time");
			int index = loopBaseItem.index;
			if (!(timeLabel == null) && index >= 0 && index < this.m_WarList.Length)
			{
				// m_WarList is indexed with the war index the item is showing.
				long remaintime = this.m_WarList[index].get_remain_sec();
				timeLabel.text = Plugin_Common.TimeToText_Detail(remaintime);
				// State 1 with no time left marks the battle list for a full rebuild after
				// this loop.
				if (this.m_WarList[index].battle_info.state == 1 && remaintime <= 0L)
				{
					hasExpiredWar = true;
				}
			}
		}
		// Rebuilds only on a frame where an expired war appears and the previous frame saw none.
		// For example, if a war stays expired for three frames, it rebuilds on the first frame
		// only. Once no war is expired, the flag clears, so a later expiry can rebuild again.
		if (hasExpiredWar && !this.m_bWarExpiredRebuilt)
		{
			this.m_NLB_MilitaryInfo.Clear();
			this.SetBattleSoliderList();
		}
		this.m_bWarExpiredRebuilt = hasExpiredWar;
	}

	/// <summary>
	/// Fills the summary labels shared by the wait and battle tabs. If the character fetched with
	/// id 1 is not an NrCharUser, the labels keep their old text.
	/// </summary>
	private void SetSoliderInfo()
	{
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1L) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		long allWaitSolCount = nrCharUser.GetPersonInfo().m_kSoldierList.GetAllWaitSolCount();
		this.m_La_WaitNum.text = Plugin_Common.Number_Format(allWaitSolCount);
		long allSolCount = NrTSingleton<WarManager>.Instance.GetAllSolCount();
		this.m_La_PlunderNum.text = Plugin_Common.Number_Format(allSolCount);
		// The total adds waiting soldiers to soldiers counted by WarManager. For example, 1200
		// waiting and 300 at war are shown as the formatted 1500 next to the building maximum, in
		// the form "total / max".
		long totalSolCount = allWaitSolCount + allSolCount;
		int userBuildingMaximumSoldierCount = Common_Building_Manager.GetUserBuildingMaximumSoldierCount();
		string totalNumText = string.Format("{0} / {1}", Plugin_Common.Number_Format(totalSolCount), Plugin_Common.Number_Format((long)userBuildingMaximumSoldierCount));
		this.m_La_TotalNum.text = totalNumText;
		long allInjureSolCount = nrCharUser.GetPersonInfo().m_kSoldierList.GetAllInjureSolCount();
		this.m_La_InjuryNum.text = Plugin_Common.Number_Format(allInjureSolCount);
	}

	/// <summary>
	/// Builds the wait-list rows from the user's wait soldiers. Each row is a NLB_Solinfo_CellData
	/// with up to two soldiers. Set_NLB_Solinfo_Item fills the items later.
	/// </summary>
	private void SetWaitSoliderLsit()
	{
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1L) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		NrSoldierInfo[] allWaitSoldierList = nrCharUser.GetPersonInfo().m_kSoldierList.GetAllWaitSoldierList();
		// Sorts by Base_Soldier_Manager's sort number, ascending. Sorting happens before FindAll,
		// and FindAll keeps the order, so the filtered list stays sorted.
		Array.Sort<NrSoldierInfo>(allWaitSoldierList, (NrSoldierInfo solider_1, NrSoldierInfo solider_2) => Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_1.SOLKind).CompareTo(Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_2.SOLKind)));
		// Keeps only soldiers with PosType 0 and a non-zero count.
		NrSoldierInfo[] listedSoldiers = Array.FindAll<NrSoldierInfo>(allWaitSoldierList, (NrSoldierInfo obj) => obj.PosType == 0 && obj.Sol_Cnt != 0);
		// The row count is the entry count divided by two, rounded up. Four soldiers give 2 rows.
		// No soldiers give 0 rows, so nothing is added.
		int rowCount = listedSoldiers.Length / NLB_SOLINFO_WIDTH_NUM;
		if (listedSoldiers.Length % NLB_SOLINFO_WIDTH_NUM == 1)
		{
			rowCount++;
		}
		for (int i = 0; i < rowCount; i++)
		{
			DLG_Soldier_Info_Moblie.NLB_Solinfo_CellData cellData = new DLG_Soldier_Info_Moblie.NLB_Solinfo_CellData();
			for (int j = 0; j < NLB_SOLINFO_WIDTH_NUM; j++)
			{
				// Rows are filled column-major: row i takes item i in the left slot and item i +
				// rowCount in the right slot. With 5 items, rowCount is 3, so the rows are (0,3), (1,4),
				// (2); the sort order reads down the left column first, then down the right.
				int itemIdx = i + j * rowCount;
				if (itemIdx < listedSoldiers.Length)
				{
					NrSoldierInfo soldierInfo = listedSoldiers[itemIdx];
					if (soldierInfo != null)
					{
						cellData.info_list.Add(soldierInfo);
					}
				}
			}
			// Rows are all added before one Repostiion call. The empty label follows the length of
			// the unfiltered wait array.
			this.m_NLB_Solinfo.AddItem(cellData);
		}
		this.m_NLB_Solinfo.Repostiion();
		this.m_La_Empty.gameObject.SetActive(allWaitSoldierList.Length <= 0);
	}

	/// <summary>
	/// Fills one wait-list item. For each slot i, layer i is shown or hidden, and the controls
	/// named with suffix i+1 get the soldier's name, tier, count, image, fire button and upgrade
	/// controls.
	/// </summary>
	private void Set_NLB_Solinfo_Item(LoopBaseItem _item, object _data)
	{
		DLG_Soldier_Info_Moblie.NLB_Solinfo_CellData cellData = (DLG_Soldier_Info_Moblie.NLB_Solinfo_CellData)_data;
		for (int i = 0; i < NLB_SOLINFO_WIDTH_NUM; i++)
		{
			int slotNo = i + 1;
			// With an odd soldier count, the last row has one entry, so layer 1 (the right slot)
			// is hidden.
			if (i >= cellData.info_list.Count)
			{
				_item.SetShowLayer(i, false);
			}
			else
			{
				_item.SetShowLayer(i, true);
				NrSoldierInfo nrSoldierInfo = cellData.info_list[i];
				UITextButton fireButton = _item.dataContext.Get<UITextButton>(string.Format("BT_Sol_Fire{0}", slotNo));
				// The button carries the NrSoldierInfo itself, which OnClickFireSol reads back.
				fireButton.data = nrSoldierInfo;
				fireButton.Click = new Action<UITextButton>(this.OnClickFireSol);
				string solNameText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNameText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("209"),
					"solname",
					Base_Soldier_Manager.Get_Instance().Get_SolName(nrSoldierInfo.SOLKind)
				});
				_item.dataContext.Get<UILabel>(string.Format("La_SolName{0}", slotNo)).text = solNameText;
				_item.dataContext.Get<UILabel>(string.Format("La_Tier{0}", slotNo)).text = Base_Soldier_Manager.Get_Instance().Get_Tier(nrSoldierInfo.SOLKind).ToString();
				string solNumText = string.Empty;
				short sol_Weapon_type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(nrSoldierInfo.SOLKind);
				// Weapon types 4 and 5 format the count with text 699 and the COUNT parameter. All
				// other types use text 210 and solnum.
				if (sol_Weapon_type == 4 || sol_Weapon_type == 5)
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNumText, new object[]
					{
						NrTSingleton<TableText>.Instance.GetTextByInterface("699"),
						"COUNT",
						Plugin_Common.Number_Format((long)nrSoldierInfo.Sol_Cnt)
					});
				}
				else
				{
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNumText, new object[]
					{
						NrTSingleton<TableText>.Instance.GetTextByInterface("210"),
						"solnum",
						Plugin_Common.Number_Format((long)nrSoldierInfo.Sol_Cnt)
					});
				}
				_item.dataContext.Get<UILabel>(string.Format("La_SolNum{0}", slotNo)).text = solNumText;
				_item.dataContext.Get<UITexture>(string.Format("DT_SolIMG{0}", slotNo)).mainTexture = this.SolList_128BundleDownload(nrSoldierInfo.SOLKind);
				// The upgrade controls are set only when a building exists at
				// ASSEMBLY_PLACE_CELLPOS. The next kind comes from the upgrade table for this
				// soldier kind and the player's country.
				Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(ASSEMBLY_PLACE_CELLPOS);
				if (building != null)
				{
					Protocol.Plugin.Define.eCOUNTRY country = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY;
					int nextSolKind = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetNextSolKind(nrSoldierInfo.SOLKind, (int)country);
					UILabel explainLabel = _item.dataContext.Get<UILabel>(string.Format("La_Explain{0}", slotNo));
					UITextButton upgradeButton = _item.dataContext.Get<UITextButton>(string.Format("BT_Upgrade{0}", slotNo));
					// A next kind of 0 means there is no upgrade, so the explanation and the
					// button are both hidden.
					if (nextSolKind == 0)
					{
						explainLabel.gameObject.SetActive(false);
						upgradeButton.gameObject.SetActive(false);
					}
					else
					{
						int buildingLevel = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetBuildingLevel(nextSolKind);
						string explainText = string.Empty;
						// If the building is below the level the next kind needs, the explanation
						// shows that level through the buildingLV parameter and the button is
						// hidden.
						if (building.Level >= buildingLevel)
						{
							int nextSolCountry = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Country(nextSolKind);
							// A next kind tied to a country (non-zero) other than the player's
							// hides the upgrade controls. A country of 0 is open to everyone.
							if (nextSolCountry != 0 && (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY != nextSolCountry)
							{
								explainLabel.gameObject.SetActive(false);
								upgradeButton.gameObject.SetActive(false);
							}
							else
							{
								explainLabel.gameObject.SetActive(true);
								upgradeButton.gameObject.SetActive(true);
								NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explainText, new object[]
								{
									NrTSingleton<TableText>.Instance.GetTextByInterface("3065"),
									"nextsolname",
									Base_Soldier_Manager.Get_Instance().Get_SolName(nextSolKind)
								});
								string tStr = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1603"), NrTSingleton<TableText>.Instance.GetTextByInterface("320"));
								explainLabel.text = explainText;
								upgradeButton.Init_Label(tStr, 0);
								upgradeButton.Init_BgSprite("Win_B_common06");
								// The button's data is the boxed SOLKind int. OnClickSolUpgrade
								// casts it back to int to look up the soldier.
								upgradeButton.data = nrSoldierInfo.SOLKind;
								upgradeButton.Click = new Action<UITextButton>(this.OnClickSolUpgrade);
							}
						}
						else
						{
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explainText, new object[]
							{
								NrTSingleton<TableText>.Instance.GetTextByInterface("3066"),
								"buildingLV",
								buildingLevel
							});
							explainLabel.text = explainText;
							upgradeButton.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	private void SetNlb_SolInfo_Visible(ref UnityForms.NewListItem _Item, int index, bool value)
	{
		_Item.SetListItemData(0 + index, value);
		_Item.SetListItemData(1 + index, value);
		_Item.SetListItemData(2 + index, value);
		_Item.SetListItemData(3 + index, value);
		_Item.SetListItemData(4 + index, value);
		_Item.SetListItemData(5 + index, value);
		_Item.SetListItemData(6 + index, value);
		_Item.SetListItemData(7 + index, value);
		_Item.SetListItemData(8 + index, value);
		if (index == 0)
		{
			_Item.SetListItemData(18, value);
		}
		else
		{
			_Item.SetListItemData(19, value);
		}
	}

	/// <summary>
	/// Reloads the war list from WarManager and adds one row per war. m_WarDrawIndex is reallocated
	/// to the new length so it matches m_WarList index for index.
	/// </summary>
	private void SetBattleSoliderList()
	{
		this.m_WarList = NrTSingleton<WarManager>.Instance.GetWarListArray();
		if (this.m_WarDrawIndex == null)
		{
			this.m_WarDrawIndex = new int[this.m_WarList.Length];
		}
		else
		{
			this.m_WarDrawIndex = null;
			this.m_WarDrawIndex = new int[this.m_WarList.Length];
		}
		// Clears the list before adding items, so calling this again, as Update does, replaces the
		// rows instead of adding to them.
		this.m_NLB_MilitaryInfo.Clear();
		for (int i = 0; i < this.m_WarList.Length; i++)
		{
			this.m_NLB_MilitaryInfo.AddItem(this.m_WarList[i]);
		}
		this.m_NLB_MilitaryInfo.Repostiion();
		this.m_La_Empty.gameObject.SetActive(this.m_WarList.Length <= 0);
	}

	/// <summary>
	/// Fills one war row: the label line, the total soldier count, the remaining time and up to
	/// NLB_MILITARY_WIDTH_NUM soldier slots.
	/// </summary>
	private void Set_NLB_MilitaryInfo_Item(LoopBaseItem _item, object _data)
	{
		MyWarInfoClient myWarInfoClient = (MyWarInfoClient)_data;
		UILabel generalLabel = _item.dataContext.Get<UILabel>("La_General");
		// The label text depends on war_type: 7, an enthrone war, 4, and 5 each have their own
		// template with the general's name. Type 5 uses its template only when
		// AllybattleTargetType is 1 and state is 0. Every other case falls back to GetBattleText
		// on the state and gid.
		if (myWarInfoClient.battle_info.war_type == 7)
		{
			string generalText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("2050"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(myWarInfoClient.battle_info.general_kind)
			});
			generalLabel.text = generalText;
		}
		else if (Plugin_Common.IsEnthroneWar(myWarInfoClient.battle_info.war_type))
		{
			string generalText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("3068"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(myWarInfoClient.battle_info.general_kind)
			});
			generalLabel.text = generalText;
		}
		else if (myWarInfoClient.battle_info.war_type == 4)
		{
			string generalText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("2674"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(myWarInfoClient.battle_info.general_kind)
			});
			generalLabel.text = generalText;
		}
		else if (myWarInfoClient.battle_info.war_type == 5)
		{
			if (myWarInfoClient.battle_info.AllybattleTargetType == 1)
			{
				if (myWarInfoClient.battle_info.state == 0)
				{
					string generalText = string.Empty;
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, new object[]
					{
						NrTSingleton<TableText>.Instance.GetTextByInterface("3070"),
						"GName",
						NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(myWarInfoClient.battle_info.general_kind)
					});
					generalLabel.text = generalText;
				}
				else
				{
					generalLabel.text = this.GetBattleText((Protocol.Plugin.Define.WAR_STATE)myWarInfoClient.battle_info.state, myWarInfoClient.battle_info.gid);
				}
			}
			else
			{
				generalLabel.text = this.GetBattleText((Protocol.Plugin.Define.WAR_STATE)myWarInfoClient.battle_info.state, myWarInfoClient.battle_info.gid);
			}
		}
		else
		{
			generalLabel.text = this.GetBattleText((Protocol.Plugin.Define.WAR_STATE)myWarInfoClient.battle_info.state, myWarInfoClient.battle_info.gid);
		}
		// Zero-count soldiers are dropped, and the rest are sorted by solnum, largest first.
		// GetBattleSol returns a new array, so battle_info.soldiers keeps its own order.
		Protocol.Plugin.Define.BATTLE_SOL_INFO[] battleSol = this.GetBattleSol(myWarInfoClient.battle_info.soldiers);
		Array.Sort<Protocol.Plugin.Define.BATTLE_SOL_INFO>(battleSol, delegate(Protocol.Plugin.Define.BATTLE_SOL_INFO solList_1, Protocol.Plugin.Define.BATTLE_SOL_INFO solList_2)
		{
			return solList_2.solnum.CompareTo(solList_1.solnum);
		});
		// The total adds up every non-empty soldier, including those beyond the visible slots. For
		// example, ten entries of 100 show 1000, even though only eight slots are drawn.
		int totalSolNum = 0;
		for (int i = 0; i < battleSol.Length; i++)
		{
			totalSolNum += battleSol[i].solnum;
		}
		_item.dataContext.Get<UILabel>("La_TotalSolNum").text = Plugin_Common.Number_Format((long)totalSolNum);
		long remaintime = myWarInfoClient.get_remain_sec();
		_item.dataContext.Get<UILabel>("Label_Time").text = Plugin_Common.TimeToText_Detail(remaintime);
		// Slot j uses layer j+1 and controls suffixed j+1, so layers 1 to 8 hold the slots. With
		// three soldiers, layers 1 to 3 are shown and layers 4 to 8 are hidden.
		for (int j = 0; j < NLB_MILITARY_WIDTH_NUM; j++)
		{
			int slotNo = j + 1;
			if (j >= battleSol.Length)
			{
				_item.SetShowLayer(slotNo, false);
			}
			else
			{
				_item.SetShowLayer(slotNo, true);
				UnityEngine.Texture texture = this.SolList_128BundleDownload(battleSol[j].solkind);
				_item.dataContext.Get<UITexture>(string.Format("DT_SolIMG{0}", slotNo)).mainTexture = texture;
				string solNameText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNameText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("209"),
					"solname",
					Base_Soldier_Manager.Get_Instance().Get_SolName(battleSol[j].solkind)
				});
				_item.dataContext.Get<UILabel>(string.Format("La_SolName{0}", slotNo)).text = solNameText;
				_item.dataContext.Get<UILabel>(string.Format("La_SolNum{0}", slotNo)).text = Plugin_Common.Number_Format((long)battleSol[j].solnum);
				_item.dataContext.Get<UILabel>(string.Format("La_Tier{0}", slotNo)).text = Base_Soldier_Manager.Get_Instance().Get_Tier(battleSol[j].solkind).ToString();
			}
		}
		// The item index is the war's position in m_WarList, so this resets that war's draw index.
		// The arrow buttons are hidden for every row.
		this.m_WarDrawIndex[_item.index] = 0;
		UITextButton leftArrowButton = _item.dataContext.Get<UITextButton>("BT_ArrowL");
		UITextButton rightArrowButton = _item.dataContext.Get<UITextButton>("BT_ArrowR");
		leftArrowButton.gameObject.SetActive(false);
		rightArrowButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Copies the entries with a non-zero solnum into a new array, in their original order. An
	/// all-zero input gives an empty array.
	/// </summary>
	private Protocol.Plugin.Define.BATTLE_SOL_INFO[] GetBattleSol(Protocol.Plugin.Define.BATTLE_SOL_INFO[] list)
	{
		List<Protocol.Plugin.Define.BATTLE_SOL_INFO> nonEmptyList = new List<Protocol.Plugin.Define.BATTLE_SOL_INFO>();
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].solnum != 0)
			{
				nonEmptyList.Add(list[i]);
			}
		}
		return nonEmptyList.ToArray();
	}

	/// <summary>
	/// Picks a template by war state and fills it with the name of the general's character kind. It
	/// returns an empty string when the general is not found, or when the state is not one of the
	/// three cases.
	/// </summary>
	private string GetBattleText(Protocol.Plugin.Define.WAR_STATE state, long generalID)
	{
		string battleText = string.Empty;
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
		if (general == null)
		{
			return string.Empty;
		}
		switch (state)
		{
		case Protocol.Plugin.Define.WAR_STATE.PVP_PVP:
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref battleText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("3067"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(general.GetCharKind())
			});
			break;
		case Protocol.Plugin.Define.WAR_STATE.PVP_DEFFENCE:
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref battleText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("3069"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(general.GetCharKind())
			});
			break;
		case Protocol.Plugin.Define.WAR_STATE.PVP_ATTACK:
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref battleText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("3068"),
				"GName",
				NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(general.GetCharKind())
			});
			break;
		}
		return battleText;
	}

	/// <summary>
	/// Sets the trap count label from the user's trap count and the building maximum. If the
	/// character is not an NrCharUser, the label is left as it was.
	/// </summary>
	private void SetTrapInfo()
	{
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1L) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		int maxTrapNum = Common_Building_Manager.Get_MaxTrap_Num();
		string trapNumText = string.Empty;
		// A space is added after the current count and before the maximum, so the numbers are
		// padded wherever the template puts them.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref trapNumText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("3072"),
			"NowTrapNum",
			Plugin_Common.Number_Format((long)nrCharUser.GetPersonInfo().m_kSoldierList.GetTrapCount()) + " ",
			"MaxTrapNum",
			" " + Plugin_Common.Number_Format((long)maxTrapNum)
		});
		this.m_La_TrapNum.text = trapNumText;
	}

	/// <summary>
	/// Builds the trap rows the same way as the wait list: sorted, filtered, two per row,
	/// column-major. Set_NLB_TrapInfo_Item fills the items later.
	/// </summary>
	private void SetTrapList()
	{
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1L) as NrCharUser;
		if (nrCharUser == null)
		{
			return;
		}
		NrSoldierInfo[] allTrapList = nrCharUser.GetPersonInfo().m_kSoldierList.GetAllTrapList();
		// Traps are ordered by SOLKind ascending. Zero-count traps are then dropped, and the order
		// is kept.
		Array.Sort<NrSoldierInfo>(allTrapList, (NrSoldierInfo solider_1, NrSoldierInfo solider_2) => solider_1.SOLKind.CompareTo(solider_2.SOLKind));
		NrSoldierInfo[] listedTraps = Array.FindAll<NrSoldierInfo>(allTrapList, (NrSoldierInfo sol) => sol.Sol_Cnt != 0);
		// Four traps give 2 rows, paired as (0,2) and (1,3). One trap gives a single row with only
		// the left slot.
		int rowCount = listedTraps.Length / 2;
		if (listedTraps.Length % 2 == 1)
		{
			rowCount++;
		}
		for (int i = 0; i < rowCount; i++)
		{
			DLG_Soldier_Info_Moblie.NLB_TrapInfo_CellData cellData = new DLG_Soldier_Info_Moblie.NLB_TrapInfo_CellData();
			for (int j = 0; j < 2; j++)
			{
				int itemIdx = i + j * rowCount;
				if (itemIdx < listedTraps.Length)
				{
					NrSoldierInfo trapInfo = listedTraps[itemIdx];
					cellData.info_list.Add(trapInfo);
				}
			}
			this.m_NLB_TrapInfo.AddItem(cellData);
		}
		this.m_NLB_TrapInfo.Repostiion();
		// The empty label is driven by allTrapList, the array before the count filter.
		this.m_La_Empty.gameObject.SetActive(allTrapList.Length <= 0);
	}

	/// <summary>
	/// Fills one trap item. Slot i uses layer i and controls suffixed i+1 for name, count, image,
	/// tier and the delete button. Slots beyond the row's entries are hidden.
	/// </summary>
	private void Set_NLB_TrapInfo_Item(LoopBaseItem _item, object _data)
	{
		DLG_Soldier_Info_Moblie.NLB_TrapInfo_CellData cellData = (DLG_Soldier_Info_Moblie.NLB_TrapInfo_CellData)_data;
		for (int i = 0; i < 2; i++)
		{
			if (i >= cellData.info_list.Count)
			{
				_item.SetShowLayer(i, false);
			}
			else
			{
				_item.SetShowLayer(i, true);
				NrSoldierInfo nrSoldierInfo = cellData.info_list[i];
				int slotNo = i + 1;
				string solNameText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNameText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("209"),
					"solname",
					Base_Soldier_Manager.Get_Instance().Get_SolName(nrSoldierInfo.SOLKind)
				});
				_item.dataContext.Get<UILabel>(string.Format("La_SolName{0}", slotNo)).text = solNameText;
				_item.dataContext.Get<UILabel>(string.Format("La_SolNum{0}", slotNo)).text = Plugin_Common.Number_Format((long)nrSoldierInfo.Sol_Cnt);
				_item.dataContext.Get<UITexture>(string.Format("DT_SolIMG{0}", slotNo)).mainTexture = this.SolList_128BundleDownload(nrSoldierInfo.SOLKind);
				string deleteLabel = NrTSingleton<TableText>.Instance.GetTextByInterface("3060");
				UITextButton deleteButton = _item.dataContext.Get<UITextButton>(string.Format("BT_Delete{0}", slotNo));
				deleteButton.Init_Label(deleteLabel, 0);
				// The delete button carries the NrSoldierInfo, which OnClickTrapDestroy reads
				// back.
				deleteButton.data = nrSoldierInfo;
				deleteButton.Click = new Action<UITextButton>(this.OnClickTrapDestroy);
				_item.dataContext.Get<UILabel>(string.Format("La_Tier{0}", slotNo)).text = Base_Soldier_Manager.Get_Instance().Get_Tier(nrSoldierInfo.SOLKind).ToString();
			}
		}
	}

	/// <summary>
	/// A click on the tab that is already selected does nothing. That is why OnEnter resets
	/// m_SelecetedTap before clicking tab 0.
	/// </summary>
	private void OnClickToolbar(uint _tabIdx)
	{
		if (_tabIdx == (uint)this.m_SelecetedTap)
		{
			return;
		}
		this.m_SelecetedTap = (DLG_Soldier_Info_Moblie.TB_INDEX)_tabIdx;
		this.SetSolList();
	}

	/// <summary>
	/// Clears all three lists whatever the tab, so only the active tab's list holds items. It then
	/// hides layers 1 to 5 and rebuilds for m_SelecetedTap.
	/// </summary>
	public void SetSolList()
	{
		this.m_NLB_Solinfo.Clear();
		this.m_NLB_MilitaryInfo.Clear();
		this.m_NLB_TrapInfo.Clear();
		this.HideScrollViewLayer();
		// Layer pairs per tab: Wait shows 1 and 5, Battle shows 2 and 5, and trap shows 3 and 4.
		// With MAX selected, nothing is shown or filled.
		switch (this.m_SelecetedTap)
		{
		case DLG_Soldier_Info_Moblie.TB_INDEX.Wait:
			base.SetShowLayer(1, true);
			base.SetShowLayer(5, true);
			this.SetSoliderInfo();
			this.SetWaitSoliderLsit();
			break;
		case DLG_Soldier_Info_Moblie.TB_INDEX.Battle:
			base.SetShowLayer(2, true);
			base.SetShowLayer(5, true);
			this.SetSoliderInfo();
			this.SetBattleSoliderList();
			break;
		case DLG_Soldier_Info_Moblie.TB_INDEX.trap:
			base.SetShowLayer(3, true);
			base.SetShowLayer(4, true);
			this.SetTrapInfo();
			this.SetTrapList();
			break;
		}
	}

	/// <summary>
	/// Opens the fire dialog for the clicked soldier. It passes the kind, 0, the full count and the
	/// position type taken from the NrSoldierInfo on the button.
	/// </summary>
	private void OnClickFireSol(UITextButton obj)
	{
		NrSoldierInfo nrSoldierInfo = obj.data as NrSoldierInfo;
		DLG_MsgBox_SolFire fireDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_SolFire>(G_ID.DLG_SOLFIRE, string.Empty);
		if (fireDlg != null)
		{
			fireDlg.SetData(nrSoldierInfo.SOLKind, 0, nrSoldierInfo.Sol_Cnt, nrSoldierInfo.PosType);
			fireDlg.Show();
		}
	}

	/// <summary>
	/// Opens the upgrade dialog for the clicked soldier kind when the building at
	/// ASSEMBLY_PLACE_CELLPOS is idle. Otherwise it opens a notification. If that building is
	/// missing, nothing happens.
	/// </summary>
	private void OnClickSolUpgrade(UITextButton obj)
	{
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(ASSEMBLY_PLACE_CELLPOS);
		if (building == null)
		{
			return;
		}
		// Both the collect time and the building time must have ended. If either is still running,
		// one of the branches below picks the message.
		if (Plugin_Common.Is_End_Time(building.LastCollectTime) && Plugin_Common.Is_End_Time(building.BuildingTime))
		{
			NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1L) as NrCharUser;
			if (nrCharUser == null)
			{
				return;
			}
			// obj.data is the boxed SOLKind set in Set_NLB_Solinfo_Item.
			NrSoldierInfo soldierInfo = nrCharUser.GetPersonInfo().m_kSoldierList.GetSoldierInfo((int)obj.data);
			// A missing soldier, or fewer than 10 of that kind, opens the notify dialog. Its text
			// and sound are set only while the confirm window is not visible.
			if (soldierInfo == null || soldierInfo.Sol_Cnt < 10)
			{
				DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
				if (notifyDlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.MINIMUM_SOLDER_RESEARCH_CONFIRM_WINDOW))
				{
					string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1458");
					notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
					NrSound.ImmedatePlay("UI_SFX", "DOMESTIC", "MISSION_COMPLETE");
				}
			}
			else
			{
				Protocol.Plugin.Define.eCOUNTRY country = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY;
				int nextSolKind = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetNextSolKind(soldierInfo.SOLKind, (int)country);
				int nextSolCountry = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Country(nextSolKind);
				// Same country rule as the item filler: the upgrade dialog opens only for a next
				// kind with no country, or with the player's country.
				if (nextSolCountry == 0 || (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY == nextSolCountry)
				{
					DLG_Sol_Upgrade upgradeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Sol_Upgrade>(G_ID.SOL_UPGRADE_DLG, string.Empty);
					if (upgradeDlg != null)
					{
						upgradeDlg.InitData((int)obj.data, ASSEMBLY_PLACE_CELLPOS);
					}
				}
			}
		}
		else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
		{
			DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			if (notifyDlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.MINIMUM_SOLDER_RESEARCH_CONFIRM_WINDOW))
			{
				string message = NrTSingleton<TableText>.Instance.GetTextByNotify("858");
				notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
			}
		}
		else if (!Plugin_Common.Is_End_Time(building.LastCollectTime))
		{
			DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			if (notifyDlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.MINIMUM_SOLDER_RESEARCH_CONFIRM_WINDOW))
			{
				string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1610");
				notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
			}
		}
	}

	/// <summary>
	/// Logs the trap kind and opens the trap dialog. It passes the trap's count twice, along with
	/// its kind and position type.
	/// </summary>
	private void OnClickTrapDestroy(UITextButton obj)
	{
		NrSoldierInfo nrSoldierInfo = obj.data as NrSoldierInfo;
		TsLog.Log("OnClickTrapDestroy " + nrSoldierInfo.SOLKind, new object[0]);
		DLG_MsgBox_TrapFire trapFireDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_TrapFire>(G_ID.DLG_TRAPFIRE, string.Empty);
		if (trapFireDlg != null)
		{
			trapFireDlg.SetData(nrSoldierInfo.SOLKind, nrSoldierInfo.Sol_Cnt, nrSoldierInfo.Sol_Cnt, nrSoldierInfo.PosType);
		}
	}

	private void OnClickBattleInfo(UITextButton obj)
	{
		int step = int.Parse(obj.data.ToString());
		int warIdx = 0;
		if (this.m_NLB_MilitaryInfo.selectIdxs.Count > 0)
		{
			warIdx = this.m_NLB_MilitaryInfo.selectIdxs[0];
		}
		Protocol.Plugin.Define.BATTLE_SOL_INFO[] battleSol = this.GetBattleSol(this.m_WarList[warIdx].battle_info.soldiers);
		Array.Sort<Protocol.Plugin.Define.BATTLE_SOL_INFO>(battleSol, delegate(Protocol.Plugin.Define.BATTLE_SOL_INFO solList_1, Protocol.Plugin.Define.BATTLE_SOL_INFO solList_2)
		{
			return solList_2.solnum.CompareTo(solList_1.solnum);
		});
		if (step > 0)
		{
			int nextDrawIndex = this.m_WarDrawIndex[warIdx] + 1;
			this.BattleInfoUpdate(battleSol, warIdx, nextDrawIndex);
			this.m_WarDrawIndex[warIdx] = nextDrawIndex;
		}
		else
		{
			int prevDrawIndex = this.m_WarDrawIndex[warIdx] - 1;
			this.BattleInfoUpdate(battleSol, warIdx, prevDrawIndex);
			this.m_WarDrawIndex[warIdx] = prevDrawIndex;
		}
	}

	private void BattleInfoUpdate(Protocol.Plugin.Define.BATTLE_SOL_INFO[] solList, int index, int drawIndex)
	{
	}

	/// <summary>
	/// Stores amounts for ShowAcquireResourceNotification. They stay until that method shows at
	/// least one positive amount.
	/// </summary>
	public void SetAcquireResource(int nRice, int nWood, int nCooper, int nIron)
	{
		this._nAcquireRice = nRice;
		this._nAcquireWood = nWood;
		this._nAcquireCooper = nCooper;
		this._nAcquireIron = nIron;
	}

	/// <summary>
	/// Builds one text line per positive resource amount and opens a single notification for all of
	/// them. It then clears the stored amounts.
	/// </summary>
	public void ShowAcquireResourceNotification()
	{
		// Item ids in the same order as amounts: rice, wood, copper, iron.
		int[] itemIds = new int[]
		{
			600001,
			600011,
			600021,
			600031
		};
		int[] amounts = new int[]
		{
			this._nAcquireRice,
			this._nAcquireWood,
			this._nAcquireCooper,
			this._nAcquireIron
		};
		string[] lines = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};
		int resourceCount = 0;
		int lastIdx = 0;
		for (int i = 0; i < itemIds.Length; i++)
		{
			// Only positive amounts get a line. Zero or negative amounts leave an empty line, and
			// their id is set to 0 so the four arrays stay aligned by position.
			if (amounts[i] > 0)
			{
				resourceCount++;
				lastIdx = i;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref lines[i], new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("268"),
					"rewardnum",
					amounts[i],
					"itemname",
					Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)itemIds[i])
				});
			}
			else
			{
				// For example, with only 50 wood, itemIds becomes {0, 600011, 0, 0}, resourceCount
				// is 1 and lastIdx is 1.
				itemIds[i] = 0;
			}
		}
		// If no amount is positive, no dialog opens and the stored values are kept.
		if (resourceCount > 0)
		{
			DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			if (notifyDlg != null)
			{
				// With two or more resources, all four arrays are passed for the list form. With
				// one resource, only its own line, id and index lastIdx are passed.
				if (resourceCount > 1)
				{
					notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCHALLENGE_REWARD_DOUBLE, lines, itemIds, amounts, false, string.Empty, string.Empty, string.Empty);
				}
				else
				{
					notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCHALLENGE_REWARD, lines[lastIdx], itemIds[lastIdx], 0, 0L, false, string.Empty, string.Empty, string.Empty, true, false);
				}
			}
			// Cleared after showing, even if the notify dialog failed to open, so the same amounts
			// are not shown twice.
			this._nAcquireRice = 0;
			this._nAcquireWood = 0;
			this._nAcquireCooper = 0;
			this._nAcquireIron = 0;
		}
	}
}
