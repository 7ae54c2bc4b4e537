/*
 * Drives a modal dialog where the player chooses amounts of four resources to put into a guild
 * building warehouse or take out of it, then sends the choice to the server. The caller sets the
 * mode with SetState and then passes unit, battle and warehouse data through SetData. SetData
 * fills two parallel row arrays: the adjustable rows hold the chosen amounts and their limits, and
 * the stored rows hold what the warehouse already keeps against its protect limit. Slider and
 * plus/minus handlers change one adjustable row, clamp it to the free carry weight and refresh
 * every label through Update_UI. While the warehouse is time-locked, a once-per-tick timer shows
 * the remaining lock time, and the action button offers a reset that costs gold instead of a save.
 */
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System;
using TsLibs;
using UnityEngine;
using UnityForms;

public class Dlg_GuildBuilding_Warehouse_Save : EzForm
{
	public enum E_WH_RESOURCETYPE : int
	{
		E_WH_RICE,
		E_WH_WOOD,
		E_WH_COPPER,
		E_WH_IRON
	}

	public enum E_WAREHOUSE_MODE : int
	{
		E_WAREHOUSE_SAVE,
		E_WAREHOUSE_WITHDRAW
	}

	/// <summary>
	/// One adjustable row: the icon, the "current/max" label, the slider and the two step buttons
	/// for a resource, with the chosen amount (i32ItemNum_Cur) and its upper bound
	/// (i32ItemNum_Max).
	/// </summary>
	private class CWarehouse_Resource_UI
	{
		public DrawTexture DT_ResIcn;

		public Label La_ResNum;

		public Button BT_HSPlus;

		public Button BT_HSMinus;

		public HorizontalSlider HS_Slide;

		public long i64ItemUnique = 0L;

		public int i32ItemNum_Cur = 0;

		public int i32ItemNum_Max = 0;

		/// <summary>
		/// Controls are looked up by name with the row index as suffix, so index must match the
		/// suffix used in the dialog layout. The index is stored in each control's data so the
		/// shared handlers can tell which row fired.
		/// </summary>
		public CWarehouse_Resource_UI(Dlg_GuildBuilding_Warehouse_Save a_dlg, int index, long a_nItemUnique)
		{
			string controlName = string.Empty;
			controlName = string.Format("DT_ResIcn_{0}", index);
			this.DT_ResIcn = (a_dlg.GetControl(controlName) as DrawTexture);
			controlName = string.Format("La_ResNum_{0}", index);
			this.La_ResNum = (a_dlg.GetControl(controlName) as Label);
			controlName = string.Format("BT_HSPlus_{0}", index);
			this.BT_HSPlus = (a_dlg.GetControl(controlName) as Button);
			controlName = string.Format("BT_HSMinus_{0}", index);
			this.BT_HSMinus = (a_dlg.GetControl(controlName) as Button);
			controlName = string.Format("HS_Slide_{0}", index);
			this.HS_Slide = (a_dlg.GetControl(controlName) as HorizontalSlider);
			this.i64ItemUnique = a_nItemUnique;
			this.HS_Slide.data = (index as object);
			this.BT_HSPlus.data = (index as object);
			this.BT_HSMinus.data = (index as object);
			string resourceIcon = Item_Total_Manager.Get_Instance().GetResourceIcon(a_nItemUnique);
			this.DT_ResIcn.SetTexture(resourceIcon);
		}

		/// <summary>
		/// Changes only the chosen amount; used by the handlers once the maximum is already set.
		/// </summary>
		public void SetData(int a_nItemNum_Cur)
		{
			this.i32ItemNum_Cur = a_nItemNum_Cur;
		}

		public void SetData(int a_nItemNum_Cur, int a_nItemNum_Max)
		{
			this.i32ItemNum_Cur = a_nItemNum_Cur;
			this.i32ItemNum_Max = a_nItemNum_Max;
		}

		/// <summary>
		/// IsOver prefixes the text with the colour keyed "1112", which Update_UI in the dialog
		/// requests when this row breaks a carry or capacity limit.
		/// </summary>
		public void Update_UI(bool IsOver = false)
		{
			if (IsOver)
			{
				string resNumText = string.Format("{0}{1:N0}/{2:N0}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), this.i32ItemNum_Cur, this.i32ItemNum_Max);
				this.La_ResNum.SetText(resNumText);
			}
			else
			{
				string resNumText = string.Format("{0:N0}/{1:N0}", this.i32ItemNum_Cur, this.i32ItemNum_Max);
				this.La_ResNum.SetText(resNumText);
			}
		}
	}

