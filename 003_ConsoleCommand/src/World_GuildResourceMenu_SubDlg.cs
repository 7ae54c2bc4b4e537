/*
 * Builds the pop-up menu for a guild resource building on the world map from a layout sub-file. It
 * shows the building's coordinates, resource icon and amount, and live HP, and turns button clicks
 * into server requests or other dialogs. Create() loads and binds the controls once. SetData binds
 * a WORLDMAP_UNIT_INFO, caches two WarManager checks and fills the UI. Update_UI refreshes only
 * the HP. UseOff hides everything and clears m_unit_info, which makes each click handler return
 * early.
 */
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;

public class World_GuildResourceMenu_SubDlg
{
	// 유저배경
	public DrawTexture DT_World_UserMenu_Base;
	// 유저 배경 포커스
	public DrawTexture DT_World_UserMenu_Focus;
	// 좌표 배경
	public DrawTexture DrawTexture_CoordinateBG;
	// 북마크 배경
	public DrawTexture DrawTexture_BookMark;
	// 추가
	public DrawTexture DrawTexture_Add;
	// 자원 도식과 수
	public DrawTexture DT_Resource;
	/// <summary>
	/// Background behind La_ResourceNum; it is shown and hidden together with it in SetAllVisible.
	/// </summary>
	public DrawTexture DT_ResourceNum_bg;
	// 건물 세부정보 보여주기 버튼
	public Button BT_BDInfo;
	// 북마크 버튼
	public Button BT_BookMark;
	// 자원 거두기 버튼
	public Button BT_Collect;
	// 건축물 지원하기 버튼
	public Button BT_BuildSupport;
	
	// 좌표 정보
	public Label La_Coordinate;
	// 건물 세부정보 보여주기
	public Label La_BDInfo;
	// 거두기
	public Label  La_Collect;
	// 지원하기
	public Label  La_BuildSupport;
	// 자원 숫자
	public Label La_ResourceNum;

	// 건물 HP 진행바
	public ProgressBar PB_BuildingHP;
	// 건물 HP 텍스트
	public Label	   La_Building_HP;
	public DrawTexture DT_Building_HP_BG;

	/// <summary>
	/// Set by SetData and cleared by UseOff; the click handlers treat null as "no building bound"
	/// and do nothing.
	/// </summary>
	Protocol.Plugin.Define.WORLDMAP_UNIT_INFO	m_unit_info;
	/// <summary>
	/// Cached from WarManager in SetData and only refreshed by the next SetData call; it decides
	/// both the support label text and what the support button does.
	/// </summary>
	bool m_bIsAlreadySupport;
	/// <summary>
	/// Cached in SetData; while true, OnClick_Collect returns without sending anything.
	/// </summary>
	bool m_bIsAlreadyResource;
	/// <summary>
	/// Captured from the layout in CreateControl so the support label can be restored after it was
	/// relabelled for an earlier building.
	/// </summary>
	string m_strDefaultSupportText = string.Empty;
	
	/// <summary>
	/// Mirrors the last SetAllVisible argument so callers can check through IsUse whether the menu
	/// is in use.
	/// </summary>
	bool	bUse		= new bool();		public bool IsUse		{	get{ return bUse;}}
  
	public void UseOn()
	{
		SetAllVisible(true);
	}
	public void UseOff()
	{
		SetAllVisible(false);
		m_unit_info = null;
	}
	#region Set Control
	/// <summary>
	/// Makes both the Collect and the Support button visible on true. SetVisibleControl, run by
	/// SetData, then hides one of them, so SetData has to follow UseOn for only the right button to
	/// show.
	/// </summary>
	public void SetAllVisible(bool a_bIsUse)
	{
		bUse					= a_bIsUse;

		DT_World_UserMenu_Base.Visible				= a_bIsUse;
		DrawTexture_CoordinateBG.Visible			= a_bIsUse;
		DrawTexture_BookMark.Visible				= a_bIsUse;
		DrawTexture_Add.Visible						= a_bIsUse;
		DT_World_UserMenu_Focus.Visible				= a_bIsUse;
		La_BDInfo.Visible							= a_bIsUse;
		La_Coordinate.Visible						= a_bIsUse;
		La_Collect.Visible							= a_bIsUse;
		La_BuildSupport.Visible						= a_bIsUse;
		La_ResourceNum.Visible						= a_bIsUse;
		DT_ResourceNum_bg.Visible					= a_bIsUse;

		BT_BDInfo.Visible							= a_bIsUse;
		BT_BookMark.Visible							= a_bIsUse;
		BT_Collect.Visible							= a_bIsUse;
		BT_BuildSupport.Visible						= a_bIsUse;

		DT_Resource.Visible							= a_bIsUse;

		PB_BuildingHP.Visible						= a_bIsUse;
		La_Building_HP.Visible						= a_bIsUse;
		DT_Building_HP_BG.Visible					= a_bIsUse;

	}

