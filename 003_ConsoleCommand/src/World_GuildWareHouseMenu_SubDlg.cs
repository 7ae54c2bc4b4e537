/*
 * Shows a world-map popup menu for a guild warehouse building. Create builds the controls from a
 * layout sub-file, parents them under one base texture and binds the button handlers. SetData then
 * stores the unit and warehouse records and fills the coordinates, the support caption, the
 * state-based buttons, the HP bar and the condition icon. Update_UI refreshes only the HP bar and
 * the icon. UseOff hides the menu and drops both records, so most click handlers return early
 * until SetData runs again. Update_UI needs a prior SetData because SetBuildingHP reads
 * m_unit_info without a null check.
 */
using UnityEngine;
using UnityForms;
using Protocol;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;



public class World_GuildWareHouseMenu_SubDlg
{
	public DrawTexture DT_World_UserMenu_Base   = null;
	public DrawTexture DT_World_UserMenu_Focus   = null;
	public DrawTexture DrawTexture_CoordinateBG   = null;
	public DrawTexture DrawTexture_BookMark   = null;
	public DrawTexture DrawTexture_Add   = null;

	public Button BT_BDInfo   = null;
	public Button BT_BookMark   = null;
	
	public Button BT_Withdraw   = null;
	public Button BT_Save   = null;
	public Button BT_BuildSupport = null;
	public Button BT_Preview   = null;


	public Label La_Coordinate     = null;     
	public Label La_BDInfo    = null;
	
	public Label La_Withdraw            = null;     
	public Label La_Save         = null;     
	public Label La_BuildSupport  = null;     
	public Label La_Preview       = null;
	
	// hp
	public ProgressBar PB_BuildingHP = null;
	public Label       La_Building_HP = null;
	public DrawTexture DT_Building_HP_BG   = null;	

	// 상태
	public DrawTexture DT_WareHouseCondition = null;

	/// <summary>
	/// Set by SetData and cleared by UseOff. The click handlers check these for null before acting.
	/// </summary>
	WORLDMAP_UNIT_INFO m_unit_info = null;
	GUILDBUILDING_WAREHOUSE_INFO m_warehouseinfo = null;
	/// <summary>
	/// Set from WarManager in SetData. OnClick_Support_GuildBuilding uses it to choose between
	/// opening the supporter list and sending a support request.
	/// </summary>
	bool m_bIsAlreadySupport = false;
	/// <summary>
	/// Holds the layout's original support caption, captured in CreateControl, so SetData can
	/// restore it after showing the already-supported caption.
	/// </summary>
	string m_strDefaultSupportText = string.Empty;
	bool bUse = false;

	public bool IsUse
	{
		get { return bUse; }
	}
	
	/// <summary>
	/// Shows every control, including the ones SetVisibleControl hides for some states. Calling
	/// UseOn after SetData therefore undoes the state-based and resource-based hiding, so SetData
	/// should come after UseOn.
	/// </summary>
	public void UseOn()
	{
		bUse = true;
		BT_BookMark.Visible = true;
		La_Coordinate.Visible = true;
		
		DT_World_UserMenu_Base.Visible = true;
		DrawTexture_CoordinateBG.Visible = true;
		DrawTexture_BookMark.Visible = true;
		DrawTexture_Add.Visible = true;
		DT_World_UserMenu_Focus.Visible = true;
		La_BDInfo.Visible = true;
		La_Withdraw.Visible = true;
		La_Save.Visible = true;
		
		La_BuildSupport.Visible = true;
		La_Preview.Visible = true;
			
		BT_BDInfo.Visible = true;
		BT_Withdraw.Visible = true;
		BT_Save.Visible = true;
		BT_BuildSupport.Visible = true;
		BT_Preview.Visible = true;
		
		PB_BuildingHP.Visible = true;
		La_Building_HP.Visible = true;
		DT_Building_HP_BG.Visible = true;	
		
		DT_WareHouseCondition.Visible = true;
	}