	/// <summary>
	/// One read-only row showing how much of a resource the warehouse holds (i32ItemNum_Cur)
	/// against the building's protect limit (i32ItemNum_Max), and the total that would result from
	/// the pending amount.
	/// </summary>
	private class CWarehouse_SaveResource_UI
	{
		public DrawTexture DT_ResIcnS;

		public Label La_SaveResNum;

		public long i64ItemUnique = 0L;

		public int i32ItemNum_Cur = 0;

		public int i32ItemNum_Max = 0;

		public CWarehouse_SaveResource_UI(Dlg_GuildBuilding_Warehouse_Save a_dlg, int index, long a_nItemUnique)
		{
			string controlName = string.Empty;
			controlName = string.Format("DT_ResIcnS_{0}", index);
			this.DT_ResIcnS = (a_dlg.GetControl(controlName) as DrawTexture);
			controlName = string.Format("La_SaveResNum_{0}", index);
			this.La_SaveResNum = (a_dlg.GetControl(controlName) as Label);
			this.i64ItemUnique = a_nItemUnique;
			string resourceIcon = Item_Total_Manager.Get_Instance().GetResourceIcon(a_nItemUnique);
			this.DT_ResIcnS.SetTexture(resourceIcon);
		}

		public void SetData(int a_nItemNum_Cur)
		{
			this.i32ItemNum_Cur = a_nItemNum_Cur;
		}

		public void SetData(int a_nItemNum_Cur, int a_nItemNum_Max)
		{
			this.i32ItemNum_Cur = a_nItemNum_Cur;
			this.i32ItemNum_Max = a_nItemNum_Max;
		}

		/// <summary>
		/// Previews the stored amount after the action: save adds the pending amount and withdraw
		/// subtracts it, floored at 0. For example, stored 3000 with max 5000 and 4000 pending
		/// gives 7000/5000 in save mode, which is over max and uses colour "1112". Withdrawing the
		/// same 4000 gives 0/5000 in colour "1106". With no pending amount the plain stored/max
		/// text is shown without colour.
		/// </summary>
		public void Update_UI(Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE a_eState, int a_nResourceNum_Cur = 0)
		{
			if (a_nResourceNum_Cur > 0)
			{
				string colorText = string.Empty;
				int resultNum = 0;
				if (a_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
				{
					resultNum = this.i32ItemNum_Cur + a_nResourceNum_Cur;
				}
				else if (a_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_WITHDRAW)
				{
					resultNum = this.i32ItemNum_Cur - a_nResourceNum_Cur;
					if (resultNum < 0)
					{
						resultNum = 0;
					}
				}
				if (resultNum > this.i32ItemNum_Max)
				{
					colorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1112");
				}
				else
				{
					colorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1106");
				}
				string saveResNumText = string.Format("{0}{1:N0}/{2:N0}", colorText, resultNum, this.i32ItemNum_Max);
				this.La_SaveResNum.SetText(saveResNumText);
			}
			else
			{
				string saveResNumText = string.Format("{0:N0}/{1:N0}", this.i32ItemNum_Cur + a_nResourceNum_Cur, this.i32ItemNum_Max);
				this.La_SaveResNum.SetText(saveResNumText);
			}
		}
	}

	/// <summary>
	/// Row count for both arrays; the loops below use the literal 4, so these must stay in step.
	/// </summary>
	private const int RESOURCE_KIND_MAX = 4;

	private Button BT_Close;

	private Button BT_Save;

	private Label La_Info;

	private Label La_GoldCost;

	private Label La_Resloadage;

	private Label La_ResloadageText;

	private Label La_LockTimeTxt;

	private Label La_LockTime;

	private Label La_BtnText;

	/// <summary>
	/// Index 0..3 hold rice, wood, copper and iron, in the order SetComponent, Init_Info_UI and
	/// OnClickSave use.
	/// </summary>
	private Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI[] m_arrResourceUI = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI[4];

	private Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI[] m_arrResourceSaveUI = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI[4];

	private WORLDMAP_UNIT_INFO m_UnitInfo;

