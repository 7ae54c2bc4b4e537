/*
 * Cell positions index m_arrCellData and m_beEffect, and each cell's UI is switched through
 * SetShowLayer_SubDLG by layer number, so these methods decide which layer of a territory cell
 * shows for each building kind and state. The Show_ helpers are per-building display routines, and
 * the On* handlers read the cell position back from the clicked button's data to open the matching
 * building dialog. Set_Training_Sword_Work walks every cell and sets the collect button, effect,
 * progress bar and general portrait of training-type buildings. Check_Ferry_Time finds and caches
 * the cell of function type 10 in ferry_CellPos, then switches that cell's layers and
 * select-button handler from Time_RewardManager state. OnTrainingButton reads hasPresetData and
 * presetData and clears them after one use.
 */
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using GAME;
using TNetSdk;
using UnityDefine;


public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	/// <summary>
	/// Shows layer 2, then the accel status icon with show set to true, then the level name; for a
	/// building in the FOUNDSOLDIER_MANAGEMENT classification that call can also turn layer 4 on.
	/// </summary>
	private void Show_Upgrade_Button( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;

		SetShowLayer_SubDLG( a_nCellPos, 2, true );	// 건물 정보를 보여준다.
		
		ShowAccelStatusIcon( a_nCellPos, true );
		
		m_arrCellData[ a_nCellPos ].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName( a_nCellPos );
	}
	
	
	/// <summary>
	/// Toggles up to three general slots; each group is touched only when its m_dt sprite exists,
	/// and its button and label are then switched with it.
	/// </summary>
	private void Show_GeneralChange_Button( int cellPos, bool show )
	{
        if (m_arrCellData[cellPos].m_dtGeneral != null)
        {
            m_arrCellData[cellPos].m_dtGeneral.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_btGeneralSet.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_laGeneralSet.gameObject.SetActive(show);
        }

		if(m_arrCellData[cellPos].m_dt2General != null)
		{
            m_arrCellData[cellPos].m_dt2General.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_bt2GeneralSet.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_la2GeneralSet.gameObject.SetActive(show);
		}
		
		if(m_arrCellData[cellPos].m_dt3General != null)
		{
            m_arrCellData[cellPos].m_dt3General.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_bt3GeneralSet.gameObject.SetActive(show);
            m_arrCellData[cellPos].m_la3GeneralSet.gameObject.SetActive(show);
		}
	}
	
	
	/// <summary>
	/// Same pattern as the upgrade view but with layer 3 and no accel icon.
	/// </summary>
	private void Show_Medicalcorps_Button( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;

		SetShowLayer_SubDLG( a_nCellPos, 3, true );	// 건물 정보를 보여준다.

		m_arrCellData[ a_nCellPos ].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName( a_nCellPos );
	}
	
	
	/// <summary>
	/// 업그레이드 가능시 표식을 변경해준다.
	/// </summary>
	public void ShowExtendBuilding(int cellPos , bool isShow)
	{
		// Cells without UI data are ignored entirely.
		if(m_arrCellData[cellPos] != null)
		{
			Building _building = Common_Building_Manager.Get_UserBuilding(cellPos);
			if(_building == null)
			{
				// An empty cell forces the marker off whatever the caller asked for.
				isShow = false;
			}
			
		    // SetActive and the sprite name run only when the marker's active state differs from
		    // the wanted one, so repeated calls with the same value do nothing.
		    if(m_arrCellData[cellPos].m_dtUpgradePossible != null && m_arrCellData[cellPos].m_dtUpgradePossible.gameObject.activeSelf != isShow)
			{
                m_arrCellData[cellPos].m_dtUpgradePossible.gameObject.SetActive(isShow);
				m_arrCellData[cellPos].m_dtUpgradePossible.spriteName = "Win_I_UpgradeOK";
			}
		}
	}
	
	
	/// <summary>
	/// Show AccelStatus Icon 
	/// </summary>
	public void ShowAccelStatusIcon (int cellPos, bool show)
	{
		// With m_bShowFunctionBtn false nothing is changed at all, not even hiding.
		if( !m_bShowFunctionBtn ) return;

		if(m_arrCellData[cellPos] != null)
		{
			Building _building = Common_Building_Manager.Get_UserBuilding(cellPos);
			// An empty cell returns before any layer is touched.
			if( _building == null) return;

            //foundsoldier management 건물이면...
            if (show && NrTSingleton<NrTableClassification>.Instance.IsInValue(eClassification.FOUNDSOLDIER_MANAGEMENT, _building.Building_Unique))
            {
                // Acceleration counts as running while EndAccelTime is later than the current
                // time; this branch is reached only when show is true and the building is in the
                // FOUNDSOLDIER_MANAGEMENT classification.
                if (_building.EndAccelTime > Plugin_Common.GetCurTime())
                {
                    // 치료 활성화
                    SetShowLayer_SubDLG(cellPos, 4, true);

                    // The cure button is hidden during acceleration.
                    if (m_arrCellData[cellPos].m_bt3Cure != null && m_arrCellData[cellPos].m_bt3Cure.gameObject.activeSelf == true)
                        m_arrCellData[cellPos].m_bt3Cure.gameObject.SetActive(false);

                    if (m_arrCellData[cellPos].m_dtWorkIcon != null)
                    {
                        m_arrCellData[cellPos].m_dtWorkIcon.spriteName = "Win_I_Fast_ing";
                    }
                }
                else
                {
                    // 비활성화 or 완료.
                    SetShowLayer_SubDLG(cellPos, 4, false);
                    // When acceleration has ended or never started, both layer 4 and layer 7 are
                    // turned off.
                    SetShowLayer_SubDLG(cellPos, 7, false);
                }
            }
            else
            {
                // 치료중 가속버튼을 안 보여준다.
                // 일단 캔슬 버튼을 비활성화.
                if (m_arrCellData[cellPos].m_btGetExcel != null)
                {
                    // Reached when show is false or the building is another kind; the GetExcel and
                    // TimeExcel buttons are hidden, each together with its label, only when the
                    // button exists.
                    m_arrCellData[cellPos].m_btGetExcel.gameObject.SetActive(false);
                    m_arrCellData[cellPos].m_laGetExcel.gameObject.SetActive(false);
                }

                if (m_arrCellData[cellPos].m_btTimeExcel != null)
                {
                    m_arrCellData[cellPos].m_btTimeExcel.gameObject.SetActive(false);
                    m_arrCellData[cellPos].m_laTimeExcel.gameObject.SetActive(false);
                }
            }
		}
	}
	
	
	private void Show_Training_Button( int a_nCellPos )
	{
		if(m_arrCellData[a_nCellPos] != null)
		{
			// Unlike Show_Upgrade_Button this sets the name before the layer and does not call
			// ShowAccelStatusIcon.
			m_arrCellData[a_nCellPos].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName(a_nCellPos);

			SetShowLayer_SubDLG(a_nCellPos, 2, true);
		}
	}

    private void Show_Working_Select_Type9(int a_nCellPos)
    {
        if( m_arrCellData[ a_nCellPos ] == null ) return;

        // Type9 and Type6 do the same thing: they only show layer 3.
        SetShowLayer_SubDLG( a_nCellPos, 3, true );	// 없는 경우만 살려주기.
    }

	private void Show_Working_Select_Type6( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;
		
		SetShowLayer_SubDLG( a_nCellPos, 3, true );	// 없는 경우만 살려주기.
	}
	
	/// <summary>
	/// PUB 이펙트처리
	/// </summary>
	/// <param name="a_nCellPos"></param>
	private void Show_Pub_Buttion( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;
		
		// Pub and colosseum both only show layer 2.
		SetShowLayer_SubDLG( a_nCellPos, 2, true );
	}
	
	/// <summary>
	/// 콜로세움 Effect 처리 
	/// </summary>
	private void Show_ColoSseum_Buttion( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;
		
		SetShowLayer_SubDLG( a_nCellPos, 2, true );
	}
	
	private void Show_BlackSmith_Button( int a_nCellPos , bool isWorking)
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;
		
		// The building is read before the isWorking check because both branches need it.
		Building _building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);

		if(isWorking == true)
		{
			// 제작이 끝나지 않았다.
			if(Plugin_Common.Is_End_Time(_building.BuildingTime) == false)
			{
				// When isWorking is true all three branches show layer 3, so the result does not
				// depend on the end time or on ForgeManager.IsReinforcing.
				SetShowLayer_SubDLG( a_nCellPos, 3, true );
			}
			// 장비를 강화중에 선택하면 끝난 상태라도 그 강화가 적용될때까지 나오게 되서.
			else if(ForgeManager.IsReinforcing)
			{
                                SetShowLayer_SubDLG( a_nCellPos, 3, true );
			}
			else
			{
				SetShowLayer_SubDLG(a_nCellPos, 3, true );
			}
		}
		else
		{
			// When not working, the cell goes to Select_BuildingUpgrade with the building's work
			// general ID.
			Select_BuildingUpgrade(_building.WorkGeneralID, a_nCellPos);
		}
	}
	
	//- 수송부는 수송이 동시에 가능하다.
	private void Show_Staff_Office_Button( int a_nCellPos , bool isWorking)
	{
		if( m_arrCellData[ a_nCellPos ] == null ) return;
		
		Building _building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		
		if(isWorking == true)
		{
			// 작업중.
			if(Plugin_Common.Is_End_Time(_building.BuildingTime) == false)
			{
				// While the work time is still running only layer 3 shows; once it has ended,
				// layer 4 is shown as well.
				SetShowLayer_SubDLG( a_nCellPos, 3, true );
			}
			else
			{
				SetShowLayer_SubDLG(a_nCellPos, 3, true );
				SetShowLayer_SubDLG(a_nCellPos, 4, true );
			}
		}
		else
		{
			// Same fallback as the blacksmith: non-working cells go to Select_BuildingUpgrade.
			Select_BuildingUpgrade(_building.WorkGeneralID, a_nCellPos);
		}
	}
	
	/// <summary>
	/// 상점  처리 
	/// </summary>
	/// <param name="a_nCellPos"></param>
	private void Show_Trade_Button( int a_nCellPos )
	{
		if( m_arrCellData[ a_nCellPos ] == null ) 
			return;
		
		// 본부 레벨체크 하고 부족하면 스위치를 보여준다.
        if( Common_Building_Manager.Get_UserBuilding(1).Level < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TERRITORY_SWITCH_ALTAR_LV) )
		{
			// 캐릭터 이미지 같이 보여준다.
			SetShowLayer_SubDLG(a_nCellPos , 3 , true); 
		}
		else
		{
			// 본부 레벨 조건을 만족하면 보이지 않게 처리해준다.
			SetShowLayer_SubDLG(a_nCellPos , 2 , true);  
		}

	}
	
	
	private void Show_Assist_Button(int a_nCellpos )
	{
        if( m_arrCellData[ a_nCellpos ] == null )
            return;

        // With the content enabled, layer 5 and the OK assist button are shown; otherwise only the
        // button is hidden and layer 5 is left as it was.
        if(NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF))
        {
            SetShowLayer_SubDLG(a_nCellpos, 5, true);
            m_arrCellData[a_nCellpos].m_BT_OkAssist.gameObject.SetActive(true);
        }
        else
        {
            m_arrCellData[a_nCellpos].m_BT_OkAssist.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// 건물 업그레이드 버튼 처리 
	/// </summary>
	/// <param name="obj"></param>
	private void OnUpgradeButton(UITextButton obj)
	{
		var btn = obj as UITextButton;
		// The button's data holds the cell position as a boxed int, set when the cell's buttons
		// were prepared.
		int cellpos = (int)btn.data;
		Building building = Common_Building_Manager.Get_UserBuilding(cellpos);
		
		if( building == null ) 
		{
			// An empty cell is logged and the click is ignored.
			TsLog.LogError("OnUpgradeButton {0} is null", cellpos);
			return;			
		}
		
		// A next index of 0 or less means the building has no further level.
		int nextIdx = Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(building.Building_Unique, building.Level);
		
		if( 0 >= nextIdx)
		{	//본부 레벨이 더 이상 업되지 않는다.
			
			var dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>( G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			// The notify text is set only when the dialog opened and IsVisible for
			// G_ID.NOTIFY_MESSAGE reports false.
			if(dlg != null && MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.NOTIFY_MESSAGE) == false)
				dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE , NrTSingleton<TableText>.Instance.GetTextByNotify("832"));
			
			return;
		}

        // ObjUpgrade carries the clicked button through the message box so OpenUpgradeDlg can read
        // the cell position back.
        ObjUpgrade upgr = new ObjUpgrade(obj, btn);
        // 가속시 확인창을 띄어준다.
        if (building.EndAccelTime > Plugin_Common.GetCurTime())
        {
            // While acceleration runs, a confirmation box is shown and OpenUpgradeDlg is passed to
            // it as the callback, with upgr as its object.
            string title = NrTSingleton<TableText>.Instance.GetText("Interface", "145");//"가속";
            string text = NrTSingleton<TableText>.Instance.GetText("MessageBox", "620");//"업그레이드를 진행중인 $NAME$이(가) 가속중입니다.\n업그레이드를 하려면 가속을 취소해야합니다.\n현재 $NAME$을(를) 가속중인 상태에서 시설을 선택하려면 가속을 취소하셔야합니다. [2]\n가속을 취소하시겠습니까?";

            string name = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(building.Building_Unique);

            // Replaces the NAME parameter in the message text with the building kind name.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text, text, "NAME", name);

            MsgBoxUI.Create(OpenUpgradeDlg, upgr, title, text, eMsgType.MB_OK_CANCEL);
        }
        else
        {
            // Without acceleration the upgrade dialog opens at once, with no message box passed.
            OpenUpgradeDlg(null, upgr);
        }

	}

    private void OpenUpgradeDlg(MsgBoxUI ui, object obj)
    {
        // The object is cast once here; later code reaches the cell position through u.btn.data.
        var u = obj as ObjUpgrade;

        if (obj != null)
        {
            DLG_Build_Upgrade dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<DLG_Build_Upgrade>(G_ID.BUILDING_UPGRADE_DLG);
            // InitData must run before Open so the dialog opens with the data of the clicked cell.
            dlg.InitData((int)u.btn.data);

            dlg.Open<DLG_Build_Upgrade>();
            // Set_Visible_Button runs after the dialog opens, refreshing this form's buttons.
            Set_Visible_Button();

            // Purpose : 문제 : Upgrade 버튼이 Level 버튼의 ActiveOn 예외하고 새로 버튼을 하나 더 만들어서
            // 버튼 ActiveOn의 판단의 기준을 본부 레벨로... @totorialUI.xml 에 id="Upgrade1"
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_MAIN, "BT_Upgrade1", u.btn.data);
        }
    }
	

