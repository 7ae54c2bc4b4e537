/*
 * Drives the per-cell overlay buttons, work gauges and effects of the territory screen, indexing
 * m_arrCellData and m_beEffect by cell position. The Show_* methods gate the guild support,
 * support-all and assist buttons through chains of early returns: content limits, whether the
 * headquarters building 1400 exists, newbie status, pending requests and a running completion
 * effect. Click handlers read a cell position or request info stored in the button's data, clear
 * that cell's effect, and then call into Common_Building_Manager or open a dialog through UIMgr.
 * Update throttles itself to one pass per 200 ticks before running the periodic checks.
 * SetShowLayer_SubDLG is the shared path for toggling a cell layer and refreshing the bottom menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameMessage;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using GAME;

using NType = GAME_Type;
using NEWGUILD;

using Teldetec.Framework;
using Teldetec.Framework.Stage;

using PROTOCOL.GAME.ID;
using UnityDefine;

public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	// Support 물자/병력 지원 요청 버튼을 활성화 한다.
	public void Show_GuildSupportButton(Building a_Building, NewGuildDefine.eNEWGUILD_SUPPORT_TYPE a_eSupportType)
	{
		//^^; 컨텐츠 리밋에 의해 지원 요청 버튼이 가려있다면 활성화 하지 않는다.
		if (false == NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_GuildSupport_Work()) {
			// Each failing gate hides the request button before returning, so a button shown on an
			// earlier call disappears once its condition stops holding.
			m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
			return;
		}

		//^^; 길드에 가입되어 있지 않다면 활성화 하지 않는다.
		if (NrTSingleton<NewGuildManager>.Instance.IsExistGuild() == false) {
			m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
			return;
		}

		//^^; 신입 기간이라면 활성화 하지 않는다.
		if (NrTSingleton<NewGuildManager>.Instance.IsNewbieMember(NrTSingleton<NrCharacterManager>.Instance.GetCharID()) == true) {
			m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
			return;
		}
		
		//^^; 본부가 건설된 상태여야만 활성화 하는 조건처리
		Building buildingHQ = Common_Building_Manager.Get_UserBuilding_byUnique( 1400 );
		if(null == buildingHQ) {
			m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
			return;
		}

		//^^; 지원요청 큐에 동일한 건물, 레벨, 요청 종류의 정보가 존재하고 있다면 활성화 하지 않는다.
		if(true == NrTSingleton<NewGuildManager>.Instance.IsExistSupportReqInfo(a_Building.BuildingID, (byte)a_Building.Level, a_eSupportType)) {
			m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
			return;
		}

		//^^; 지원 요청 버튼이 이미 활성화된 상태라면 패스
		if (m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.activeSelf) {
			return;
		}

		// OnClick_SupportReq receives this struct through the button's data, carrying the building
		// ID and the support type as a byte.
		stSupportReqInfo ReqInfo = new stSupportReqInfo();
		ReqInfo.i64BuildingID = a_Building.BuildingID;
		ReqInfo.bySupportType = (byte)a_eSupportType;

		// Layer 5 of the cell is switched on before the button itself is activated.
		m_arrCellData[a_Building.Cellpos].SetLayer(5, true);
		m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(true);
		m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.data = ReqInfo;
		m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.Click = OnClick_SupportReq;
	}

	// Support 모두 요청 버튼을 활성화 한다.
	public void Show_AllGuildSupportButton()
	{
		//^^; 컨텐츠 리밋에 의해 지원 요청 버튼이 가려있다면 활성화처리를 하지 않는다.
		if (false == NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_GuildSupport_Work()) {
			// Unlike the per-building button, a content-limit or missing-headquarters exit here
			// leaves the support-all button's current visibility unchanged.
			return;
		}

		//^^; 본부가 건설된 상태여야만 활성화 하는 조건처리
		Building building = Common_Building_Manager.Get_UserBuilding_byUnique( 1400 );
		if(null == building) {
			return;
		}

		// While an all-support send is in progress the button stays hidden, which blocks a second
		// send.
		if(true == NrTSingleton<NewGuildManager>.Instance.IsNowSendAllSupport()) {
			m_arrCellData[building.Cellpos].m_BT_All_Support.gameObject.SetActive(false);
			return;
		}
		
		//^^; 지원 가능한 건물 수가 0 이라면 비 활성화
		int nSupportReqAbleCount = NrTSingleton<NewGuildManager>.Instance.GetSupportReqAbleCount();
		// A count of zero or below means no building can request support, so the button is hidden.
		if(nSupportReqAbleCount <= 0) {
			m_arrCellData[building.Cellpos].m_BT_All_Support.gameObject.SetActive(false);
			return;
		}

		//^^; 신입 기간이라면 활성화 하지 않는다.
		if (NrTSingleton<NewGuildManager>.Instance.IsNewbieMember(NrTSingleton<NrCharacterManager>.Instance.GetCharID())) {
			// Newbie members exit without touching the button, so its earlier state remains.
			return;
		}

		//^^; 건설 이펙트 중이라면 활성화 하지 않는다.
		BaseEffect beEffect = m_beEffect[building.Cellpos];
		// While the headquarters cell runs the "Fx_Completbuild_btn" effect, the support-all
		// button is hidden so it does not sit on top of that effect.
		if( beEffect != null && "Fx_Completbuild_btn" == beEffect.GetEffectKey() ) {
			m_arrCellData[building.Cellpos].m_BT_All_Support.gameObject.SetActive(false);
			return;
		}

		if (m_arrCellData[building.Cellpos].m_BT_All_Support.gameObject.activeSelf) {
			return;
		}

		m_arrCellData[building.Cellpos].m_BT_All_Support.gameObject.SetActive(true);
		// The button's data stores the headquarters cell position, not a building ID.
		m_arrCellData[building.Cellpos].m_BT_All_Support.data = building.Cellpos;
		m_arrCellData[building.Cellpos].m_BT_All_Support.Click = OnClick_AllSupport;
	}

	// Support 지원하기 버튼을 활성화 한다.
	public void Show_GuildAssistButton()
	{
		//^^; 컨텐츠 리밋에 의해 지원하기 기능이 꺼져있다면 활성화 하지 않는다.
		if (false == NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF)) {
			// A disabled cure-assist content limit leaves the assist button untouched.
			return;
		}

		//^^; 본부가 건설된 상태여야만 활성화 하는 조건처리
		Building building = Common_Building_Manager.Get_UserBuilding_byUnique( 1400 );
		if(null == building) {
			return;
		}

		//^^; 신입 기간이라면 패스
		if (false == NrTSingleton<NewGuildManager>.Instance.IsNewbieMember(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			//^^; 지원 가능한 건물 수가 0보다 크다면 비 활성화 처리
			int nSupportReqAbleCount = NrTSingleton<NewGuildManager>.Instance.GetSupportReqAbleCount();
			// For non-newbie members, any building still able to request support hides the assist
			// button. Newbies skip this check and fall through to the effect and request-count
			// checks.
			if(0 < nSupportReqAbleCount) {
				m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.SetActive(false);
				return;
			}
		}

		//^^; 건설 이펙트 중이라면 비 활성화 처리
		BaseEffect beEffect = m_beEffect[building.Cellpos];
		// The same completion-effect check as the support-all button applies here, on the
		// headquarters cell.
		if( beEffect != null && "Fx_Completbuild_btn" == beEffect.GetEffectKey() ) {
			m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.SetActive(false);
			return;
		}

		//^^; 내가 아닌 다른 길드 멤버중에 지원 요청한 멤버가 한명이라도 존재한다면 활성화 처리
		int nOtherRequestCount = NrTSingleton<NewGuildAssistManager>.Instance.GetOtherListCount();
		// Visibility then follows only whether other members have pending requests. The activeSelf
		// checks avoid calling SetActive when the state is already right.
		if (0 < nOtherRequestCount)
		{
			if (false == m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.activeSelf) {
				m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.SetActive(true);
			}
		}
		else
		{
			//^^; 지원 요청한 멤버가 없다면 비 활성화 처리
			if (m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.activeSelf) {
				m_arrCellData[building.Cellpos].m_BT_OkAssist.gameObject.SetActive(false);
			}
		}
	}

	//일반 작업 게이지 처리
	public void Set_NomalGage( int a_nNormalWork )
	{
		// The argument is a cell position. Zero or a negative value does nothing.
		if( a_nNormalWork > 0 )
		{
			// The building for this cell is used below without a null check.
			Building tempBuilding = Common_Building_Manager.Get_UserBuilding( a_nNormalWork );

			// Status 1 is construction, 2 is repair and 3 is upgrade. Any other status leaves
			// fWidthRate at 0, so the gauge shows full.
			long nNeedWorkTick = 0;
			long nTimePerTick = 0;
			float fWidthRate = 0.0f;

			//Buildintatus 1 -건설
			if( tempBuilding.BuildingStatus == 1 )
			{
				nNeedWorkTick = Territory_Total_Manager.Get_Instance().Get_Building_Time( tempBuilding.Building_Unique, tempBuilding.Level );
				nTimePerTick = Plugin_Common.Ticks_To_LossSecond( tempBuilding.BuildingTime );
				// The gauge ratio is the converted BuildingTime over the total time. For example,
				// 300 over 1200 gives 0.25, and the gauge below is set to 0.75.
				fWidthRate = (float)nTimePerTick / (float)nNeedWorkTick;
			}
			else if( tempBuilding.BuildingStatus == 2 ) //Buildintatus 2 -수리
			{
				// Repair takes a tenth of the current level's build time using integer division,
				// so 1205 becomes 120.
				nNeedWorkTick = Territory_Total_Manager.Get_Instance().Get_Building_Time( tempBuilding.Building_Unique, tempBuilding.Level ) / 10;
				nTimePerTick = Plugin_Common.Ticks_To_LossSecond( tempBuilding.BuildingTime );
				fWidthRate = (float)nTimePerTick / (float)nNeedWorkTick;
			}
			else if( tempBuilding.BuildingStatus == 3 ) //Buildintatus 3 -업그레이드
			{
				// An upgrade measures against the build time of the next level, Level + 1.
				nNeedWorkTick = Territory_Total_Manager.Get_Instance().Get_Building_Time( tempBuilding.Building_Unique, tempBuilding.Level + 1 );
				nTimePerTick = Plugin_Common.Ticks_To_LossSecond( tempBuilding.BuildingTime );
				fWidthRate = (float)nTimePerTick / (float)nNeedWorkTick;
			}

			// Layer 4 holds the work gauge. Set_SupportReqComplete also turns this layer off.
			SetShowLayer_SubDLG( a_nNormalWork, 4 , true );
			m_arrCellData[ a_nNormalWork ].m_pbWorkGage.value = 1f - fWidthRate;
			// The same converted value that drives the gauge is shown as the time text.
			m_arrCellData[ a_nNormalWork ].m_laWorkTime.text = Plugin_Common.TimeToText_Normal( nTimePerTick );
			m_arrCellData[ a_nNormalWork ].m_dtWorkIcon.spriteName ="Win_I_Build_ing";

			//군사시설일 경우 병력 텍스트를 숨긴다
			if ( m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Military ||
				 m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Hall_Of_Trial ||
				m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Training_Sword ||
				m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Training_Bow ||
				m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Training_BigArm ||
				m_arrCellData[ a_nNormalWork ].m_i16CellType == (int)eBUILD_TYPE.BT_Colosseum )
			{
				// For the six listed military and training cell types, the soldier name
				// background, name and number labels are hidden while work runs.
				m_arrCellData[a_nNormalWork].m_dtSolNameBG.gameObject.SetActive(false);
				m_arrCellData[a_nNormalWork].m_laSolName.gameObject.SetActive( false );
				m_arrCellData[a_nNormalWork].m_laSolNum.gameObject.SetActive( false );
			}

			//건물과 연결된 장수가 있을 경우 얼굴그림 표시
			if( 0 < tempBuilding.WorkGeneralID && null != m_arrCellData[ a_nNormalWork ].m_dtViewGeneral )
			{
				SetShowLayer_SubDLG( a_nNormalWork, 6, true );
				m_arrCellData[ a_nNormalWork ].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small( tempBuilding.WorkGeneralID );
				m_arrCellData[ a_nNormalWork ].m_dtViewGeneralBG.spriteName = m_arrCellData[ a_nNormalWork ].m_dtViewGeneralBG.spriteName;
				m_arrCellData[ a_nNormalWork ].m_dtViewGeneralBG.gameObject.SetActive( true );
				m_arrCellData[ a_nNormalWork ].m_dtViewGeneral.gameObject.SetActive( true );
			}
			else
			{
				//Hide처리
				SetShowLayer_SubDLG( a_nNormalWork, 6, false );
				if( null != m_arrCellData[ a_nNormalWork ].m_dtViewGeneral )
				{
					// When IsGeneralSet is false for the cell's building index, the stat detail
					// label is hidden as well. The portrait texture is still assigned even though
					// it stays inactive.
					if( Territory_Total_Manager.Get_Instance().IsGeneralSet( m_arrCellData[ a_nNormalWork ].m_nBD_Index ) )
					{
						m_arrCellData[ a_nNormalWork ].m_dtViewGeneralBG.gameObject.SetActive( false );
						m_arrCellData[ a_nNormalWork ].m_dtViewGeneral.gameObject.SetActive( false );
					}
					else
					{
						m_arrCellData[ a_nNormalWork ].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small( tempBuilding.WorkGeneralID );
						m_arrCellData[ a_nNormalWork ].m_dtViewGeneralBG.gameObject.SetActive( false );
						m_arrCellData[ a_nNormalWork ].m_dtViewGeneral.gameObject.SetActive( false );
						m_arrCellData[a_nNormalWork].m_laStatDetail.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public void ShowMGMGPay()
	{
		// The MGMG pay button always lives on cell 1's quest button.
		int nEffectCellPos = 1;

		UITextButton questButton = m_arrCellData[nEffectCellPos].m_btQuest;
		if( questButton == null )
		{
			return;
		}

		// The effect is created only once and cached in m_beJobPay with an infinite lifetime. The
		// ERES_MGMG_PAY layer is set only on that first creation.
		if( m_beJobPay == null )
		{
			Vector3 vNullPos = Vector3.zero;

			m_beJobPay = BaseEffectManager.GetInstance().CreateUnit( questButton.gameObject,
							questButton.gameObject,
							"fx_MGMG_btn", float.PositiveInfinity, vNullPos );

			m_arrCellData[nEffectCellPos].SetLayer( (int)eRES_COLLECT.ERES_MGMG_PAY , true );

			if( m_beJobPay != null )
			{
				m_beJobPay.SetZoomRate( 0.1f );
				m_beJobPay.SetLayer( (int)TsLayer.EFFECT_LOW );
			}
		}
		// Visibility and the Click handler are reapplied on every call, even when the effect
		// already exists.
		questButton.gameObject.SetActive( true );
		questButton.Click = OnClickMGMGPay;
	}
	public void InvisibleMGMGPay()
	{
		int nEffectCellPos = 1;

		UITextButton questButton = m_arrCellData[nEffectCellPos].m_btQuest;
		if( questButton == null )
		{
			return;
		}

		// Only the button is hidden. The effect cached in m_beJobPay is not destroyed.
		questButton.gameObject.SetActive( false );
	}

	// 완료 버튼
	void OnGetSolButton( UITextButton a_tObj )
	{
		// The button's data holds the cell position of the building.
		int nCellPos = (int)a_tObj.data;
		Building buildingSol = Common_Building_Manager.Get_UserBuilding( nCellPos );

		if( buildingSol == null )
		{
			Debug.Log( " ========================== DLG_Territory_Main -> OnGetSolButton() -> coludn't found user building, error cellpos = " + nCellPos );
			return;
		}

		// Buildings with unique 300 skip the readiness check. Every other building must pass
		// IsGetSoldier on its Make_Num, or notify text 2474 is shown and nothing is collected.
		bool bConscriptionComplete = buildingSol.Building_Unique != 300;

		if( bConscriptionComplete && ! Common_Building_Manager.IsGetSoldier( buildingSol.Make_Num ) )
		{
			// 먼저 추가된 시간이 아직 덜 지남
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify( "2474" );
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.INFO_MESSAGE );
			return;
		}

		MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "DOMESTIC", "CONSCRIPTION_COMPLETE" } );

		// The cell's effect is destroyed immediately and the slot cleared, so later checks see no
		// effect on this cell.
		if( m_beEffect[ (int)a_tObj.data ] != null )
		{
			m_beEffect[ (int)a_tObj.data ].SetDestroyTime( 0f );
			m_beEffect[ (int)a_tObj.data ] = null;
		}

		// Collection is requested only after the sound and effect cleanup. The collection button
		// is then hidden and layer 2 is shown.
		Common_Building_Manager.Get_Soldier( nCellPos );

		m_arrCellData[ (int)a_tObj.data ].m_btCollection.gameObject.SetActive( false );
		SetShowLayer_SubDLG( nCellPos, 2, true );
	}

	void OnGetForgeButton( UITextButton a_tObj )
	{
		// The cell's effect is cleared first, whichever completion path follows.
		if( m_beEffect[ (int)a_tObj.data ] != null )
		{
			m_beEffect[ (int)a_tObj.data ].SetDestroyTime( 0f );
			m_beEffect[ (int)a_tObj.data ] = null;
		}

        // While ForgeManager reports a reinforcement in progress, completion goes to the server as
        // an empty reinforce-complete packet. Otherwise forged items are collected for the cell.
        if (ForgeManager.IsReinforcing == true)
        {
            //강화 처리
            C2GS_ITEM_REINFORCE_WORK_COMPLETE_REQ reqComplete = new C2GS_ITEM_REINFORCE_WORK_COMPLETE_REQ();
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.C2GS_ITEM_REINFORCE_WORK_COMPLETE_REQ, reqComplete);
        }
        else
        {
            Common_Building_Manager.Get_Forge((int)a_tObj.data);
        }
	}

	void OnConfirmStaffOfficeButton( UITextButton a_tObj )
	{
		NrTSingleton<StaffOfficeManager>.Instance.ConfirmComplete();
	}

	void OnShowForge( UITextButton obj )
	{
		// Each dialog-opening handler below calls Set_Visible_Button, then records a Tapjoy
		// placement, before opening its dialog.
		Set_Visible_Button();

		NrTSingleton<TapjoyEventManager>.Instance.Placement("weapon_making");

		Forge_Dlg tDLG = MonoBehaviour_Singleton< UIMgr >.Instance.Open< Forge_Dlg >( (G_ID)( ( int )eDLG_DEFINE. F_FORGE ) );

        // The forge dialog receives three parallel arrays from ForgeManager: item uniques, counts
        // and make times.
        tDLG.SetItemData( ForgeManager.GetItemUniqueArr(), ForgeManager.GetItemCountArr(), ForgeManager.GetItemMakeTimeArr() );
	}

	void OnShowForgeReinforce(UITextButton obj)
	{
		Set_Visible_Button();

		Forge_Reinforce_Dlg tDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Forge_Reinforce_Dlg>((G_ID)((int)eDLG_DEFINE.F_FORGE_REINFORCE));
        tDLG.Init();
	}

	void OnShowTrade( UITextButton obj )
	{	
		Set_Visible_Button();

		NrTSingleton<TapjoyEventManager>.Instance.Placement("dock_trader");

		Trade_Dlg tDLG = MonoBehaviour_Singleton< UIMgr >.Instance.Open< Trade_Dlg >( ( G_ID )( ( int )eDLG_DEFINE.F_TRADE ) );
		tDLG.SetDlg( false );
	}

	public void OnClickExchange( UITextButton obj )
	{	
		Set_Visible_Button();


		NrTSingleton<TapjoyEventManager>.Instance.Placement("dock_exchange");

		Trade_ExchangeShop_Dlg tDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Trade_ExchangeShop_Dlg>((G_ID)((int)eDLG_DEFINE.F_TRADE_EXCHANGESHOP));
		if (tDLG != null)
		{
			NType.eITEM_EXCHANGE_CATEGORY_TYPE eCategory = NType.eITEM_EXCHANGE_CATEGORY_TYPE.eITEM_EXCHANGE_CATEGORY_EQUIPMENT;
			// The exchange shop is asked for its first page in the equipment category.
			tDLG.RequestFirstData(eCategory);
		}

	}

	void OnShowGoldGet( UITextButton obj )
	{
		Set_Visible_Button();


		NrTSingleton<TapjoyEventManager>.Instance.Placement("dock_treasure");

		Trade_CashStore_Dlg tDLG = MonoBehaviour_Singleton< UIMgr >.Instance.Open< Trade_CashStore_Dlg >( ( G_ID )( ( int )eDLG_DEFINE.F_TRADE_CASH_STORE ) );
		tDLG.SetData();
	}

	void OnShowDailyReward( UITextButton obj )
	{	
		Set_Visible_Button();


		NrTSingleton<TapjoyEventManager>.Instance.Placement("dock_book");

		Daily_Reward_Dlg TDLG = MonoBehaviour_Singleton< UIMgr >.Instance.Open< Daily_Reward_Dlg >( ( G_ID )( ( int )eDLG_DEFINE.F_DAILY_REWARD ) );
		// The button-click event trigger fires only when the dialog actually opened.
		if( TDLG != null )
		{
			TDLG.SetData();
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_MAIN_DLG, "BT_BuildingBtn1", null);
		}
	}

	void OnGetTimeRewardButton( UITextButton a_tObj )
	{
		if( m_beEffect[ (int)a_tObj.data ] != null )
		{
			m_beEffect[ (int)a_tObj.data ].SetDestroyTime( 0f );
			m_beEffect[ (int)a_tObj.data ] = null;
		}
		
		Common_Building_Manager.Get_TimeReward( (int)a_tObj.data );
	}

	void OnClickResearch( UITextButton obj )
	{	
		Set_Visible_Button();


		NrTSingleton<TapjoyEventManager>.Instance.Placement("study");

		DlgStaffOffice TDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgStaffOffice>((G_ID)((int)eDLG_DEFINE.F_STAFF_OFFICE));
		if (TDlg != null)
		{
			// The staff office opens on the magic research tab and is then shown explicitly.
			TDlg.SetData(Protocol.Plugin.Define.eSTAFF_OFFICE_TAB_TYPE.eSTAFF_OFFICE_TAB_MAGIC_RESCEARCH);
			TDlg.Show();

			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_MAIN_DLG, "BT_Research", null);
		}
	}

	void OnClickClosseumShow( UITextButton obj )
	{
	}

//callback
	public void OnUnLock( UITextButton obj )
	{
		// The button's data is used as the expansion index. Its required level is compared with
		// the level returned by Get_Building_Level(1).
		int nLockLimitLV = Territory_Total_Manager.Get_Instance().Get_Expansion_LimitLV( (int)obj.data );
		int nHQLV = Common_Building_Manager.Get_Building_Level( 1 );

		// If the level is high enough, the expansion dialog opens. Otherwise, with a limit of 10
		// and a level of 8, interface text 512 is shown with limitLv replaced by 10.
		if( nLockLimitLV <= nHQLV )
		{
			MsgBox_Texpansion_DLG tDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Texpansion_DLG>((G_ID)((int)eDLG_DEFINE.F_MSGBOX_EXPAN));

			if( tDLG != null )
			{
				tDLG.Data_Init( (int)obj.data );
			}
		}
		else
		{
			string strMessage = string.Empty;
			string strBuildingExpansions = NrTSingleton<TableText>.Instance.GetTextByInterface("512");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBuildingExpansions, "limitLv", nLockLimitLV);

			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.INFO_MESSAGE);
		}
	}

	public void Click_BT_SolRefuge( UITextButton obj )
	{
		NrTSingleton<TapjoyEventManager>.Instance.Placement("evac");

		MonoBehaviour_Singleton< UIMgr >.Instance.Open< Sol_Evacuate_DLG >( ( G_ID )( ( int )eDLG_DEFINE.F_SOL_EVC ) );
	}

	public void OnClickMGMGPay( UITextButton obj )
	{
		// This stays -1 only on the early exits, which return before any dialog is touched.
		int nClickJobOrderID = -1;

		NrMyCharInfo pMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if( pMyCharInfo == null )
		{
			return;
		}

		UserMGMGInfo pUserMGMGInfo = pMyCharInfo.GetUserMGMGInfo();
		if( pUserMGMGInfo == null )
		{
			return;
		}

		nClickJobOrderID = pUserMGMGInfo.MyJobID;

		// The dialog is loaded, given the job ID, and only then opened, so it has its data before
		// it shows.
		DLG_MsgBox_MGMG_Pay tDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Load<DLG_MsgBox_MGMG_Pay>((G_ID)((int)eDLG_DEFINE.F_MGMG_PAY));
		if( tDLG != null )
		{
			tDLG.SetData( nClickJobOrderID );
			tDLG.Open<DLG_MsgBox_MGMG_Pay>();
		}
	}

	//update
	private bool CheckUpdatePerTick( long a_lTick )
	{
		// m_nUpdateDelay holds the next tick at which work is allowed. At tick 1000 with a_lTick
		// 200, it becomes 1200, and a call at 1100 returns false.
		if( m_nUpdateDelay > Plugin_Common.GetTick() )
			return false;

		m_nUpdateDelay = (long)( Plugin_Common.GetTick() + a_lTick );

		return true;
	}

	public void Update()
	{
		// All periodic work runs only in the territory scene and stops while
		// TerritoryFreeBuildWait is active.
		if (Scene.IsCurScene(Scene.Type.TERRITORY))
		{
			if ( TerritoryFreeBuildWait.IsActive ) return;
			// The throttle is consumed before the build-loaded check. A pass spent while buildings
			// are still loading still pushes the next one 200 ticks ahead.
			if ( CheckUpdatePerTick( 200 ) == false ) return;
			if ( Common_Building_Manager.IsBuildLoaded == false ) return;
			
			// The checks run in this order on each allowed pass. They are independent calls
			// sharing the cell arrays of this dialog.
			CheckFactory();
			
			Show_Working();
			ShowCollectIcon();
		
			Set_Training_Sword_Work();
			Check_Ferry_Time();
			Check_BlackSmith();
			Check_Staff_Office();
			Check_Dock();
			Check_Diplomacy();
			Check_Daily_Reward();
			CheckInputForBuildingInfoTime();

			Check_GeneralOffice_Situation();

			Check_Colosseum_Possible();

			UpdateCheckInfo();
	
			Check_Pub_Situation();

			Set_Altar_Effect();

			//수거
			if( Common_Building_Manager.Get_CollectionSendListCount() > 0 )
			{
				// m_CollectCheckTime only grows on passes that get through the throttle, adding
				// that frame's deltaTime each time.
				if( m_CollectCheckTime > 3.0f )
				{
					m_CollectCheckTime = 0f;
					Common_Building_Manager.Building_Collection( Common_Building_Manager.Get_CollectionSendList( 0 ) );
				}
				m_CollectCheckTime += Time.deltaTime;
			}

			if(ferryManager != null)
				ferryManager.Update();
		}
	}

	public void Set_FreeComplete( int a_nCellpos )
	{
		// A missing cell is logged with the array length and the position, and nothing else is
		// changed.
		if (m_arrCellData[a_nCellpos] == null)
		{
			TsLog.LogError("Set_FreeComplete length:" + m_arrCellData.Length + " pos:" + a_nCellpos);
			return;
		}

		if( m_arrCellData[ a_nCellpos ].m_btFreeUP != null )
		{
			m_arrCellData[ a_nCellpos ].m_btFreeUP.gameObject.SetActive( false );
		}

		// The free-time layer is hidden together with the free upgrade button.
		SetShowLayer_SubDLG( a_nCellpos, (int)eRES_COLLECT.ERES_FREE_TIME , false );

		if( m_beEffect[ a_nCellpos ] != null )
		{
			m_beEffect[ a_nCellpos ].SetDestroyTime( 0f );
			m_beEffect[ a_nCellpos ] = null;
		}

		// The portrait is hidden only when it exists and has a texture.
		if( m_arrCellData[ a_nCellpos ].m_dtViewGeneral != null && null != m_arrCellData[ a_nCellpos ].m_dtViewGeneral.mainTexture )
		{
			m_arrCellData[ a_nCellpos ].m_dtViewGeneral.mainTexture = m_arrCellData[ a_nCellpos ].m_dtViewGeneral.mainTexture;
			m_arrCellData[ a_nCellpos ].m_dtViewGeneralBG.gameObject.SetActive( false );
			m_arrCellData[ a_nCellpos ].m_dtViewGeneral.gameObject.SetActive( false );
		}

		// Any upgrade effect tracked for this cell is destroyed and removed, so the dictionary
		// keeps no entry for a finished cell.
		if( m_sdBD_UpgradeEffect.ContainsKey( a_nCellpos ) )
		{
			m_sdBD_UpgradeEffect[ a_nCellpos ].SetDestroyTime( 0f );
			m_sdBD_UpgradeEffect.Remove( a_nCellpos );
		}
	}

	// Support 지원 요청 처리가 돌아왔을 때 버튼을 비 활성화 한다.
	public void Set_SupportReqComplete(long i64BuildingID)
	{
		// The button is found through the building's ID, because the server reply identifies the
		// building and not its cell.
		Building a_Building = Common_Building_Manager.Get_UserBuilding_byID(i64BuildingID);
		if (null == a_Building) {
			TsLog.LogError("Building is Null");
			return;
		}

		// Both the request button and layer 4 of the cell are turned off.
		m_arrCellData[a_Building.Cellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
		SetShowLayer_SubDLG(a_Building.Cellpos, 4 , false );
	}

	public void Init_Cell( int a_nCellPos )
	{
		// Resetting a cell first hides ERES_ALL and destroys its effect through OnDestroy rather
		// than a timed destroy.
		SetShowLayer_SubDLG( a_nCellPos, (int)eRES_COLLECT.ERES_ALL, false );

		if( m_beEffect[ a_nCellPos ] != null )
		{
			m_beEffect[ a_nCellPos ].OnDestroy();
			m_beEffect[ a_nCellPos ] = null;
		}

		// Every created layer from index 1 upward is hidden. Index 0 is skipped.
		for( int i=1 ; i < m_arrCellData[ a_nCellPos ].m_bCreateLayer.Length ; i++ )
		{
			bool bcreate = m_arrCellData[ a_nCellPos ].m_bCreateLayer[ i ];
			if( bcreate )
			{
				SetShowLayer_SubDLG( a_nCellPos, i, false );
			}
		}

		if( m_arrCellData[ a_nCellPos ].m_dtUpgradePossible != null )
		{
			m_arrCellData[ a_nCellPos ].m_dtUpgradePossible.gameObject.SetActive( false );
		}
	}

	public void SetShowLayer_SubDLG( int a_nCellpos, int a_nLayer, bool a_bShow )
	{
		// A null cell is ignored silently, unlike Set_FreeComplete, which logs it.
		if( m_arrCellData[ a_nCellpos ] == null )		return;

		// The cached mainBottom_dlg is refreshed only when the HUD and its bottom menu exist.
		// Otherwise the previous reference is kept.
		Hud_Dlg hud = MonoBehaviour_Singleton< UIMgr >.Instance.Get< Hud_Dlg >( ( G_ID )( DLG_KEY.F_HUD_MENU ) );
		if( hud != null && hud.bottomMenu != null )
			mainBottom_dlg = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);

		// The layer is toggled first. Only the menu and submenu layers then rebuild or clear
		// buildingMenu_List and push it to the bottom menu.
		m_arrCellData[ a_nCellpos ].SetLayer( a_nLayer, a_bShow);
		switch (a_nLayer)
		{
			case (int)eRES_COLLECT.ERES_MENU:
				if( a_bShow == true )
					SetMainMenu( m_arrCellData[ a_nCellpos ], m_arrCellData[ a_nCellpos ].m_i16CellType, a_nCellpos );
				else
					m_arrCellData[ a_nCellpos ].buildingMenu_List.Clear();

				// Hiding sends the cleared list, so the bottom menu empties along with the cell's
				// menu.
				if( mainBottom_dlg != null )
					mainBottom_dlg.SetBuildingMenu( m_arrCellData[ a_nCellpos ].buildingMenu_List );
				break;

			case (int)eRES_COLLECT.ERES_SUBMENU:
				if( a_bShow == true )
					SetSubMenu( m_arrCellData[ a_nCellpos ], m_arrCellData[ a_nCellpos ].m_i16CellType, a_nCellpos );
				else
					m_arrCellData[ a_nCellpos ].buildingMenu_List.Clear();

				if( mainBottom_dlg != null )
					mainBottom_dlg.SetBuildingMenu( m_arrCellData[ a_nCellpos ].buildingMenu_List );
				break;
		}
	}
}