	private BATTLE_INFO m_BattleInfo;

	private GUILDBUILDING_WAREHOUSE_INFO m_WarehouseInfo;

	/// <summary>
	/// Defaults to E_WAREHOUSE_SAVE until SetState is called.
	/// </summary>
	private Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE m_eState;

	/// <summary>
	/// Total carry weight available, given by the caller in SetData; the weighted sum of all chosen
	/// amounts is clamped against it.
	/// </summary>
	private int m_nTotal_Loadage;

	/// <summary>
	/// Next value of Plugin_Common.GetCurTime at which Update refreshes the lock timer.
	/// </summary>
	private long m_next_update_time;

	/// <summary>
	/// Empty info objects let Update run before SetData: i64SaveTime is then 0, so UpdateRemainTime
	/// returns at once.
	/// </summary>
	public Dlg_GuildBuilding_Warehouse_Save()
	{
		this.m_UnitInfo = new WORLDMAP_UNIT_INFO();
		this.m_BattleInfo = new BATTLE_INFO();
		this.m_WarehouseInfo = new GUILDBUILDING_WAREHOUSE_INFO();
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAll(eUIOsType.PORTRAIT, ref form, "GuildBuilding/dlg_GuildBuilding_WareHouse_Save_mobile", G_ID.GUILDBUILDING_WAREHOUSE_SAVE_DLG, false);
		this.SetScreenCenter();
		this.ShowBlackBG();
	}

	/// <summary>
	/// Looks up the fixed controls and builds both row arrays with the same resource ids per index.
	/// Stored and adjustable rows for one resource share an index, and Update_UI depends on that.
	/// </summary>
	public override void SetComponent()
	{
		this.BT_Close = (base.GetControl("BT_Close") as Button);
		this.BT_Save = (base.GetControl("BT_OK") as Button);
		this.La_Info = (base.GetControl("La_Info") as Label);
		this.La_GoldCost = (base.GetControl("La_GoldCost") as Label);
		this.La_Resloadage = (base.GetControl("La_Resloadage") as Label);
		this.La_ResloadageText = (base.GetControl("La_Resloadagetxt") as Label);
		this.La_LockTime = (base.GetControl("La_LockTime") as Label);
		this.La_LockTimeTxt = (base.GetControl("La_LockTimeTxt") as Label);
		this.La_BtnText = (base.GetControl("La_BTTXT") as Label);
		this.m_arrResourceUI[0] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI(this, 0, 600001L);
		this.m_arrResourceUI[1] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI(this, 1, 600011L);
		this.m_arrResourceUI[2] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI(this, 2, 600021L);
		this.m_arrResourceUI[3] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_Resource_UI(this, 3, 600031L);
		this.m_arrResourceSaveUI[0] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI(this, 0, 600001L);
		this.m_arrResourceSaveUI[1] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI(this, 1, 600011L);
		this.m_arrResourceSaveUI[2] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI(this, 2, 600021L);
		this.m_arrResourceSaveUI[3] = new Dlg_GuildBuilding_Warehouse_Save.CWarehouse_SaveResource_UI(this, 3, 600031L);
		this.BindEvent();
	}