	/// <summary>
	/// Besides hiding everything, clears both data records, which makes the null-guarded handlers
	/// do nothing until the next SetData.
	/// </summary>
	public void UseOff()
	{
		bUse = false;
		
		DT_World_UserMenu_Base.Visible = false;
		DrawTexture_CoordinateBG.Visible = false;
		DrawTexture_BookMark.Visible = false;
		DrawTexture_Add.Visible = false;
		DT_World_UserMenu_Focus.Visible = false;
		La_BDInfo.Visible = false;
		La_Coordinate.Visible = false;
		La_Withdraw.Visible = false;
		La_Save.Visible = false;
		La_BuildSupport.Visible = false;
		La_Preview.Visible = false;
			
		BT_BDInfo.Visible = false;
		BT_BookMark.Visible = false;
		BT_Withdraw.Visible = false;
		BT_Save.Visible = false;
		BT_BuildSupport.Visible = false;
		BT_Preview.Visible = false;
		
		PB_BuildingHP.Visible = false;
		La_Building_HP.Visible = false;
		DT_Building_HP_BG.Visible = false;	

		DT_WareHouseCondition.Visible = false;

		
		m_unit_info = null;
		m_warehouseinfo = null;
	}


	/// <summary>
	/// Each state shows a different set of action buttons, always as button and label pairs. State
	/// 0 shows withdraw, save and preview and hides support. State 1 shows only support. State 3
	/// shows withdraw, preview and support and hides save. Any other value, such as 2, leaves the
	/// current visibility unchanged.
	/// </summary>
	public void SetVisibleControl(byte byState)
	{
		if( byState == 0 )
		{
			BT_Withdraw.Visible = true;
			La_Withdraw.Visible = true;
			BT_Save.Visible = true;
			La_Save.Visible = true;
			
			BT_Preview.Visible = true;
			La_Preview.Visible = true;

			BT_BuildSupport.Visible = false;
			La_BuildSupport.Visible = false;
		}
		else if( byState == 1 )
		{
			BT_Withdraw.Visible = false;
			La_Withdraw.Visible = false;
			BT_Save.Visible = false;
			La_Save.Visible = false;
			
			BT_Preview.Visible = false;
			La_Preview.Visible = false;

			BT_BuildSupport.Visible = true;
			La_BuildSupport.Visible = true;
		}
		else if( byState == 3 )
		{
			BT_Withdraw.Visible = true;
			La_Withdraw.Visible = true;
			BT_Save.Visible = false;
			La_Save.Visible = false;
			
			BT_Preview.Visible = true;
			La_Preview.Visible = true;

			BT_BuildSupport.Visible = true;
			La_BuildSupport.Visible = true;
		}

	}
	
	public void CreateControl()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
		// The dialog ID is forced right after the sub-file loads, before the CreateControl calls
		// look up controls by element name.
		string fileName = "World/DLG_World_Guildbuilding_WareHouseMenu_mobile";
		fileManager.LoadSubFile(fileName);
		fileManager.ForceSet_Dlg(G_ID.WORLD_GUIDLBUILDING_WAREHOUSE_MENU_DLG);

		fileManager.CreateControl(ref DT_World_UserMenu_Base, "DT_World_UserMenu_Base");
		