	/// <summary>
	/// State 0 shows Collect; any other value shows Support. For example, ui8State 0 gives Collect
	/// and ui8State 2 gives Support.
	/// </summary>
	public void SetVisibleControl(byte byState)
	{
		//건축물 상태에 따른 버튼 셋팅
		if (byState == 0)
		{
			BT_Collect.Visible	 = true;
			La_Collect.Visible	 = true;
			BT_BuildSupport.Visible	 = false;
			La_BuildSupport.Visible	 = false;
		}
		else
		{
			BT_Collect.Visible	 = false;
			La_Collect.Visible	 = false;
			BT_BuildSupport.Visible	 = true;
			La_BuildSupport.Visible	 = true;
		}
	}

	#endregion //Set Control

	#region Create Control
	/// <summary>
	/// ForceSet_Dlg selects the dialog under which the named controls are looked up. The base
	/// texture must be created first, because every other control is reparented under its transform
	/// so that SetPos moves the whole menu.
	/// </summary>
	public void CreateControl()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		string filepath = "World/DLG_World_Guildbuilding_ResourceMenu_mobile";
		instance.LoadSubFile(filepath);
		instance.ForceSet_Dlg( G_ID.WORLD_GUILDRESOURCE_SUB_DLG );

		instance.CreateControl( ref DT_World_UserMenu_Base, "DT_World_UserMenu_Base");

