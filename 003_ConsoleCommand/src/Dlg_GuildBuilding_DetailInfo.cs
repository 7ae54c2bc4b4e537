/*
 * Fills a guild building detail popup. SetData looks up the building kind for a basic unique,
 * fills the name, description, building count and best-level lines, then hands each of four level
 * rows to the nested DetailUIInfo helper, which fills that row for levels 1 to 4. SetComponent
 * must run before SetData, because it binds the label fields and builds the four row helpers that
 * SetData writes through. The basic unique picks both the visible layer and the label set each row
 * fills, so the switch in SetLayerVisible and the one in DetailUIInfo.SetData must stay in step.
 */
using System;
using UnityEngine;
using UnityForms;

public class Dlg_GuildBuilding_DetailInfo : EzForm
{
	public const int DETAILINFO_MAX_COUNT = 4;

	private Button m_BT_Close;

	private Label m_La_BuildingName;

	private Label m_La_Explain;

	private Label m_La_BDCnt;

	private Label m_La_BDMaxLv;

	private DrawTexture m_DT_BuildingImage;

	private DrawTexture m_DT_MainBG;

	/// <summary>
	/// One helper per level row. Slots stay null until SetComponent fills them, so calling SetData
	/// earlier throws on the first row.
	/// </summary>
	private Dlg_GuildBuilding_DetailInfo.DetailUIInfo[] m_DetailInfo = new Dlg_GuildBuilding_DetailInfo.DetailUIInfo[DETAILINFO_MAX_COUNT];