		fileManager.CreateControl(ref DrawTexture_CoordinateBG, "DrawTexture_CoordinateBG");
		// Every control is parented to the base texture, so SetPos and SetPosZ move the whole menu
		// by moving the base alone.
		DrawTexture_CoordinateBG.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref DrawTexture_BookMark, "DrawTexture_BookMark");
		DrawTexture_BookMark.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref DrawTexture_Add, "DrawTexture_Add");
		DrawTexture_Add.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref DT_World_UserMenu_Focus, "DT_World_UserMenu_Focus");
		DT_World_UserMenu_Focus.transform.parent = DT_World_UserMenu_Base.transform;
		
	
		fileManager.CreateControl(ref BT_BDInfo, "BT_BDInfo");
		BT_BDInfo.transform.parent = DT_World_UserMenu_Base.transform;
		
		fileManager.CreateControl(ref BT_BookMark, "Button_BookMark");
		BT_BookMark.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref BT_Withdraw, "BT_Withdraw");
		BT_Withdraw.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref BT_Save, "BT_Save");
		BT_Save.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref BT_BuildSupport, "BT_BuildSupport");
		BT_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref BT_Preview, "BT_Preview");
		BT_Preview.transform.parent = DT_World_UserMenu_Base.transform;
		
		
		fileManager.CreateControl(ref La_BDInfo, "La_UserInfo");
		La_BDInfo.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref La_Coordinate, "Label_Coordinate");
		La_Coordinate.transform.parent = DT_World_UserMenu_Base.transform;
		
		
		fileManager.CreateControl(ref La_Withdraw, "La_Withdraw");
		La_Withdraw.transform.parent = DT_World_UserMenu_Base.transform;
		// The save label is bound to the layout element named "La_Attack".
		fileManager.CreateControl(ref La_Save, "La_Attack");
		La_Save.transform.parent = DT_World_UserMenu_Base.transform;
		fileManager.CreateControl(ref La_BuildSupport, "La_BuildSupport");
		La_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;
		// Captured immediately after creation, before any SetData can overwrite the text with the
		// already-supported caption.
		m_strDefaultSupportText = La_BuildSupport.Text;
		fileManager.CreateControl(ref La_Preview, "La_Preview");
		La_Preview.transform.parent = DT_World_UserMenu_Base.transform;
		
		fileManager.CreateControl(ref DT_Building_HP_BG, "DT_Building_HP_BG");
		DT_Building_HP_BG.transform.parent = DT_World_UserMenu_Base.transform;

		fileManager.CreateControl(ref La_Building_HP, "La_Building_HP");
		La_Building_HP.transform.parent = DT_World_UserMenu_Base.transform;
		// Shifts the HP label's z by -0.02 from its layout position, separating it in depth from
		// the HP bar and background created alongside it.
		La_Building_HP.SetLocationZ( La_Building_HP.transform.localPosition.z - 0.02f);
		fileManager.CreateControl(ref PB_BuildingHP, "PB_BuildingHP");
		PB_BuildingHP.transform.parent = DT_World_UserMenu_Base.transform;
		
		fileManager.CreateControl(ref DT_WareHouseCondition, "DT_WareHouseCondition");
		DT_WareHouseCondition.transform.parent = DT_World_UserMenu_Base.transform;

		BindEvent();
	}
	
	private void BindEvent()
	{
		BT_BDInfo.Click = OnClick_Building_DetailInfo;
		BT_Withdraw.Click = OnClick_Withdraw;
		BT_BookMark.Click = Click_BT_BookMark;
		BT_Save.Click = OnClick_Save;
		BT_BuildSupport.Click = OnClick_Support_GuildBuilding;
		BT_Preview.Click = OnClick_Priview;
	}

	/// <summary>
	/// The order of steps matters. SetVisibleControl applies the state's button set first, and the
	/// resource check may then hide withdraw on top of it. For example, state 0 with all four
	/// stored counts at zero ends with save and preview shown and withdraw hidden.
	/// </summary>
	public void SetData(WORLDMAP_UNIT_INFO _data, Protocol.Plugin.Define.GUILDBUILDING_WAREHOUSE_INFO _warehouseinfo )
	{
		m_unit_info = _data;
		m_warehouseinfo = _warehouseinfo;

		string msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		// Fills the "x" and "y" parameters of interface text 1149 with the unit's map position.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg, msg, "x", m_unit_info.pos.m_iPosX, "y", m_unit_info.pos.m_iPosY);
		La_Coordinate.Text = msg;

		m_bIsAlreadySupport = NrTSingleton<WarManager>.Instance.GuildBuildingSupportCheck( _data.unit_id);

		if( m_bIsAlreadySupport == true )
		{
			// Swaps in the 'already supported' caption; otherwise the layout's caption is shown.
			La_BuildSupport.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3121");
		}
		else
		{
			La_BuildSupport.Text = m_strDefaultSupportText;
		}
		
		SetVisibleControl( _data.gb_info.ui8State );

		// 창고에 보유자원이 없다면 인출기능버튼을 보이지 않게 한다.
		if( m_warehouseinfo != null && IsExistResource() == false )
		{
			BT_Withdraw.Visible = false;
			La_Withdraw.Visible = false;
		}

		// hp 관련
		SetBuildingHP();

		// 상태에 따른 Icon
		SetIcon();
	}

	/// <summary>
	/// The icon key stays empty unless GuildBuildingManager reports remaining time for the
	/// warehouse save time. In that case the not-withdraw state texture key is used. With no
	/// warehouse record, the icon is left as it was.
	/// </summary>
	void SetIcon()
	{
		if( m_warehouseinfo == null )
		{
			return;
		}

		string str = string.Empty;
		long _time = NrTSingleton<GuildBuildingManager>.Instance.GetWarehouseRemainTime( m_warehouseinfo.i64SaveTime );
		if( _time > 0 )
		{
			str = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheckTextureKey((int)GuildBuildingManager.E_GUILDBUILDING_STATE_CHECK.E_GB_WAREHOUSE_NOT_WITHDRAW);	
		}
		DT_WareHouseCondition.SetTextureKey(str);
	}

	/// <summary>
	/// Refreshes HP and icon without touching button visibility or the captions set by SetData.
	/// </summary>
	public void Update_UI()
	{
		// hp관련 업데이트
		SetBuildingHP();

		// 상태에 따른 icon 업데이트
		SetIcon();
	}
	



	/// <summary>
	/// If no building is found for the unit ID, the bar and label are left unchanged. When current
	/// HP is below max, the value is replaced by CalCurHP. For example, a current HP of 750 with a
	/// max of 1000 gives a fill of 0.75 and a "Per" text of "75.00" ({0:N2} of 75). The division is
	/// float, so a max of 0 gives NaN or infinity instead of an exception.
	/// </summary>
	void SetBuildingHP()
	{
		CGuildBuilding kGuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(m_unit_info.unit_id);
		if( kGuildBuilding != null )
		{
			int hp_max = kGuildBuilding.get_hp_max();
			int hp_cur = kGuildBuilding.get_hp_cur();

			string strHP = string.Empty;
			string Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2750");
			if( hp_cur < hp_max )
			{
				hp_cur = kGuildBuilding.CalCurHP();
			}
			float fValue = (float)hp_cur /(float)hp_max ;
			string stTempHP = string.Format("{0:N2}", fValue*100f);
			// Interface text 2750 gets "BDHP" set to the current HP and "Per" set to the formatted
			// percentage.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strHP, Text, "BDHP", hp_cur,
																			"Per", stTempHP);
																			
																			
			string strTempHP = string.Format("{0} maxhp:{1}", strHP, hp_max);
																			

			

			PB_BuildingHP.Value = fValue;
			
			La_Building_HP.SetText(strHP);
		}
	}
	
	/// <summary>
	/// Returns true if any one of the four stored resource counts is positive. It requires a
	/// non-null m_warehouseinfo, which SetData checks first.
	/// </summary>
	bool IsExistResource()
	{
		if( m_warehouseinfo.i32SaveRiceNum > 0 ||
			m_warehouseinfo.i32SaveWoodNum > 0 ||
			m_warehouseinfo.i32SaveCopperNum > 0 ||
			m_warehouseinfo.i32SaveIronNum > 0 )
		{
			return true;
		}
		return false;
	}
	
	public void SetPos(Vector2 _pos)
	{
		DT_World_UserMenu_Base.SetLocation( _pos.x, _pos.y );
	}

	public void SetPosZ(float _z)
	{
		DT_World_UserMenu_Base.SetLocationZ( _z );
	}

	/// <summary>
	/// Runs CreateControl, which also binds the click handlers, so an instance from Create is ready
	/// for UseOn and SetData.
	/// </summary>
	public static World_GuildWareHouseMenu_SubDlg Create()
	{
		World_GuildWareHouseMenu_SubDlg kPacket = new World_GuildWareHouseMenu_SubDlg();
		kPacket.CreateControl();
		return kPacket;
	}


	public void OnClick_Building_DetailInfo( IUIObject _obj )
	{
		if( m_unit_info == null )
		{
			return;
		}

		// The detail dialog receives the basic building unique mapped from the unit's unique, not
		// the raw value.
		int unique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)m_unit_info.unique);

		Dlg_GuildBuilding_DetailInfo _dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.W_DLG_GB_DETAIL_INFO) as Dlg_GuildBuilding_DetailInfo;
		if(_dlg!=null)
		{
			_dlg.SetData(unique);
		}
	}
	
	public void OnClick_Support_GuildBuilding( IUIObject _obj )
	{
		TsLog.LogError( "OnClick_Support_GuildBuilding" );

		if( m_unit_info == null )
		{
			return;
		}

		// 지원중이면 지원 Dlg 로 보내고
		if( m_bIsAlreadySupport == true )
		{
			// 지원자 리스트 출력
			DLG_Guild_Military_Info militaryInfo = UIMgr.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO, "");
			if (militaryInfo != null)
			{
				militaryInfo.SetTargetID(m_unit_info.unit_id);
				militaryInfo.SetGuildBuildingSupport();
			}
		}
		else
		{
			// 아니면 바로 신청으로 간다.
			GS_GUILDBUILDING_SUPPORT_INFO_REQ kPacket = new GS_GUILDBUILDING_SUPPORT_INFO_REQ();
			kPacket.i64TargetID = m_unit_info.unit_id;
			PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_SUPPORT_INFO_REQ, kPacket);
		}
	}
	
	/// <summary>
	/// The withdraw action passes three gates in order before opening the sortie dialog: both
	/// records must be present, the WarManager warehouse check must return false (true returns
	/// silently), and the current war count must be below the cap.
	/// </summary>
	public void OnClick_Withdraw( IUIObject _obj )
	{
		TsLog.LogError( "OnClick_Withdraw" );
		if( m_unit_info == null || m_warehouseinfo == null )
		{
			return;
		}

		// 탈취 불가능한 상황이라면
		if( NrTSingleton<WarManager>.Instance.GuildBuildingWarehouseCheck() == true )
		{
			return;
		}

		int nWarMaxNum = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WAR_MAX_NUM_1);
		// The cap is a common constant plus the summed war-count buff, cast to int. For example, a
		// constant of 3 and a buff sum of 1 give a cap of 4, so a war count of 4 shows the
		// WAR_MAX_NUM_8 message and stops.
		nWarMaxNum += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0,(int)BUFF_ETC_TYPE.BUFF_ETC_WARCOUNT);
		
		if( NrTSingleton<WarManager>.Instance.GetWarCount() >= nWarMaxNum )
		{
			// 탈환하러 갈부대가 없습니다!
			NrTSingleton<Common_ResultCode>.Instance.show_message( eRESULT.WAR_MAX_NUM_8, 0, 0, 0 );
			return;
		}

		// 출전부대 선택(출전부대편성 리스트와 동일) 현재 선택가능한 장수 리스트 를 띄워준다.
		Select_Sol_Dlg solDlg = UIMgr.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, "");
		if (solDlg != null)
		{
			// The mode argument 0 here and 1 in OnClick_Save is the only difference between the
			// two flows.
			solDlg.SetGuildWarehouse(m_unit_info, m_warehouseinfo, 0);
			solDlg.SetMissionCapableGeneralList();
			solDlg.InitData();
		}
	}
	
	/// <summary>
	/// Follows the same gates and war-count cap as OnClick_Withdraw, then opens the sortie dialog
	/// in mode 1.
	/// </summary>
	public void OnClick_Save( IUIObject _obj )
	{
		TsLog.LogError( "OnClick_Save" );
		
		if( m_unit_info == null || m_warehouseinfo == null )
		{
			return;
		}
		
		// 탈취 불가능한 상황이라면
		if( NrTSingleton<WarManager>.Instance.GuildBuildingWarehouseCheck() == true )
		{
			return;
		}
		
		int nWarMaxNum = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WAR_MAX_NUM_1);
		nWarMaxNum += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0,(int)BUFF_ETC_TYPE.BUFF_ETC_WARCOUNT);		

		if( NrTSingleton<WarManager>.Instance.GetWarCount() >= nWarMaxNum )
		{
			// 탈환하러 갈부대가 없습니다!
			NrTSingleton<Common_ResultCode>.Instance.show_message( eRESULT.WAR_MAX_NUM_8, 0, 0, 0 );
			return;
		}
		
		// 출전부대 선택(출전부대편성 리스트와 동일) 현재 선택가능한 장수 리스트 를 띄워준다.
		Select_Sol_Dlg solDlg = UIMgr.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, "");
		if (solDlg != null)
		{
			solDlg.SetGuildWarehouse(m_unit_info, m_warehouseinfo, 1);
			solDlg.SetMissionCapableGeneralList();
			solDlg.InitData();
		}
	}
	

	
	public void Click_BT_BookMark( IUIObject obj )
	{
		// The bookmark dialog opens before m_unit_info is checked, so with no data it stays open
		// without SetData being called.
		World_BookMark_Dlg dlg = UIMgr.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, "");
		if( dlg != null )
		{
			if( m_unit_info == null )
				return;

			int posX = m_unit_info.pos.m_iPosX;
			int posY = m_unit_info.pos.m_iPosY;
			// Passes the territory name through TKString.NEWString and casts the raw unit type to
			// eWORLDMAP_UNIT_TYPE.
			dlg.SetData( posX, posY,  TKString.NEWString( m_unit_info.territory_info.name) , 
									(eWORLDMAP_UNIT_TYPE)m_unit_info.unit_type );
		}
	}

	/// <summary>
	/// Unlike the detail handler, this uses ShowForm. The preview receives both records and opens
	/// only when both are present.
	/// </summary>
	void OnClick_Priview( IUIObject obj )
	{
		TsLog.LogError( "OnClick_Priview" );

		if( m_unit_info == null || m_warehouseinfo == null )
		{
			return;
		}

		Dlg_GuildBuilding_Warehouse_PreView _dlg = NrTSingleton<FormsManager>.Instance.ShowForm( G_ID.GB_WAREHOUSE_PREVIEW_DLG ) as Dlg_GuildBuilding_Warehouse_PreView;
		if( _dlg != null )
		{
			_dlg.SetData( m_unit_info, m_warehouseinfo );
		}
	}
}
