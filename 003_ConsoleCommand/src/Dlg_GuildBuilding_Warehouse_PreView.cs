/*
 * Shows a guild warehouse preview of four saved resources against their protection limits.
 * SetComponent builds one row helper per resource, each bound to indexed controls and given a
 * fixed item unique for its icon. SetData stores the unit and warehouse info, copies current
 * counts and per-level limits into the rows, then renders every row as "current/max". SetComponent
 * must run before SetData or Update_UI, since the row slots start null.
 */
using Protocol.Plugin.Define;
using UnityForms;

public class Dlg_GuildBuilding_Warehouse_PreView : EzForm
{
	public enum E_WH_RESOURCETYPE
	{
		E_WH_RICE,
		E_WH_WOOD,
		E_WH_COPPER,
		E_WH_IRON
	}

	private class CWarehouse_SaveResource_UI
	{
		public DrawTexture DT_ResIcnS;

		public Label La_SaveResNum;

		public long i64ItemUnique;

		public int i32ItemNum_Cur;

		public int i32ItemNum_Max;

		/// <summary>
		/// Index picks the controls (for example, DT_ResIcnS_2 and La_SaveResNum_2). The item
		/// unique only chooses the icon texture.
		/// </summary>
		public CWarehouse_SaveResource_UI(Dlg_GuildBuilding_Warehouse_PreView a_dlg, int index, long a_nItemUnique)
		{
			string name = string.Empty;
			name = string.Format("DT_ResIcnS_{0}", index);
			this.DT_ResIcnS = (a_dlg.GetControl(name) as DrawTexture);
			name = string.Format("La_SaveResNum_{0}", index);
			this.La_SaveResNum = (a_dlg.GetControl(name) as Label);
			this.i64ItemUnique = a_nItemUnique;
			string resourceIcon = Item_Total_Manager.Get_Instance().GetResourceIcon(a_nItemUnique);
			this.DT_ResIcnS.SetTexture(resourceIcon);
		}

		/// <summary>
		/// This overload changes only the current count and keeps the stored max.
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

		public void Update_UI()
		{
			string colorText = string.Empty;
			// The colour prefix is added only when the current count has reached or passed the
			// max. With 1500 of 1500 the text is coloured, while 900 of 1500 uses the label's
			// default colour.
			if (this.i32ItemNum_Cur >= this.i32ItemNum_Max)
			{
				colorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1112");
			}
			// For example, 1500 current and 2000 max give "1,500/2,000" under a culture that uses
			// commas.
			string saveResNumText = string.Format("{0}{1:N0}/{2:N0}", colorText, this.i32ItemNum_Cur, this.i32ItemNum_Max);
			this.La_SaveResNum.SetText(saveResNumText);
		}
	}

	private const int RESOURCE_KIND_MAX = 4;

	/// <summary>
	/// Rows follow the enum order: rice, wood, copper, iron.
	/// </summary>
	private Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI[] m_arrResourceSaveUI = new Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI[4];

	/// <summary>
	/// Both infos start as empty instances, so Init_SaveInfo_UI reads fields rather than null
	/// before SetData replaces them.
	/// </summary>
	private WORLDMAP_UNIT_INFO m_UnitInfo = new WORLDMAP_UNIT_INFO();

	private GUILDBUILDING_WAREHOUSE_INFO m_WarehouseInfo = new GUILDBUILDING_WAREHOUSE_INFO();

	public override void InitializeComponent()
	{
		EzForm ezForm = this;
		base.TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll((eUIOsType)3, ref ezForm, "GuildBuilding/dlg_GuildBuilding_WareHouse_Preview_mobile", (G_ID)463, false);
		base.SetScreenCenter();
		base.ShowBlackBG_Click_Close();
	}

	public override void SetComponent()
	{
		this.m_arrResourceSaveUI[0] = new Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI(this, 0, 600001L);
		this.m_arrResourceSaveUI[1] = new Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI(this, 1, 600011L);
		this.m_arrResourceSaveUI[2] = new Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI(this, 2, 600021L);
		this.m_arrResourceSaveUI[3] = new Dlg_GuildBuilding_Warehouse_PreView.CWarehouse_SaveResource_UI(this, 3, 600031L);
		this.BindEvent();
	}

	private void BindEvent()
	{
	}

	public void SetData(WORLDMAP_UNIT_INFO a_UnitInfo, GUILDBUILDING_WAREHOUSE_INFO a_WarehouseInfo)
	{
		this.m_UnitInfo = a_UnitInfo;
		this.m_WarehouseInfo = a_WarehouseInfo;
		this.Init_SaveInfo_UI();
		this.Update_UI();
	}

	public void Update_UI()
	{
		for (int i = 0; i < 4; i++)
		{
			this.m_arrResourceSaveUI[i].Update_UI();
		}
	}

	private void Init_SaveInfo_UI()
	{
		int a_nGBUnique = (int)this.m_UnitInfo.unique;
		int a_nGBLevel = this.m_UnitInfo.gb_info.i32Level;
		NrDataGuildBuildingDetail nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(a_nGBUnique, a_nGBLevel);
		// A missing detail row returns without touching the rows, but SetData still calls
		// Update_UI. Rows that were never set then show a coloured 0/0, because 0 >= 0.
		if (nrDataGuildBuildingDetail == null)
		{
			return;
		}
		this.m_arrResourceSaveUI[0].SetData(this.m_WarehouseInfo.i32SaveRiceNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Rice);
		this.m_arrResourceSaveUI[1].SetData(this.m_WarehouseInfo.i32SaveWoodNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Wood);
		this.m_arrResourceSaveUI[2].SetData(this.m_WarehouseInfo.i32SaveCopperNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Copper);
		this.m_arrResourceSaveUI[3].SetData(this.m_WarehouseInfo.i32SaveIronNum, nrDataGuildBuildingDetail.m_nProtect_Resource_Iron);
	}
}