		instance.CreateControl( ref DrawTexture_CoordinateBG, "DrawTexture_CoordinateBG");
		DrawTexture_CoordinateBG.transform.parent 		= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref DrawTexture_BookMark, "DrawTexture_BookMark");
		DrawTexture_BookMark.transform.parent 			= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref DrawTexture_Add, "DrawTexture_Add");
		DrawTexture_Add.transform.parent 				= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref DT_World_UserMenu_Focus, "DT_World_UserMenu_Focus");
		DT_World_UserMenu_Focus.transform.parent 		= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref DT_Resource, "DT_Resource");
		DT_Resource.transform.parent 					= DT_World_UserMenu_Base.transform;
		// Shifts the resource icon 0.02 lower on local z, the same shift La_Building_HP uses to
		// draw ahead of the progress bar.
		DT_Resource.SetLocationZ(DT_Resource.transform.localPosition.z - 0.02f);

		instance.CreateControl( ref DT_ResourceNum_bg, "DT_ResourceNum_bg");
		DT_ResourceNum_bg.transform.parent 				= DT_World_UserMenu_Base.transform;


		instance.CreateControl( ref BT_BDInfo, "BT_BDInfo");
		BT_BDInfo.transform.parent 						= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref BT_BookMark, "Button_BookMark");	
		BT_BookMark.transform.parent 					= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref BT_Collect, "BT_Collect");		
		BT_Collect.transform.parent 					= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref BT_BuildSupport, "BT_BuildSupport");		
		BT_BuildSupport.transform.parent 				= DT_World_UserMenu_Base.transform;



		instance.CreateControl( ref La_BDInfo, "La_BDInfo");
		La_BDInfo.transform.parent 						= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref La_Coordinate, "Label_Coordinate");
		La_Coordinate.transform.parent 					= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref La_Collect, "La_Collect");
		La_Collect.transform.parent 					= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref La_BuildSupport, "La_BuildSupport");
		La_BuildSupport.transform.parent 				= DT_World_UserMenu_Base.transform;
		// Read right after creation, before SetUnitPos_UI can overwrite the label.
		m_strDefaultSupportText = La_BuildSupport.Text;

		instance.CreateControl( ref La_ResourceNum, "La_ResourceNum");
		La_ResourceNum.transform.parent 				= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref DT_Building_HP_BG, "DT_Building_HP_BG");
		DT_Building_HP_BG.transform.parent 				= DT_World_UserMenu_Base.transform;

		instance.CreateControl( ref La_Building_HP, "La_Building_HP");
		La_Building_HP.transform.parent 				= DT_World_UserMenu_Base.transform;
		La_Building_HP.SetLocationZ(La_Building_HP.transform.localPosition.z - 0.02f); // 프로그래스바보다 앞에 오게...

		instance.CreateControl( ref PB_BuildingHP, "PB_BuildingHP");
		PB_BuildingHP.transform.parent 					= DT_World_UserMenu_Base.transform;

		

		// Handlers are attached only here, so each instance from Create() binds its buttons
		// exactly once.
		BindEvent();
	}


	void BindEvent()
	{
		BT_BDInfo.Click = OnClick_Building_DetailInfo;
		BT_Collect.Click = OnClick_Collect;
		BT_BookMark.Click = Click_BT_BookMark;
		BT_BuildSupport.Click = OnClick_Support_GuildBuilding;
	}
	#endregion // Create Control


	/// <summary>
	/// The two flags must be set before SetUnitPos_UI runs, because it reads m_bIsAlreadySupport to
	/// pick the support label.
	/// </summary>
	public void SetData(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _data)
	{
		m_unit_info = _data;
		// This check takes no unit id, so its result does not depend on which building is bound.
		m_bIsAlreadyResource = NrTSingleton<WarManager>.Instance.GuildBuildingResourceCheck();
		m_bIsAlreadySupport = NrTSingleton<WarManager>.Instance.GuildBuildingSupportCheck(_data.unit_id);		//지원중인지 체크

		//건축물의 상태에 따라 버튼 셋팅
		SetVisibleControl(m_unit_info.gb_info.ui8State);

		SetUnitPos_UI();
		SetResource_UI();
		SetBuildingHP();
	}

	/// <summary>
	/// Reads m_unit_info without a null check, so it is only meaningful between SetData and UseOff.
	/// </summary>
	public void Update_UI()
	{
		SetBuildingHP();
	}

	void SetBuildingHP()
	{
		// If the manager has no building for this id, the HP bar and label keep their previous
		// values.
		CGuildBuilding building = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(m_unit_info.unit_id);
		if (building != null)
		{
			int hpMax = building.get_hp_max();
			int hpCur = building.get_hp_cur();

			string strBuildingHP = string.Empty;
			string strTextBuildingHP = NrTSingleton<TableText>.Instance.GetTextByInterface("2750");//건축물 체력 : {BDHP}/{Per}%

			// hp 실시간 계산
			if (hpCur < hpMax)
			{
				hpCur = building.CalCurHP();
			}

			// The ratio from 0 to 1 drives the bar, and times 100 it fills the text. For example,
			// 750 of 1000 gives 0.75, shown as "75.00" through {0:N2}.
			float percent = (float)((double)hpCur / (double)hpMax);
			string strPer = string.Format("{0:N2}",percent*100);

			// Fills the BDHP and Per placeholders of table text 2750 into strBuildingHP.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strBuildingHP, strTextBuildingHP, "BDHP",hpCur, "Per",strPer);

			// 진행바 몇퍼센트까지 채우는 suffix.value
			PB_BuildingHP.Value = percent;
			La_Building_HP.SetText(strBuildingHP);
		}
	}

	void SetResource_UI()
	{
		// The detail row is keyed by building unique and level. If none exists, the icon and count
		// keep their previous values.
		NrDataGuildBuildingDetail kTable = NrTSingleton<NrTableGuildBuildingDetail>.Instance.Get((int)m_unit_info.unique, m_unit_info.gb_info.i32Level);
		if (kTable == null)
			return;

		string strResourceIcon = GetResourceIcon(kTable.m_nResourceType);
		DT_Resource.SetTexture( strResourceIcon );

		// The amount comes from the unit's own resource info, not from the table row.
		string strResourceNum = string.Format("{0}", m_unit_info.resource_info.itemnum); //자원양
		La_ResourceNum.SetText(strResourceNum);
	}

	/// <summary>
	/// Besides the coordinate text, this also sets the support label, depending on the cached
	/// support flag.
	/// </summary>
	void SetUnitPos_UI()
	{
		string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1149"); //{x}, {y}	
		// Passes strTitle as both the template and the output, so the placeholders are replaced in
		// place.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTitle, strTitle, "x", m_unit_info.pos.m_iPosX,		"y", m_unit_info.pos.m_iPosY);	
		La_Coordinate.Text = strTitle;


		// When already supporting, the button is relabelled; otherwise it shows the layout's
		// default text.
		if (m_bIsAlreadySupport)
		{
			La_BuildSupport.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3121");
		}
		else
		{
			La_BuildSupport.Text = m_strDefaultSupportText;
		}


	}
	#region Move Pos

	/// <summary>
	/// Only the base is moved; the children follow through the parenting done in CreateControl.
	/// </summary>
	public void SetPos(Vector2 _pos)
	{
		DT_World_UserMenu_Base.SetLocation( _pos.x, _pos.y );
	}

	public void SetPosZ(float _z)
	{
		DT_World_UserMenu_Base.SetLocationZ( _z );
	}
	#endregion

	public static World_GuildResourceMenu_SubDlg Create()
	{
		World_GuildResourceMenu_SubDlg dlg = new World_GuildResourceMenu_SubDlg();
		dlg.CreateControl();
		return dlg;
	}

	/// <summary>
	/// Maps a resource item unique, here the row's m_nResourceType, to a texture key. Any value not
	/// listed falls back to Win_I_Deco02.
	/// </summary>
	public string GetResourceIcon(long a_lItemUnique)
	{
		string icon = string.Empty;
		switch (a_lItemUnique)
		{
		case 600001L : icon = "Win_I_RiceS";  break;
		case 600011L : icon = "Win_I_WoodS";  break;
		case 600021L : icon = "Win_I_CopperS";  break;
		case 600031L : icon = "Win_I_IronS";  break;
		case 700001L : icon = "Win_I_GoldS";  break;
		default : icon = "Win_I_Deco02";  break;
		}
		return icon;
	}


	public void OnClick_Building_DetailInfo(IUIObject _obj)
	{
		if (m_unit_info == null)
			return;

		// The detail dialog is given the basic unique derived from the unit's unique, not the raw
		// value.
		int buildingUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)m_unit_info.unique);

		Dlg_GuildBuilding_DetailInfo dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GUILDBUILDING_DETAILINFO_DLG) as Dlg_GuildBuilding_DetailInfo;
		if(dlg != null)
		{
			dlg.SetData(buildingUnique);
		}
	}


	public void OnClick_Support_GuildBuilding(IUIObject _obj)
	{
		TsLog.LogError( "OnClick_Support_GuildBuilding" );

		if (m_unit_info == null)
			return;

		// When already supporting, opens the military info dialog for this building instead of
		// sending a new support request.
		if(m_bIsAlreadySupport)
		{
			DLG_Guild_Military_Info kDlg =  MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO, "");
			if (kDlg != null)
			{
				kDlg.SetTargetID(m_unit_info.unit_id);
				kDlg.SetGuildBuildingSupport();
			}
			return;
		}

		//길드건축물 지원 패킷보내기
		GS_GUILDBUILDING_SUPPORT_INFO_REQ pktReq = new GS_GUILDBUILDING_SUPPORT_INFO_REQ();
		pktReq.i64TargetID		= m_unit_info.unit_id;
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_SUPPORT_INFO_REQ,pktReq);
	}


	public void OnClick_Collect(IUIObject _obj)
	{
		TsLog.LogError( "OnClick_Support_GuildBuilding" );

		if (m_unit_info == null)
			return;

		if(m_bIsAlreadyResource)
			return;

		// 최대 거두기 가능 수를 넘었다면
		int COUNT_MAX = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_550);
		COUNT_MAX += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, 16200);
		int warCount = NrTSingleton<WarManager>.Instance.GetWarCount();	
		if(warCount >= COUNT_MAX)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WS_GUILD_BUILDING_RESOURCE_MAX, 0, 0, 0);
			return;
		}


		// 자원 거두기 패킷보내기(유닛id, 좌표)
		GS_WORLDMAP_GUILDBUILDING_RESOURCEINFO_GET_REQ pktReq = new GS_WORLDMAP_GUILDBUILDING_RESOURCEINFO_GET_REQ();
		pktReq.i64GBID		= m_unit_info.unit_id;
		pktReq.stPos		= m_unit_info.pos;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLDMAP_GUILDBUILDING_RESOURCEINFO_GET_REQ,pktReq);
		// The loading spinner is shown only after the request was sent.
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Click_BT_BookMark(IUIObject obj)
	{
		// The bookmark dialog opens even when no building is bound. It is filled with coordinates,
		// territory name and unit type only when m_unit_info is set.
		World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);
		if ( dlg != null)
		{	
			if (m_unit_info == null)
				return;

			int nPosX	= (int)m_unit_info.pos.m_iPosX;
			int nPosY	= (int)m_unit_info.pos.m_iPosY;
			dlg.SetData(nPosX, nPosY, TKString.NEWString(m_unit_info.territory_info.name), (eWORLDMAP_UNIT_TYPE)m_unit_info.unit_type);
		}
	}
}