	public override void InitializeComponent()
	{
		EzForm ezForm = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eMOBILE, ref ezForm, "GuildBuilding/dlg_GuildBuilding_DetailInfo_mobile", G_ID.GUILDBUILDING_DETIAL_INFO_DLG, false);
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		string bgPath = "Texture/Territory/";
		Texture2D tex = Teldetec.Memory.ResourceCache.LoadFromResources(bgPath + "territory_pub_bg") as Texture2D;
		this.m_DT_MainBG = (base.GetControl("DT_PubBG") as DrawTexture);
		this.m_DT_MainBG.SetTexture(tex);
		this.m_BT_Close = (base.GetControl("BT_Close") as Button);
		this.m_La_BuildingName = (base.GetControl("La_BuildingName") as Label);
		this.m_La_Explain = (base.GetControl("La_Explain") as Label);
		this.m_La_BDCnt = (base.GetControl("La_BDCnt") as Label);
		this.m_La_BDMaxLv = (base.GetControl("La_BDMaxLv") as Label);
		this.m_DT_BuildingImage = (base.GetControl("DT_BuildingImage") as DrawTexture);
		// Each helper finds its controls by row index, so the layout must hold controls for rows 0
		// to 3.
		for (int i = 0; i < DETAILINFO_MAX_COUNT; i++)
		{
			this.m_DetailInfo[i] = new Dlg_GuildBuilding_DetailInfo.DetailUIInfo(this, i);
		}
		this.Bind_Event();
	}

	private void Bind_Event()
	{
		this.m_BT_Close.Click = new EZValueChangedDelegate(this.OnClick_Close);
	}

	public override void InitData()
	{
		base.InitData();
	}

	public void SetLayerVisible(int a_nBasicUnique)
	{
		// Any other value leaves both layers as they were. Key 200 is also the only key for which
		// DetailUIInfo.SetData writes the single La_BDInfo label; the other three keys write the
		// La_BDInfo_arr labels.
		switch (a_nBasicUnique)
		{
		case 100:
		case 300:
		case 400:
			base.SetShowLayer(1, true);
			base.SetShowLayer(2, false);
			break;
		case 200:
			base.SetShowLayer(1, false);
			base.SetShowLayer(2, true);
			break;
		}
	}

	public void SetData(int a_nBasicUnique)
	{
		// Layers switch before the kind lookup, so an unknown kind still changes visibility for a
		// listed key but leaves every label as it was.
		this.SetLayerVisible(a_nBasicUnique);
		NrDataGuildBuildingKind nrDataGuildBuildingKind = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(a_nBasicUnique);
		if (nrDataGuildBuildingKind == null)
		{
			return;
		}
		string buildingName = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingKind.m_nGBName_Type, nrDataGuildBuildingKind.m_strGBName_Key);
		this.m_La_BuildingName.SetText(buildingName);
		string explainText = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingKind.m_nExplain_LangType, nrDataGuildBuildingKind.m_strExplain_LangTextKey);
		this.m_La_Explain.SetText(explainText);
		string lineText = string.Empty;
		string format = string.Empty;
		// The count and the best level come from GuildBuildingManager's live data, while the name
		// and explanation come from the static kind table.
		int basicGuildBuildingCount = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGuildBuildingCount(a_nBasicUnique);
		format = NrTSingleton<TableText>.Instance.GetTextByInterface("2642");
		// ReplaceParam writes into lineText by reference; the same buffer is reused for the level
		// line below, so each label must be set before the next replacement.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref lineText, new object[]
		{
			format,
			"BDName",
			buildingName,
			"Num",
			basicGuildBuildingCount.ToString()
		});
		this.m_La_BDCnt.SetText(lineText);
		int guildBuildingBestLevel = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuildingBestLevel(a_nBasicUnique);
		format = NrTSingleton<TableText>.Instance.GetTextByInterface("2643");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref lineText, new object[]
		{
			format,
			"BDName",
			buildingName,
			"Level",
			guildBuildingBestLevel.ToString()
		});
		this.m_La_BDMaxLv.SetText(lineText);
		// The best level only picks the image row. A best level of 0 is raised to 1 inside
		// SetBDImage.
		this.SetBDImage(a_nBasicUnique, guildBuildingBestLevel);
		// Row i shows level i + 1, so rows 0 to 3 always describe levels 1 to 4, whatever the best
		// level is.
		for (int i = 0; i < DETAILINFO_MAX_COUNT; i++)
		{
			this.m_DetailInfo[i].SetData(a_nBasicUnique, i + 1);
		}
	}

	private void SetBDImage(int a_nBasicUnique, int a_nBDLevel)
	{
		int bdLevel = a_nBDLevel;
		// A zero or negative level is clamped, so a best level of 0 reads the level-1 build-info
		// row.
		if (bdLevel <= 0)
		{
			bdLevel = 1;
		}
		NrDataGuildBuildingBuildInfo nrDataGuildBuildingBuildInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(a_nBasicUnique, bdLevel);
		if (nrDataGuildBuildingBuildInfo == null)
		{
			return;
		}
		string path = string.Format("bundle/{0}", nrDataGuildBuildingBuildInfo.m_strPath_Icon_512);
		path = string.Format("{0}{1}{2}", path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
	}

	private void OnClick_Close(IUIObject obj)
	{
		base.Close();
	}

	private class DetailUIInfo
	{
		public const int INFO_MAX_COUNT = 4;

		public Label La_Title;

		public Label La_BDInfo;

		public Label[] La_BDInfo_arr = new Label[INFO_MAX_COUNT];

		/// <summary>
		/// Control names come from the row index. For index 2 that gives La_BDLvTitle_2,
		/// La_BDLvInfo_0_2_0 to La_BDLvInfo_0_2_3 for the array, and La_BDLvInfo_1_2_0 for the
		/// single label.
		/// </summary>
		public DetailUIInfo(Dlg_GuildBuilding_DetailInfo a_dlg, int index)
		{
			string name = string.Empty;
			name = string.Format("La_BDLvTitle_{0}", index);
			this.La_Title = (a_dlg.GetControl(name) as Label);
			for (int i = 0; i < INFO_MAX_COUNT; i++)
			{
				name = string.Format("La_BDLvInfo_0_{0}_{1}", index, i);
				this.La_BDInfo_arr[i] = (a_dlg.GetControl(name) as Label);
			}
			name = string.Format("La_BDLvInfo_1_{0}_0", index);
			this.La_BDInfo = (a_dlg.GetControl(name) as Label);
		}

		public void SetData(int a_nBasicUnique, int a_nGBLevel)
		{
			// Only these four keys fill anything. For any other key the row keeps the text the
			// layout loaded.
			switch (a_nBasicUnique)
			{
			case 100:
				this.SetData_GuildCastle(a_nBasicUnique, a_nGBLevel);
				return;
			case 200:
				this.SetData_GuildAttackTower(a_nGBLevel);
				return;
			case 300:
				this.SetData_GuildResource(a_nGBLevel);
				return;
			case 400:
				this.SetData_WareHouse(a_nBasicUnique, a_nGBLevel);
				return;
			default:
				return;
			}
		}

		public void SetData_GuildCastle(int a_nGBBasicUnique, int a_nGBLevel)
		{
			NrDataGuildBuildingDetail nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(a_nGBBasicUnique, a_nGBLevel);
			if (nrDataGuildBuildingDetail == null)
			{
				return;
			}
			// Each of the four buff slots is resolved in two steps, skill detail and then skill
			// kind. If either lookup misses, that slot's label is skipped and keeps its earlier
			// text.
			for (int i = 0; i < INFO_MAX_COUNT; i++)
			{
				NrDataGuildBuildingSkillDetail nrDataGuildBuildingSkillDetail = NrTSingleton<NrTableGuildBuildingSkillDetail>.Instance.Get(nrDataGuildBuildingDetail.m_arrGBBuff[i]);
				if (nrDataGuildBuildingSkillDetail != null)
				{
					NrDataGuildBuildingSkillKind nrDataGuildBuildingSkillKind = NrTSingleton<NrTableGuildBuildingSkillKind>.Instance.Get(nrDataGuildBuildingSkillDetail.m_nParamType);
					if (nrDataGuildBuildingSkillKind != null)
					{
						string skillName = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingSkillKind.m_nLangType, nrDataGuildBuildingSkillKind.m_strLangIdx);
						// The result is the skill name, a colour prefix, then the value. A skill
						// named Guard with value 5 gives "Guard <colour>+5%".
						string infoText = string.Format("{0} {1}+{2}%", skillName, NrTSingleton<CTextParser>.Instance.GetTextColor("1104"), nrDataGuildBuildingSkillDetail.m_nParamValue);
						this.La_BDInfo_arr[i].SetText(infoText);
					}
				}
			}
		}

		public void SetData_GuildAttackTower(int a_nGBLevel)
		{
			NrDataGuildBuildingWatchTower nrDataGuildBuildingWatchTower = NrTSingleton<NrTableGuildBuildingWatchTower>.Instance.Get(a_nGBLevel);
			if (nrDataGuildBuildingWatchTower == null)
			{
				return;
			}
			string infoText = string.Empty;
			string format = string.Empty;
			// The table value is scaled by a battle constant and cast to int. For example,
			// m_nSolKill_Max 3 and a constant of 2 give an ArrowNum of 6.
			int killMultiplier = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(95);
			int arrowCount = nrDataGuildBuildingWatchTower.m_nSolKill_Max * killMultiplier;
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2723");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"ArrowNum",
				arrowCount.ToString()
			});
			// Only this branch sets Visible, so the single label is shown only for key 200 rows.
			this.La_BDInfo.Visible = true;
			this.La_BDInfo.SetText(infoText);
		}

		public void SetData_GuildResource(int a_nGBLevel)
		{
			string infoText = string.Empty;
			string format = string.Empty;
			// The key passed in is ignored here. The rows for keys 300, 302 and 303 at the same
			// level are read in turn. Key 300 fills slots 0 and 3, key 302 fills slot 1, and key
			// 303 fills slot 2.
			NrDataGuildBuildingDetail nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(300, a_nGBLevel);
			if (nrDataGuildBuildingDetail == null)
			{
				return;
			}
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2644");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"ResourceNum",
				nrDataGuildBuildingDetail.m_nResourceNum
			});
			this.La_BDInfo_arr[0].SetText(infoText);
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2647");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"BuffValue",
				nrDataGuildBuildingDetail.m_nResource_SpeedBuff
			});
			this.La_BDInfo_arr[3].SetText(infoText);
			nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(302, a_nGBLevel);
			// A missing key-302 row returns before the key-303 lookup, so slots 1 and 2 both keep
			// their earlier text.
			if (nrDataGuildBuildingDetail == null)
			{
				return;
			}
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2645");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"ResourceNum",
				nrDataGuildBuildingDetail.m_nResourceNum
			});
			this.La_BDInfo_arr[1].SetText(infoText);
			nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(303, a_nGBLevel);
			if (nrDataGuildBuildingDetail == null)
			{
				return;
			}
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2646");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"ResourceNum",
				nrDataGuildBuildingDetail.m_nResourceNum
			});
			this.La_BDInfo_arr[2].SetText(infoText);
		}

		public void SetData_WareHouse(int a_nGBUnique, int a_nGBLevel)
		{
			NrDataGuildBuildingDetail nrDataGuildBuildingDetail = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get(a_nGBUnique, a_nGBLevel);
			if (nrDataGuildBuildingDetail == null)
			{
				return;
			}
			// The four protect limits go to slots 0 to 3 in the order rice, wood, copper, iron.
			// Each ReplaceParam overwrites infoText, so each label is set before the next call.
			string infoText = string.Empty;
			string format = string.Empty;
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2724");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"RiceMax",
				nrDataGuildBuildingDetail.m_nProtect_Resource_Rice.ToString()
			});
			this.La_BDInfo_arr[0].SetText(infoText);
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2725");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"WoodMax",
				nrDataGuildBuildingDetail.m_nProtect_Resource_Wood.ToString()
			});
			this.La_BDInfo_arr[1].SetText(infoText);
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2726");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"CopperMax",
				nrDataGuildBuildingDetail.m_nProtect_Resource_Copper.ToString()
			});
			this.La_BDInfo_arr[2].SetText(infoText);
			format = NrTSingleton<TableText>.Instance.GetTextByInterface("2727");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref infoText, new object[]
			{
				format,
				"IronMax",
				nrDataGuildBuildingDetail.m_nProtect_Resource_Iron.ToString()
			});
			this.La_BDInfo_arr[3].SetText(infoText);
		}
	}
}