	private void BindEvent()
	{
		this.BT_Close.Click = new EZValueChangedDelegate(this.OnClickClose);
		this.BT_Save.Click = new EZValueChangedDelegate(this.OnClickSave);
		this.m_arrResourceUI[0].HS_Slide.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMoveSlider));
		this.m_arrResourceUI[1].HS_Slide.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMoveSlider));
		this.m_arrResourceUI[2].HS_Slide.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMoveSlider));
		this.m_arrResourceUI[3].HS_Slide.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnMoveSlider));
		this.m_arrResourceUI[0].BT_HSMinus.Click = new EZValueChangedDelegate(this.OnClickMinus);
		this.m_arrResourceUI[1].BT_HSMinus.Click = new EZValueChangedDelegate(this.OnClickMinus);
		this.m_arrResourceUI[2].BT_HSMinus.Click = new EZValueChangedDelegate(this.OnClickMinus);
		this.m_arrResourceUI[3].BT_HSMinus.Click = new EZValueChangedDelegate(this.OnClickMinus);
		this.m_arrResourceUI[0].BT_HSPlus.Click = new EZValueChangedDelegate(this.OnClickPlus);
		this.m_arrResourceUI[1].BT_HSPlus.Click = new EZValueChangedDelegate(this.OnClickPlus);
		this.m_arrResourceUI[2].BT_HSPlus.Click = new EZValueChangedDelegate(this.OnClickPlus);
		this.m_arrResourceUI[3].BT_HSPlus.Click = new EZValueChangedDelegate(this.OnClickPlus);
	}

	/// <summary>
	/// Throttles the lock-time refresh so it runs at most once each time GetCurTime advances by one
	/// unit, not on every frame.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (this.m_next_update_time > Plugin_Common.GetCurTime())
		{
			return;
		}
		this.m_next_update_time = Plugin_Common.GetCurTime() + 1L;
		this.UpdateRemainTime();
	}

	/// <summary>
	/// Does nothing when no save time is recorded. Once the remaining time goes below zero it
	/// switches back to layer 2, the unlocked view, and stops updating the label. Otherwise it
	/// shows the countdown and recomputes the gold cost, which depends on the remaining time while
	/// locked.
	/// </summary>
	private void UpdateRemainTime()
	{
		if (this.m_WarehouseInfo.i64SaveTime <= 0L)
		{
			return;
		}
		long warehouseRemainTime = NrTSingleton<GuildBuildingManager>.Instance.GetWarehouseRemainTime(this.m_WarehouseInfo.i64SaveTime);
		if (warehouseRemainTime < 0L)
		{
			warehouseRemainTime = 0L;
			base.SetShowLayer(2, true);
			base.SetShowLayer(3, false);
			return;
		}
		string remainTimeText = Plugin_Common.ConvertTime(warehouseRemainTime);
		this.La_LockTime.SetText(remainTimeText);
		this.Update_GoldCost();
	}

	/// <summary>
	/// Call SetState first, because Init_Info_UI fills the rows by mode. The order matters: the
	/// lock layer and both row sets must be filled before Update_UI reads them to work out the
	/// totals and colours.
	/// </summary>
	public void SetData(WORLDMAP_UNIT_INFO a_UnitInfo, BATTLE_INFO a_BattleInfo, GUILDBUILDING_WAREHOUSE_INFO a_WarehouseInfo, int a_nTotalLoadage)
	{
		this.m_UnitInfo = a_UnitInfo;
		this.m_BattleInfo = a_BattleInfo;
		this.m_WarehouseInfo = a_WarehouseInfo;
		TsLog.LogError("Loadage : {0}", new object[]
		{
			a_nTotalLoadage
		});
		this.m_nTotal_Loadage = a_nTotalLoadage;
		this.InitLayerTimeLock();
		this.Init_Info_UI();
		this.Init_SaveInfo_UI();
		this.Update_UI();
	}

	/// <summary>
	/// Gold needed to clear the lock early: remaining time divided by the
	/// GUILDBUILDING_WAREHOUSE_COST_PER_MINUTE constant, truncated and raised to at least 1. For
	/// example, with remaining 150 and a constant of 60 the cost is 2, and with remaining 30 it is
	/// 1. Negative time costs 0.
	/// </summary>
	private int GetDelayGoldCost(long i64RemainTime)
	{
		if (i64RemainTime < 0L)
		{
			return 0;
		}
		int value = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILDBUILDING_WAREHOUSE_COST_PER_MINUTE);
		int num = (int)(i64RemainTime / (long)value);
		if (num <= 0)
		{
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Clears the save time locally, so the dialog returns to the unlocked layer and normal costs
	/// without reopening.
	/// </summary>
	public void InitTimeWarehouse()
	{
		this.m_WarehouseInfo.i64SaveTime = 0L;
		this.InitLayerTimeLock();
		this.Update_UI();
	}

	/// <summary>
	/// Layer 2 is the unlocked view and layer 3 the lock-timer view. It shows layer 2 by default
	/// and swaps to layer 3 only when the manager reports time still remaining.
	/// </summary>
	private void InitLayerTimeLock()
	{
		base.SetShowLayer(2, true);
		base.SetShowLayer(3, false);
		long warehouseRemainTime = NrTSingleton<GuildBuildingManager>.Instance.GetWarehouseRemainTime(this.m_WarehouseInfo.i64SaveTime);
		if (warehouseRemainTime > 0L)
		{
			base.SetShowLayer(2, false);
			base.SetShowLayer(3, true);
		}
	}

	/// <summary>
	/// Remaining carry weight is the total minus the weighted sum of all rows, and a value of 0 or
	/// less is shown in colour "1112". A row is flagged when the whole load is over, when its
	/// amount exceeds the table's transport maximum, or when its amount plus the stored amount
	/// exceeds the protect limit. Rows without a warehouse table entry are not redrawn.
	/// </summary>
	public void Update_UI()
	{
		int remainLoadage = this.m_nTotal_Loadage - this.CalTotalResourceLoadageNum(-1);
		bool isOverloaded = (remainLoadage <= 0) ? true : false;
		string remainLoadageText = string.Format("{0:N0}", remainLoadage);
		if (isOverloaded)
		{
			remainLoadageText = string.Format("{0}{1:N0}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), remainLoadage);
		}
		this.La_Resloadage.SetText(remainLoadageText);
		for (int i = 0; i < 4; i++)
		{
			NrDataGuildBuildingWareHouse nrDataGuildBuildingWareHouse = NrTSingleton<NrTableGuildBuildingWareHouse>.Instance.Get(this.m_arrResourceUI[i].i64ItemUnique);
			if (nrDataGuildBuildingWareHouse != null)
			{
				bool a_eCheckLoadageState = isOverloaded || this.m_arrResourceUI[i].i32ItemNum_Cur > nrDataGuildBuildingWareHouse.m_nTransportNum_Max || this.m_arrResourceUI[i].i32ItemNum_Cur + this.m_arrResourceSaveUI[i].i32ItemNum_Cur > this.m_arrResourceSaveUI[i].i32ItemNum_Max;
				this.m_arrResourceUI[i].Update_UI(a_eCheckLoadageState);
				this.m_arrResourceSaveUI[i].Update_UI(this.m_eState, this.m_arrResourceUI[i].i32ItemNum_Cur);
			}
		}
		this.Update_GoldCost();
	}

	/// <summary>
	/// While locked, the label shows the early-unlock cost with button text "2697". Otherwise it
	/// shows the resource cost and the mode's button text, so this must run after any change to
	/// lock state or amounts.
	/// </summary>
	private void Update_GoldCost()
	{
		int num = 0;
		long warehouseRemainTime = NrTSingleton<GuildBuildingManager>.Instance.GetWarehouseRemainTime(this.m_WarehouseInfo.i64SaveTime);
		string text = string.Empty;
		if (warehouseRemainTime > 0L)
		{
			num = this.GetDelayGoldCost(warehouseRemainTime);
			text = NrTSingleton<TableText>.Instance.GetTextByInterface("2697");
		}
		else
		{
			num = this.CalTotalResourceGoldCost();
			if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
			{
				text = NrTSingleton<TableText>.Instance.GetTextByInterface("2694");
			}
			else if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_WITHDRAW)
			{
				text = NrTSingleton<TableText>.Instance.GetTextByInterface("2695");
			}
		}
		this.La_GoldCost.SetText(num.ToString());
		this.La_BtnText.SetText(text);
	}

	/// <summary>
	/// Sum of chosen amount times resource weight over all rows, skipping a_nExceptPos unless it is
	/// -1. For example, 1000 items of weight 2 plus 500 of weight 3 gives 3500. The handlers pass
	/// their own row so they can work out the weight left for it.
	/// </summary>
	private int CalTotalResourceLoadageNum(int a_nExceptPos = -1)
	{
		int totalLoadage = 0;
		for (int i = 0; i < 4; i++)
		{
			if (a_nExceptPos == -1 || i != a_nExceptPos)
			{
				int i32ItemNum_Cur = this.m_arrResourceUI[i].i32ItemNum_Cur;
				int resource_type = Plugin_Common.get_resource_type(this.m_arrResourceUI[i].i64ItemUnique);
				int resource_weight = Plugin_Common.get_resource_weight(resource_type);
				int loadage = i32ItemNum_Cur * resource_weight;
				totalLoadage += loadage;
			}
		}
		return totalLoadage;
	}

	/// <summary>
	/// Save mode only; withdraw costs 0. It starts from a base of 1 and adds, per row, whole blocks
	/// of m_nResourceNum_Value times m_nGoldCost. For example, 12000 rice with a value of 5000 and
	/// a cost of 2 adds 2*2=4, so the total is 5. Amounts below one block add nothing.
	/// </summary>
	private int CalTotalResourceGoldCost()
	{
		int totalGoldCost = 0;
		if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
		{
			totalGoldCost = 1;
			for (int i = 0; i < 4; i++)
			{
				NrDataGuildBuildingWareHouse nrDataGuildBuildingWareHouse = NrTSingleton<NrTableGuildBuildingWareHouse>.Instance.Get(this.m_arrResourceUI[i].i64ItemUnique);
				if (nrDataGuildBuildingWareHouse != null)
				{
					int goldCost = this.m_arrResourceUI[i].i32ItemNum_Cur / nrDataGuildBuildingWareHouse.m_nResourceNum_Value * nrDataGuildBuildingWareHouse.m_nGoldCost;
					totalGoldCost += goldCost;
				}
			}
		}
		return totalGoldCost;
	}

	/// <summary>
	/// In save mode each row's maximum is the player's held count of that resource. In withdraw
	/// mode it is the amount stored in the warehouse. Either way the chosen amounts restart at 0.
	/// </summary>
	private void Init_Info_UI()
	{
		string infoText = string.Empty;
		string lockTimeText = NrTSingleton<TableText>.Instance.GetTextByInterface("2909");
		string loadageText = NrTSingleton<TableText>.Instance.GetTextByInterface("2696");
		if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
		{
			int riceNum = Common_Item.GetItemNum(600001L);
			int woodNum = Common_Item.GetItemNum(600011L);
			int copperNum = Common_Item.GetItemNum(600021L);
			int ironNum = Common_Item.GetItemNum(600031L);
			this.m_arrResourceUI[0].SetData(0, riceNum);
			this.m_arrResourceUI[1].SetData(0, woodNum);
			this.m_arrResourceUI[2].SetData(0, copperNum);
			this.m_arrResourceUI[3].SetData(0, ironNum);
			infoText = NrTSingleton<TableText>.Instance.GetTextByInterface("2692");
		}
		else if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_WITHDRAW)
		{
			this.m_arrResourceUI[0].SetData(0, this.m_WarehouseInfo.i32SaveRiceNum);
			this.m_arrResourceUI[1].SetData(0, this.m_WarehouseInfo.i32SaveWoodNum);
			this.m_arrResourceUI[2].SetData(0, this.m_WarehouseInfo.i32SaveCopperNum);
			this.m_arrResourceUI[3].SetData(0, this.m_WarehouseInfo.i32SaveIronNum);
			infoText = NrTSingleton<TableText>.Instance.GetTextByInterface("2865");
		}
		this.La_Info.SetText(infoText);
		this.La_LockTimeTxt.SetText(lockTimeText);
		this.La_ResloadageText.SetText(loadageText);
	}

	/// <summary>
	/// Protect limits come from the building detail table for this unit and level. If no entry
	/// exists the stored rows keep their previous values.
	/// </summary>
	private void Init_SaveInfo_UI()
	{
		int unique = (int)this.m_UnitInfo.unique;
		int i32Level = this.m_UnitInfo.gb_info.i32Level;
		NrDataGuildBuildingDetail nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(unique, i32Level);
		if (nrDataGuildBuildingDetail == null)
		{
			return;
		}
		this.m_arrResourceSaveUI[0].SetData(this.m_WarehouseInfo.i32SaveRiceNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Rice);
		this.m_arrResourceSaveUI[1].SetData(this.m_WarehouseInfo.i32SaveWoodNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Wood);
		this.m_arrResourceSaveUI[2].SetData(this.m_WarehouseInfo.i32SaveCopperNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Copper);
		this.m_arrResourceSaveUI[3].SetData(this.m_WarehouseInfo.i32SaveIronNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Iron);
	}

	private void OnClickClose(IUIObject obj)
	{
		this.Close();
	}

	public void SetState(Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE a_eState)
	{
		this.m_eState = a_eState;
	}

	/// <summary>
	/// Maps the slider fraction to an amount, rounded, then caps it so the row's weight fits what
	/// the other rows leave free, and moves the slider to the capped position. For example, max
	/// 10000 at 0.5 gives 5000. At weight 2 that is 10000 weight, and with 8000 free it is cut to
	/// 4000 with the slider set to 0.4.
	/// </summary>
	private void OnMoveSlider(IUIObject obj)
	{
		int rowIndex = (int)((IEZDragDrop)obj).Data;
		int itemNum = (int)Mathf.Round((float)this.m_arrResourceUI[rowIndex].i32ItemNum_Max * this.m_arrResourceUI[rowIndex].HS_Slide.Value);
		int resource_type = Plugin_Common.get_resource_type(this.m_arrResourceUI[rowIndex].i64ItemUnique);
		int resource_weight = Plugin_Common.get_resource_weight(resource_type);
		int loadage = itemNum * resource_weight;
		int freeLoadage = this.m_nTotal_Loadage - this.CalTotalResourceLoadageNum(rowIndex);
		if (loadage >= freeLoadage)
		{
			itemNum = (int)Mathf.Floor((float)(freeLoadage / resource_weight));
			this.m_arrResourceUI[rowIndex].HS_Slide.Value = (float)itemNum / (float)this.m_arrResourceUI[rowIndex].i32ItemNum_Max;
		}
		this.m_arrResourceUI[rowIndex].SetData(itemNum);
		this.Update_UI();
	}

	/// <summary>
	/// Steps up by 5000, bounded by the row maximum and then by the free carry weight, and then
	/// syncs the slider to the new amount.
	/// </summary>
	private void OnClickPlus(IUIObject obj)
	{
		int rowIndex = (int)((IEZDragDrop)obj).Data;
		int itemNum = Mathf.Min(this.m_arrResourceUI[rowIndex].i32ItemNum_Cur + 5000, this.m_arrResourceUI[rowIndex].i32ItemNum_Max);
		int resource_type = Plugin_Common.get_resource_type(this.m_arrResourceUI[rowIndex].i64ItemUnique);
		int resource_weight = Plugin_Common.get_resource_weight(resource_type);
		int loadage = itemNum * resource_weight;
		int freeLoadage = this.m_nTotal_Loadage - this.CalTotalResourceLoadageNum(rowIndex);
		if (loadage >= freeLoadage)
		{
			itemNum = (int)Mathf.Floor((float)(freeLoadage / resource_weight));
		}
		this.m_arrResourceUI[rowIndex].SetData(itemNum);
		this.m_arrResourceUI[rowIndex].HS_Slide.Value = (float)itemNum / (float)this.m_arrResourceUI[rowIndex].i32ItemNum_Max;
		this.Update_UI();
	}

	/// <summary>
	/// Steps down by 5000 to a floor of 0. Lowering an amount only frees carry weight, so no weight
	/// check is done here.
	/// </summary>
	private void OnClickMinus(IUIObject obj)
	{
		int rowIndex = (int)((IEZDragDrop)obj).Data;
		int itemNum = Mathf.Max(this.m_arrResourceUI[rowIndex].i32ItemNum_Cur - 5000, 0);
		this.m_arrResourceUI[rowIndex].SetData(itemNum);
		this.m_arrResourceUI[rowIndex].HS_Slide.Value = (float)itemNum / (float)this.m_arrResourceUI[rowIndex].i32ItemNum_Max;
		this.Update_UI();
	}

	/// <summary>
	/// Chooses the cost the same way Update_GoldCost does. If the lock is still running, the button
	/// asks to reset the warehouse instead of sending resources.
	/// </summary>
	private void OnClickSave(IUIObject obj)
	{
		int goldCost = 0;
		bool isTimeLocked = false;
		if (this.m_WarehouseInfo.i64SaveTime > 0L)
		{
			long warehouseRemainTime = NrTSingleton<GuildBuildingManager>.Instance.GetWarehouseRemainTime(this.m_WarehouseInfo.i64SaveTime);
			if (warehouseRemainTime > 0L)
			{
				isTimeLocked = true;
				goldCost = this.GetDelayGoldCost(warehouseRemainTime);
			}
			else
			{
				goldCost = this.CalTotalResourceGoldCost();
			}
		}
		else
		{
			goldCost = this.CalTotalResourceGoldCost();
		}
		if (isTimeLocked)
		{
			// Confirmation goes through the territory message box, and its callback OnInit sends
			// the reset request.
			Territory_MessageBox_DLG territory_MessageBox_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_BATTLE_READY_DLG, string.Empty);
			if (territory_MessageBox_DLG != null)
			{
				territory_MessageBox_DLG.Data_Init(new Action<Territory_MessageBox_DLG, object>(this.OnInit), this.m_WarehouseInfo.i64SaveTime, null, null, 0, eTerritoryMsgBox_Type.eGUILDBUILDING_WAREHOUSE_INIT);
				territory_MessageBox_DLG.container.Open<Territory_MessageBox_DLG>();
			}
		}
		else
		{
			// Refuses an empty selection or one over the carry total, and logs the reason without
			// telling the player.
			int totalLoadage = this.CalTotalResourceLoadageNum(-1);
			if (totalLoadage <= 0)
			{
				TsLog.LogError("No LoadAge", new object[0]);
			}
			else
			{
				int remainLoadage = this.m_nTotal_Loadage - totalLoadage;
				if (remainLoadage < 0)
				{
					TsLog.LogError("Max LoadAge", new object[0]);
				}
				else
				{
					// Only saving spends gold: it needs a positive cost and enough of item 700001.
					// Otherwise it shows notify text "244" and stops.
					if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
					{
						if (goldCost <= 0)
						{
							TsLog.LogError("NoGoldCost", new object[0]);
							return;
						}
						if (!Common_Item.IsItem(700001L, goldCost))
						{
							string textNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("244");
							DLG_Notify_Message_mobile.SetNotifyMsg(textNotify);
							return;
						}
					}
					// The chosen amounts and the gold item and count go into the battle info
					// passed to OnSave. This object is reused and replaced on each attempt.
					this.m_BattleInfo.save_resource_info = new BATTLE_SAVE_RESOURCE_INFO();
					this.m_BattleInfo.save_resource_info.i32SaveRiceNum = this.m_arrResourceUI[0].i32ItemNum_Cur;
					this.m_BattleInfo.save_resource_info.i32SaveWoodNum = this.m_arrResourceUI[1].i32ItemNum_Cur;
					this.m_BattleInfo.save_resource_info.i32SaveCopperNum = this.m_arrResourceUI[2].i32ItemNum_Cur;
					this.m_BattleInfo.save_resource_info.i32SaveIronNum = this.m_arrResourceUI[3].i32ItemNum_Cur;
					this.m_BattleInfo.save_resource_info.i64UseItemUnique = 700001L;
					this.m_BattleInfo.save_resource_info.i32UseItemNum = goldCost;
					if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE)
					{
						// Saving waits for the buy confirmation dialog, whose OK button calls
						// OnSave with this battle info. Withdrawing sends at once.
						MsgBox_Buy_Dlg msgBox_Buy_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
						if (msgBox_Buy_Dlg != null)
						{
							string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2694");
							string textMessageBoxByKind = NrTSingleton<TableText>.Instance.GetTextByMessageBox("96");
							msgBox_Buy_Dlg.Set_TextMessage(textByInterface, textMessageBoxByKind, goldCost);
							msgBox_Buy_Dlg.Set_BtnOkEvent(new MsgBox_Buy_Dlg.FUNC_ACT(this.OnSave), this.m_BattleInfo);
							msgBox_Buy_Dlg.Show();
						}
					}
					else if (this.m_eState == Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_WITHDRAW)
					{
						this.OnSave(this.m_BattleInfo);
					}
				}
			}
		}
	}

	/// <summary>
	/// Asks the server, message 6519, to reset the lock of this warehouse building. The dialog
	/// stays open, and InitTimeWarehouse is the public hook that clears the local lock.
	/// </summary>
	private void OnInit(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		TsLog.LogError("OnInit", new object[0]);
		GS_GUILDBUILDING_WAREHOUSE_INIT_REQ req = new GS_GUILDBUILDING_WAREHOUSE_INIT_REQ();
		req.i64GBID = this.m_WarehouseInfo.i64GBID;
		SendPacket.GetInstance().SendObject(6519, req);
	}

	/// <summary>
	/// Sends the prepared battle info as a war start request, message 51044, and closes the dialog.
	/// </summary>
	private void OnSave(object data)
	{
		BATTLE_INFO battle_info = (BATTLE_INFO)data;
		GS_WAR_START_REQ req = new GS_WAR_START_REQ();
		req.battle_info = battle_info;
		SendPacket.GetInstance().SendObject(51044, req);
		this.Close();
	}
}