/// <summary>
/// 상세보기 
/// </summary>
/// <param name="obj"></param>
	private void OnDetailButton(UITextButton obj)
	{
		var btn = obj as UITextButton;
        
		// Same load, init, open order as the upgrade dialog, but opened through the dialog's
		// container.
		DLG_Build_Detail dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<DLG_Build_Detail>(G_ID.BUILDING_DETAIL_DLG);
		dlg.InitData((int)btn.data);
		dlg.container.Open<DLG_Build_Detail>();
		// The detail click fires the same "BT_Upgrade1" tutorial trigger as the upgrade click.
		Set_Visible_Button();

        // Purpose : 문제 : Detail 버튼이 Level 버튼의 ActiveOn 예외하고 새로 버튼을 하나 더 만들어서
        // 버튼 ActiveOn의 판단의 기준을 본부 레벨로... @totorialUI.xml 에 id="Upgrade1"
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_MAIN, "BT_Upgrade1", btn.data);
	}
	
	/// <summary>
	/// 훈련 버튼 처리 
	/// </summary>
	/// <param name="obj"></param>
	private void OnTrainingButton(UITextButton obj)
	{
        // Plays the menu tab sound through the message handler before the dialog opens.
        GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "ETC", "MENU_TAB");

		var btn = obj as UITextButton;
		
		Building_Training_Sword_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING , string.Empty);
		if(dlg !=null)
		{
			// A stored preset is used only when hasPresetData is set and presetData is positive;
			// it is passed together with the button instead of the bare cell position.
			if( hasPresetData && presetData > 0 )
			{
				dlg.InitData( btn, presetData );
			}
			else
			{
                dlg.InitData((int)btn.data);
			}
		}
		
		// Refreshing and the tutorial trigger happen even when the training dialog failed to open.
		Set_Visible_Button();

        // Purpose : 문제 : Training 버튼이 Level 버튼의 ActiveOn 예외하고 새로 버튼을 하나 더 만들어서
        // 버튼 ActiveOn의 판단의 기준을 본부 레벨로... Training/Training_sword.xml에 id="BT_BuildingBtn2"
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.BUILDING_TRAINING_SWORD, "BT_BuildingBtn2", btn.data);

		// The preset is cleared after every click, so it applies to at most one opening of the
		// training dialog.
		hasPresetData = false;
		presetData = 0;
	}

	#region "BUILDING ACTION"
	
	private void Set_Training_Sword_Work()
	{
		Building building = new Building();
		int buildFunctionType = 0;
		// Every cell from 0 to m_nCellNum - 1 is checked; cells without valid data or without a
		// building are skipped.
		for( int i = 0; i < m_nCellNum; i++)
		{
			//#01. 건물이 존재하는지 아닌지 체크
			if(IsValidCellData(i) == false)
				continue;
			
			//#02. 건물의 정보 가져오기
			building = Common_Building_Manager.Get_UserBuilding(i);
			if(building == null)
			{
				continue;
			}
			
			//#03. 훈련소/수송부/마장이 아니면 포탈창이니 취소
			buildFunctionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
			// Only the five training function types and STAFF_OFFICE are handled; any other
			// building is left unchanged.
			if (buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_SWORDRANGE || 
				buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_SEIGE ||
				buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_CAVALRY ||
			    buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_BOWSOL  ||
			    buildFunctionType == (int)eFUNCTION_TYPE.STAFF_OFFICE ||
			    buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_BOWVERNICA)
			{
				//#4-1. 제작했던 병사가 없어서 다시 제작해야 하는 경우
				if(building.Make_Unique == 0 || building.Make_Num == 0)
				{
					// With nothing to collect (Make_Unique or Make_Num is 0), a leftover
					// "Training" effect is destroyed and the collect button is hidden.
					if(m_beEffect[i] != null)
					{
						// 완료시 생기는 이펙트는 제거.
						// 병력이 제조를 끝낸 상태
						if(m_beEffect[i].GetEffectKey().Contains("Training") == true)
						{
							m_beEffect[i].SetDestroyTime(0);
							m_beEffect[i] = null;
						
							m_arrCellData[i].m_btCollection.gameObject.SetActive(false);
						}
					}

                    //#4-2. zzz 이펙트 표시
                    //제조 대기 중일 때
                    if( m_arrCellData[i].m_bt2Collection != null
					 && Plugin_Common.Is_End_Time( Common_Building_Manager.Get_LastCollectTime( i ) )
					 && Plugin_Common.Is_End_Time( building.BuildingTime ) )
					{
						// The idle "Zzz" state needs the second collect button and needs both the
						// last collect time and the building time to have ended.
						Vector3 v3Pos = Vector3.zero;

						// A new Zzz effect is created when the cell has no effect, or when its
						// effect is not Zzz and no general is working; an existing Zzz effect is
						// kept.
						if( m_beEffect[ i ] == null 
						 || ( m_beEffect[ i ].GetEffectKey().Contains( "Zzz" ) == false && building.WorkGeneralID == 0 ) )
						{
							m_arrCellData[ i ].SetLayer( 5, true );
							// A lifetime of PositiveInfinity keeps the effect until it is
							// destroyed by SetDestroyTime(0) elsewhere in this loop.
							m_beEffect[ i ] = BaseEffectManager.GetInstance().CreateUnit( m_arrCellData[ i ].m_bt2Collection.gameObject, m_arrCellData[ i ].m_bt2Collection.gameObject, "Fx_Zzz", float.PositiveInfinity, v3Pos);
							m_beEffect[ i ].SetZoomRate(0.1f);
							m_beEffect[ i ].SetLayer((int)TsLayer.EFFECT_LOW);

							m_arrCellData[ i ].m_bt2Collection.gameObject.SetActive( true );
						}

						//#4-3. 훈련장군 표시 처리
						if(m_arrCellData[i].m_dtViewGeneral != null)
						{
							m_arrCellData[i].m_dtViewGeneral.mainTexture = m_arrCellData[i].m_dtViewGeneral.mainTexture;
                            m_arrCellData[ i ].m_dtViewGeneralBG.gameObject.SetActive( false );
                            m_arrCellData[ i ].m_dtViewGeneral.gameObject.SetActive( false );
						}

						// In the idle state the general portrait and layer 4 are hidden.
						SetShowLayer_SubDLG( i, 4, false );
					}
				}
				//#4-4. 제작한 병력이 있는 경우
				else 
				{
					//#4-4-1. 제작이 끝났으면 컨테이너를 그리지 않는다.
					if(Plugin_Common.Is_End_Time( Common_Building_Manager.Get_LastCollectTime( i ) ))
					{
						// Troops are ready to collect once the last collect time has ended: the
						// second button is hidden and the main collect button is wired to
						// OnGetSolButton for this cell.
						if( m_arrCellData[ i ].m_bt2Collection != null)
							m_arrCellData[ i ].m_bt2Collection.gameObject.SetActive( false );

						m_arrCellData[ i ].SetLayer( 5, true );
						m_arrCellData[ i ].m_btCollection.gameObject.SetActive( true );
						m_arrCellData[ i ].m_btCollection.data = building.Cellpos;
						m_arrCellData[ i ].m_btCollection.Click = OnGetSolButton;
						//#4-4-2. 이펙트 처리						
						Vector3 v3Pos = Vector3.zero;
						string keyName = "Fx_Training_btn";
						// The Training effect is created only when the cell has none or holds a
						// different one, so repeated refreshes do not stack effects.
						if(m_beEffect[ i ] == null || m_beEffect[i].GetEffectKey().Contains( "Training" ) == false)
						{
							m_beEffect[ i ] = BaseEffectManager.GetInstance().CreateUnit(	m_arrCellData[ i ].m_btCollection.gameObject, 
                                                                                            m_arrCellData[ i ].m_btCollection.gameObject, 
                                                                                            keyName, 
                                                                                            float.PositiveInfinity, 
                                                                                            v3Pos);
							m_beEffect[ i ].SetZoomRate(0.1f);
							m_beEffect[ i ].SetLayer((int)TsLayer.EFFECT_LOW);
						}

                        //#3. 무상을 처리해준다.
                        // in progress 의 경우는 pass
                        SetShowLayer_SubDLG( i, 4, false );

						//#4-4-3. 제작했던 장군 사진 지우기
						if(m_arrCellData[ i ].m_dtViewGeneral != null && lastTouchPressTime == 0)
						{
							m_arrCellData[i].m_dtViewGeneral.mainTexture = m_arrCellData[i].m_dtViewGeneral.mainTexture;
                            m_arrCellData[ i ].m_dtViewGeneralBG.gameObject.SetActive( false );
                            m_arrCellData[ i ].m_dtViewGeneral.gameObject.SetActive( false );
						}
						
						//#4-4-4. 보우 베르니카 훈련소가 아닐경우 제작 종료 처리.
						if(buildFunctionType != (int)eFUNCTION_TYPE.TRAINING_BOWVERNICA)
						{
                            // Every ready building except TRAINING_BOWVERNICA is passed to
                            // soldierAcademyManager.SetIdleRecruit.
                            soldierAcademyManager.SetIdleRecruit(building);
						}
					}
					// 제작중
					else
					{
						// In progress: the cancel layer 5 is hidden, and layers 4 and 6 are shown.
						SetShowLayer_SubDLG( i, 5, false );		// cancel button
						SetShowLayer_SubDLG( i, 4, true );
						SetShowLayer_SubDLG( i, 6, true );
						
						// 부모객체의 비표시가 하위의 모든 객체에 전파되지 않으므로 개별적으로 처리해준다.
						if( m_arrCellData[ i ].m_bt2Collection != null )
							m_arrCellData[ i ].m_bt2Collection.gameObject.SetActive( false );

						m_arrCellData[ i ].m_btCollection.gameObject.SetActive( false );
						// Hide버튼시 Event Handler를 끊어주고 다시 Show한다면, OnGetSolButton - BTN_GET.OnTrigger(G_ID.BUILDING_TRAINING_SWORD, "BT_BuildingBtn4"); - 하나에
						// 과도한 리소스가 투입되므로 볼때마다 Event Handler를 등록하는 것 방지함.
						m_arrCellData[ i ].m_btCollection.Click = null;

						// 완료시 이펙트는 제거.
						if( m_beEffect[ i ] != null)
						{
							// Any effect on the cell is destroyed while production runs.
							m_beEffect[ i ].SetDestroyTime(0);
							m_beEffect[ i ] = null;
						}
						
                        //#4-4-5. 진행바 처리
                        long makingTime = Common_Building_Manager.Get_MakingTime(i);
						long elapseTime = Plugin_Common.Ticks_To_LossSecond(building.LastCollectTime);
						
						// The gauge shows 1 minus elapseTime divided by makingTime; for example,
						// 150 over 600 gives 0.25 and a gauge of 0.75. Float division by a
						// makingTime of 0 gives infinity or NaN rather than an exception.
						float fRate = (float)elapseTime / (float)makingTime;

						m_arrCellData[ i ].m_pbWorkGage.value = 1 - fRate;
                        m_arrCellData[ i ].m_pbWorkGage.gameObject.SetActive( true );

						// Each training type gets its own work icon; STAFF_OFFICE reuses the siege
						// sprite.
						if(buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_SWORDRANGE)
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Footsol_ing";
						}
						else if(buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_BOWSOL)
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Bowsol_ing";
						}
						else if(buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_CAVALRY)
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Cavalrysol_ing";
						} 
						else if(buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_SEIGE)
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Siege_ing";
						}
						else if(buildFunctionType == (int)eFUNCTION_TYPE.STAFF_OFFICE)		// 수송부
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Siege_ing";
						}
						else if(buildFunctionType == (int)eFUNCTION_TYPE.TRAINING_BOWVERNICA)
						{
							m_arrCellData[i].m_dtWorkIcon.spriteName = "Win_I_Train_ing";
						}

						// The time label shows the same elapseTime value that feeds the gauge.
						m_arrCellData[ i ].m_laWorkTime.text = Plugin_Common.TimeToText_Normal(elapseTime);			

						string SoldierName = Base_Soldier_Manager.Get_Instance().Get_SolName ( (int)building.Make_Unique );
						m_arrCellData[i].m_laSolName.text = SoldierName;
						m_arrCellData[i].m_laSolNum.text = building.Make_Num.ToString(); 

						// 무상후 스킬을 쓰면 Data가 Hashtable에 다시 Add되므로 Exception
						if(building.WorkGeneralID > 0 && m_arrCellData[i].m_dtViewGeneral != null)
						{
							m_arrCellData[ i ].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(building.WorkGeneralID);
							m_arrCellData[ i ].m_dtViewGeneralBG.spriteName = m_arrCellData[ i ].m_dtViewGeneralBG.spriteName;
                            m_arrCellData[ i ].m_dtViewGeneralBG.gameObject.SetActive( true );
                            m_arrCellData[ i ].m_dtViewGeneral.gameObject.SetActive( true );
						}
					}
				}
			}
		}
	}

	public void Check_Ferry_Time()
	{
		Building building = new Building();
		int buildFunctionType = 0;
		
		// A ferry_CellPos of 0 means no cached cell, so the scan runs; the first building of
		// function type 10 is cached.
		if(ferry_CellPos == 0)
		{
			for( int i = 0; i < m_nCellNum; i++)
			{
				//#02. 건물의 정보 가져오기
				building = Common_Building_Manager.Get_UserBuilding(i);
				if(building == null)
				{
					continue;
				}
				
				//#03. 수송부 형태 가져오기 
				buildFunctionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
				if (buildFunctionType == 10)
				{
					ferry_CellPos = i;
					break;
				}
			}
		}
		else
		{
			// With a cached cell, only that cell's building is fetched again.
			building = Common_Building_Manager.Get_UserBuilding(ferry_CellPos);
		}
		
		// Because 0 doubles as "not found", a type-10 building at cell 0 also leads to this
		// return.
		if(ferry_CellPos == 0)
			return;   
	
		//#01. 건물이 존재하는지 아닌지 체크
		if(IsValidCellData(ferry_CellPos) == false)
			return;		
		
		if(Time_RewardManager.NeedSetting() == true)
		{
			// When Time_RewardManager asks for setting, the building's LastCollectTime is
			// overwritten from the reward's left time, converted to ticks.
			building.LastCollectTime = Plugin_Common.LossSecond_To_Ticks(Time_RewardManager.GetLeftTime());		
		}
		
		if(Time_RewardManager.IsEnd() == true)
		{
			// Once the reward has ended, layers 3 and 5 are hidden and a select click goes to
			// TimeRewardEndButton.
			SetShowLayer_SubDLG( ferry_CellPos, 3, false );
			SetShowLayer_SubDLG( ferry_CellPos, 5, false );
			
			m_arrCellData[ferry_CellPos].m_btSelect.data = ferry_CellPos;
			// Click is assigned rather than added to, so calling this repeatedly leaves one
			// handler on the button.
			m_arrCellData[ferry_CellPos].m_btSelect.Click = TimeRewardEndButton;			
		}
		else
		{
			// Before the end, layer 5 is shown and a select click opens the dialog through
			// OnOpenDlg.
			SetShowLayer_SubDLG( ferry_CellPos, 5, true );
			
			m_arrCellData[ferry_CellPos].m_btSelect.data = ferry_CellPos;
			m_arrCellData[ferry_CellPos].m_btSelect.Click = OnOpenDlg;			
		}		
	}
	
	#endregion
}
