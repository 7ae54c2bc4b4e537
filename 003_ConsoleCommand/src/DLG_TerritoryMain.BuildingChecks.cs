/*
 * Refreshes the territory screen's cells for the forge, staff office and dock, and drives the
 * daily-reward popups and the guild support buttons. Each Check_ method first finds its building's
 * cell by scanning the user buildings for a matching function type. It caches that index in a
 * field, where zero means not yet found. It then lets the building's manager sync its timers,
 * stops if the cell's UI data is not valid, and sets the cell's buttons, progress gauge, general
 * portrait, floating effect and factory state from the work state. The per-cell effect slots in
 * m_beEffect are shared by all states, so a branch removes an effect it no longer wants before
 * creating the one it needs. Check_Daily_Reward holds back the event trigger start until the main
 * frame has finished showing and both reward popups are marked shown, and Check_Diplomacy is
 * throttled by a tick timestamp.
 */
using UnityEngine;

using GameMessage;
using UnityForms;
using Protocol;
using Protocol.Plugin.Define;

using GAME;
using NGUI.Meshing;
using DG.Tweening;

using UnityDefine;


/// <summary>
/// 영지 메인
/// </summary>
public partial class DLG_TerritoryMain : Form , IUpdateable, IDragInertiaPanel
{
    /// <summary>
    /// Syncs ForgeManager's timers and gives the forge cell one of four looks: ready to collect, in
    /// progress, building timer running, or idle.
    /// </summary>
    public void Check_BlackSmith()
    {
        Protocol.Plugin.Define.Building blackBuilding = null;
        int iViewType = 0;

        // blacksmith_CellPos is both a cache and a found flag. Zero means not yet found, so the
        // scan runs. A forge at index 0 would store 0 again, be treated as not found, and the scan
        // would repeat on the next call.
        if (blacksmith_CellPos == 0)
        {
            for (int i = 0; i < m_nCellNum; i++)
            {
                blackBuilding = Common_Building_Manager.Get_UserBuilding(i);
                if (blackBuilding == null)
                {
                    continue;
                }
                // The function type looked up from the building's unique id decides what the
                // building is; the first cell whose type equals FORGE is taken.
                iViewType = Territory_Total_Manager.Get_Instance().Get_FunctionType(blackBuilding.Building_Unique);

                if (iViewType == (int)eBUILDINGTYPE.FORGE)
                {
                    blacksmith_CellPos = i;
                    break;
                }
            }
        }
        else
        {
            // On the cached path the building is fetched for the known cell without checking its
            // type again.
            blackBuilding = Common_Building_Manager.Get_UserBuilding(blacksmith_CellPos);
        }

        // Reached when the scan found no forge, so nothing is drawn and ForgeManager is left
        // untouched.
        if (blacksmith_CellPos == 0)
        {
            return;
        }

        // ForgeManager is told which cell holds the forge before its work state is queried below.
        ForgeManager.SetCellPos(blacksmith_CellPos);

        //  제조 모집이 끝난 상태이고 아직 모집중일 때.
        if (ForgeManager.NeedSettingItem())
        {
            //  강화 상태가 아니라면.
            if (!ForgeManager.IsReinforcing)
            {
                //  제작 완료 시간 맞춰준다.
                ForgeManager.SetMakeEndTick();
            }

            // 건물 클라이언트 끝난 시간값도 서버와 맞춰준다.
            blackBuilding.LastCollectTime = ForgeManager.ForgeWorkEndTime;

            // The time-cut message box is refreshed after the building's end time has been set to
            // the manager's end tick.
            DLG_MsgBox_TimeCut.DlgRefresh();


            // The current effect is destroyed and its slot cleared, so the null checks further
            // down create a fresh effect that fits the new state.
            if (m_beEffect[blacksmith_CellPos] != null)
            {
                m_beEffect[blacksmith_CellPos].SetDestroyTime(0.0f);
                m_beEffect[blacksmith_CellPos] = null;
            }
        }

        //  제조 상황이 바뀌었을 때.
        if (ForgeManager.NeedSettingResetTime())
        {
            //  새로고침 시간 초기화.
            ForgeManager.SetAutoRefreshTick();
        }

        // The manager syncing above runs even when the cell UI data is invalid; only the UI
        // updates below are skipped.
        if (!IsValidCellData(blacksmith_CellPos))
        {
            return;
        }

        //  강화하고 있거나, 아이템을 제조하고 있는 중.
        if (ForgeManager.IsReinforcing || ForgeManager.GetWorkIndex() != -1)
        {
            //  작업시간이 끝났나?
            if (Plugin_Common.Is_End_Time(ForgeManager.ForgeWorkEndTime))
            {
                // Work has finished: the collect button is shown, its data field carries the cell
                // index, and clicks go to OnGetForgeButton, while the idle button is hidden with
                // no handler.
                m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject.SetActive(true);
                m_arrCellData[blacksmith_CellPos].m_btCollection.data     = blacksmith_CellPos;
                m_arrCellData[blacksmith_CellPos].m_btCollection.Click    = OnGetForgeButton;

                m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_bt2Collection.Click = null;


                Vector3 vPos = Vector3.zero;

                // A new effect is made only when the slot is empty or its effect object has gone.
                // An effect that already exists is kept as is, even if IsReinforcing has changed
                // since it was made.
                if(m_beEffect[blacksmith_CellPos]==null || m_beEffect[blacksmith_CellPos].GetEffect()==null)
                {
                    string fxName = ForgeManager.IsReinforcing == true ? "Fx_Forge_btn2" : "Fx_Forge_btn";

                    // 이펙트가 여러번 중복으로 안나오도록 함
                    m_beEffect[blacksmith_CellPos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject, m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject, fxName, float.PositiveInfinity, vPos ) ;
                    m_beEffect[blacksmith_CellPos].SetLayer((int)TsLayer.EFFECT_LOW);
                    m_beEffect[blacksmith_CellPos].SetZoomRate(0.1f);
                    // The collect button's collider is enabled together with the effect creation,
                    // so this happens only on the call that makes a new effect.
                    m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject.GetComponent<Collider>().enabled = true;
                }
                //지원버튼 비활성
                m_arrCellData[blacksmith_CellPos].m_BT_GuildSupportReq.gameObject.SetActive(false);

                // The general portrait and its background are hidden once the work is ready to
                // collect.
                m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.gameObject.SetActive(false);


                // The INFO sub layer is hidden while collection is pending and shown again by the
                // in-progress branch.
                SetShowLayer_SubDLG(blacksmith_CellPos, (int)CELLSHOW.INFO, false);


                
                if (factoryManager != null)
                {
                    // factoryManager may be null. The forge's factory goes IDLE once the work is
                    // ready to collect.
                    factoryManager.SetFactoryState(eBUILDINGTYPE.FORGE, FactoryManager.eFactoryState.IDLE);
                }

            }


            else
            {
                // Work still running: the INFO layer is shown, both buttons are hidden with no
                // handlers, and any effect is destroyed, because no effect is wanted during
                // progress.
                SetShowLayer_SubDLG(blacksmith_CellPos, (int)CELLSHOW.INFO, true);

                m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_btCollection.Click = null;

                if (m_beEffect[blacksmith_CellPos]!=null)
                {
                    m_beEffect[blacksmith_CellPos].SetDestroyTime(0.0f);
                    m_beEffect[blacksmith_CellPos] = null;
                }


                m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_bt2Collection.Click = null;


                // lTime is the remaining time up to ForgeWorkEndTime. Dividing it by
                // ForgeWorkDuringTime gives the share still left, and the gauge shows 1 minus that
                // share. For example, 600 left of 2400 gives 0.25 and a gauge of 0.75. The ratio
                // only makes sense if both values use the same unit.
                long lTime  = Plugin_Common.Ticks_To_LossSecond(ForgeManager.ForgeWorkEndTime);
                 float fTime = (float)lTime/(float)ForgeManager.ForgeWorkDuringTime;

                 m_arrCellData[blacksmith_CellPos].m_pbWorkGage.value    = (1.0f- fTime);
				 m_arrCellData[blacksmith_CellPos].m_dtWorkIcon.spriteName = "Win_I_Forge_ing";
                 m_arrCellData[blacksmith_CellPos].m_laWorkTime.text     = string.Format( Plugin_Common.TimeToText_Normal(lTime));
                
                // Reinforcing shows the output equipment name and hides the count. Producing shows
                // the item name and the summed count for the working soldier id. Each asks for a
                // guild support button with its own support type.
                if (ForgeManager.IsReinforcing)
                { 
                    // 강화.
                    m_arrCellData[blacksmith_CellPos].m_laSolName.text      = ForgeManager.ReinforceOutputEquipName;
                    m_arrCellData[blacksmith_CellPos].m_laSolNum.gameObject.SetActive(false);
                    Show_GuildSupportButton(blackBuilding, NEWGUILD.NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_FORGE_REINFORCE);
                }
                else
                {
                    // 제조.
                    m_arrCellData[blacksmith_CellPos].m_laSolName.text      = Item_Total_Manager.Get_Instance().GetItemNameByItemID(ForgeManager.GetWorkItemUnique());
                    m_arrCellData[blacksmith_CellPos].m_laSolNum.text       = ForgeManager.GetWorkItemCountSum(ForgeManager.GetSoldierID()).ToString();
                    Show_GuildSupportButton(blackBuilding, NEWGUILD.NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_FORGE_PRODUCE);
                }


                
                if (m_arrCellData[blacksmith_CellPos].m_dtViewGeneral != null)
                {
                    // The portrait and its background are shown only when the cell has a general
                    // view object.
                    long skillID = ForgeManager.IsReinforcing ? ForgeManager.ReinforceGeneralId : ForgeManager.GetSoldierID() ;
                    m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(skillID);

                    m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.spriteName = m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.spriteName;
                     m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.gameObject.SetActive(true);
                     m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.gameObject.SetActive(true);
                }


                
                if (factoryManager != null)
                {
                    // The forge's factory state is WORK for as long as the timer runs.
                    factoryManager.SetFactoryState(eBUILDINGTYPE.FORGE, FactoryManager.eFactoryState.WORK);
                }



            }
        }

        else 
        {
            // With no work in progress, a BuildingTime that has not ended means the building's own
            // timer is still running. Labels and buttons are hidden, and the return skips the idle
            // look below.
            if (!Plugin_Common.Is_End_Time(blackBuilding.BuildingTime))
            {
                SetShowLayer_SubDLG(blacksmith_CellPos, (int)CELLSHOW.INFO, true);


                m_arrCellData[blacksmith_CellPos].m_btCollection.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_btCollection.Click = null;

                m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_bt2Collection.Click = null;

                m_arrCellData[blacksmith_CellPos].m_laSolName.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_laSolNum.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_dtSolNameBG.gameObject.SetActive(false);



                // A portrait is shown only when the building status is COLLECT_WAIT, and it uses
                // the building's WorkGeneralID rather than ForgeManager's ids.
                if (m_arrCellData[blacksmith_CellPos].m_dtViewGeneral != null && blackBuilding.BuildingStatus == (byte)eBUILDSTATE.COLLECT_WAIT)
                {
                    long skillID = blackBuilding.WorkGeneralID;
                    m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(skillID);

                    m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.spriteName = m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.spriteName;
                     m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.gameObject.SetActive(true);
                     m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.gameObject.SetActive(true);
                }

                if (factoryManager != null)
                {
                    // STOP is set only in this branch, while the building timer runs.
                    factoryManager.SetFactoryState(eBUILDINGTYPE.FORGE, FactoryManager.eFactoryState.STOP);
                }




                return;
            }


            // Idle forge: the INFO layer is hidden and the idle button is shown with no click
            // handler.
            SetShowLayer_SubDLG(blacksmith_CellPos, (int)CELLSHOW.INFO, false);


            m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject.SetActive(true);
            m_arrCellData[blacksmith_CellPos].m_bt2Collection.Click         = null;

            // The portrait, its background and the stat detail label are hidden only when the cell
            // has a general view object.
            if (m_arrCellData[blacksmith_CellPos].m_dtViewGeneral != null)
            {
                m_arrCellData[blacksmith_CellPos].m_dtViewGeneralBG.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_dtViewGeneral.gameObject.SetActive(false);
                m_arrCellData[blacksmith_CellPos].m_laStatDetail.gameObject.SetActive(false);

            }





            Vector3 vPos = Vector3.zero;
            

            // The Zzz effect is attached to the idle button only when the slot is empty or its
            // effect object has gone.
            if (m_beEffect[blacksmith_CellPos]==null || m_beEffect[blacksmith_CellPos].GetEffect()==null)
            {
                m_beEffect[blacksmith_CellPos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject, m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject, "Fx_Zzz", float.PositiveInfinity, vPos );
                m_beEffect[blacksmith_CellPos].SetZoomRate(0.1f);
                m_beEffect[blacksmith_CellPos].SetLayer((int)TsLayer.EFFECT_LOW);                
                // Disabling the collider stops the idle button from taking clicks, matching its
                // null Click handler.
                m_arrCellData[blacksmith_CellPos].m_bt2Collection.gameObject.GetComponent<Collider>().enabled = false;
            }

            if (factoryManager != null)
            {
                // The forge reports IDLE both when it has no work and when finished work is
                // waiting to be collected.
                factoryManager.SetFactoryState(eBUILDINGTYPE.FORGE, FactoryManager.eFactoryState.IDLE);
            }


        }
    }

    /// <summary>
    /// Follows the same pattern as Check_BlackSmith for the staff office. It finds and caches the
    /// STAFF cell, reads the research work from StaffOfficeManager, and sets the cell to finished,
    /// idle or in progress. A final block overrides all of that while the building timer still
    /// runs. Its effects are made by MakeInstantEffect and removed by key through
    /// RemoveInstantEffect, so removal must use the same key string as creation.
    /// </summary>
    public void Check_Staff_Office()
    {
        Protocol.Plugin.Define.Building staffBuilding = null;
        int iViewType = 0;

        // Zero means not yet found here too, with the same index-0 behaviour as the forge scan.
        if(staffOffice_CellPos == 0)
        {
            for(int i = 0; i < m_nCellNum; i++)
            {
                staffBuilding = Common_Building_Manager.Get_UserBuilding(i);

                if(staffBuilding == null)
                {
                    continue;
                }

                iViewType = Territory_Total_Manager.Get_Instance().Get_FunctionType(staffBuilding.Building_Unique);

                if(iViewType == (int)eBUILDINGTYPE.STAFF)
                {
                    staffOffice_CellPos = i;
                    break;
                }
            }
        }
        else
        {
            staffBuilding = Common_Building_Manager.Get_UserBuilding(staffOffice_CellPos);
        }

        if(staffOffice_CellPos == 0)
        {
            return;
        }

        NrTSingleton<StaffOfficeManager>.Instance.SetCellPos(staffOffice_CellPos);

        bool     bIsWork     = false;
        long    lLeftTime   = -1;
        long    lTotalTime  = 0;
        long    lGeneralID  = 0;
        

        // With no work object, lLeftTime stays -1, which falls into the idle branch rather than
        // the progress one.
        StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
        if(work != null)
        {
            bIsWork         = work.IsWork();
            // The remaining time is the completion time minus the current time. A negative value
            // means the research is past its end. Zero still counts as in progress, where the
            // gauge reads full.
            lLeftTime       = work.GetCompleteTime() - Plugin_Common.GetCurTime();
            lTotalTime      = work.GetTotalTime();
            lGeneralID      = work.GetGeneralID();
        }

        // The cell position and work values are handed over and read before this check, so they
        // update even when the cell UI is invalid.
        if(!IsValidCellData(staffOffice_CellPos))
        {
            return;
        }
        // A negative lLeftTime covers both finished research and no work at all. bIsWork splits
        // these into the confirm button look and the idle Zzz look.
        if(lLeftTime < 0)
        {
            SetShowLayer_SubDLG(staffOffice_CellPos, (int)CELLSHOW.INFO, false);
            SetShowLayer_SubDLG(staffOffice_CellPos, (int)CELLSHOW.RESET, true);
            if(bIsWork)
            {
                m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject.SetActive(true);            
                m_arrCellData[staffOffice_CellPos].m_btCollection.Click         = OnConfirmStaffOfficeButton;
                m_arrCellData[staffOffice_CellPos].m_btCollection.data          = staffOffice_CellPos;

                if(m_beEffect[staffOffice_CellPos] != null)
                {
                    // An effect with any other key is removed by its own key first, so the
                    // research button effect can take the slot.
                    if(m_beEffect[staffOffice_CellPos].GetEffectKey() != "Fx_Research_btn")
                    {
                        BaseEffectManager.GetInstance().RemoveInstantEffect(m_beEffect[staffOffice_CellPos].GetEffectKey());
                        m_beEffect[staffOffice_CellPos] = null;
                    }
                }

                if(m_beEffect[staffOffice_CellPos]==null || m_beEffect[staffOffice_CellPos].GetEffect()==null)
                {
                    Vector3 vPos = Vector3.zero;
                    m_beEffect[staffOffice_CellPos] = BaseEffectManager.GetInstance().MakeInstantEffect("Fx_Research_btn", "Fx_Research_btn", m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject, float.PositiveInfinity, vPos);
                    m_beEffect[staffOffice_CellPos].SetZoomRate(0.1f);                    
                    m_beEffect[staffOffice_CellPos].SetLayer((int)TsLayer.EFFECT_LOW);
                    m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject.GetComponent<Collider>().enabled = true;
                }

                m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject.SetActive(false);
                m_arrCellData[staffOffice_CellPos].m_bt2Collection.Click        = null;
                // Finished research closes the staff office sub dialogs and the message box; these
                // calls repeat on every check for as long as the research stays finished.
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_ARTS));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_DOCU));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_INTER));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_INTERIOR));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_MSGBOX));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_WALL));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_WINDOW));
                NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)FormsManager.MAKE32(PopupType.DLG_STAFF_OFFICE_ZOOM));
            }
            else
            {
                //NGUI 이펙트가 복사본 공유로 인해 Mask정보가 엉키는 문제가 있어 강제로 이펙트 변경
                if (m_beEffect[staffOffice_CellPos] != null) {
                    // Only a Fx_Research_btn effect is removed here. Any other key, such as
                    // Fx_Zzz, is kept and reused by the check below.
                    if (m_beEffect[staffOffice_CellPos].GetEffectKey() == "Fx_Research_btn") {
                        BaseEffectManager.GetInstance().RemoveInstantEffect("Fx_Research_btn");
                        m_beEffect[staffOffice_CellPos] = null;
                    }
                }

                if (m_beEffect[staffOffice_CellPos]==null || m_beEffect[staffOffice_CellPos].GetEffect()==null)
                {
                    Vector3 vPos = Vector3.zero;
                    m_beEffect[staffOffice_CellPos] = BaseEffectManager.GetInstance().MakeInstantEffect("Fx_Zzz", "Fx_Zzz", m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject, float.PositiveInfinity, vPos ) ;
                    m_beEffect[staffOffice_CellPos].SetZoomRate(0.1f);
                    m_beEffect[staffOffice_CellPos].SetLayer((int)TsLayer.EFFECT_LOW);
                    // The idle button's collider is turned off, so the button only carries the Zzz
                    // effect and takes no clicks.
                    m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject.GetComponent<Collider>().enabled = false;
                }
            }

            // Once the building timer has ended, the portrait is hidden. When no research is
            // waiting, the idle button takes the collect button's place.
            if(Plugin_Common.Is_End_Time(staffBuilding.BuildingTime))
            {
                if(m_arrCellData[staffOffice_CellPos].m_dtViewGeneral != null)
                {
                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneral.mainTexture = m_arrCellData[staffOffice_CellPos].m_dtViewGeneral.mainTexture;

                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneralBG.gameObject.SetActive(false);
                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneral.gameObject.SetActive(false);
                }

                if(!bIsWork)
                {
                    m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject.SetActive(false);
                    m_arrCellData[staffOffice_CellPos].m_btCollection.Click         = null;
                    m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject.SetActive(true);
                    m_arrCellData[staffOffice_CellPos].m_bt2Collection.Click        = null;
                }
            }
        }
        else
        {
            // Research in progress: the INFO and PERIOD layers are shown, a Zzz effect is removed,
            // and both buttons are hidden with no handlers.
            SetShowLayer_SubDLG(staffOffice_CellPos, (int)CELLSHOW.INFO, true);
            SetShowLayer_SubDLG(staffOffice_CellPos, (int)CELLSHOW.PERIOD, true);

            if (m_beEffect[staffOffice_CellPos] != null)
            {
                if (m_beEffect[staffOffice_CellPos].GetEffectKey() == "Fx_Zzz")
                {
                    BaseEffectManager.GetInstance().RemoveInstantEffect("Fx_Zzz");
                    m_beEffect[staffOffice_CellPos] = null;
                }
            }
            m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject.SetActive(false);
            m_arrCellData[staffOffice_CellPos].m_btCollection.Click         = null;
            m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject.SetActive(false);
            m_arrCellData[staffOffice_CellPos].m_bt2Collection.Click        = null;


            // Gauge math matches the forge. For example, 300 s left of 1200 s gives 0.25, so the
            // gauge reads 0.75. A zero total time would divide by zero.
            long lTime   = lLeftTime;
            float fTime  = (float)lTime / (float)lTotalTime;


            m_arrCellData[staffOffice_CellPos].m_dtWorkIcon.spriteName = "Win_I_Magnifier_ing";
            m_arrCellData[staffOffice_CellPos].m_pbWorkGage.value    = (1.0f - fTime);
            m_arrCellData[staffOffice_CellPos].m_laWorkTime.text     = string.Format(Plugin_Common.TimeToText_Normal(lLeftTime));

            m_arrCellData[staffOffice_CellPos].m_laResearchName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1823");
            // The portrait is set only for a positive general id. Zero, which is the default when
            // no work object exists, leaves the view as it was.
            if(0 < lGeneralID)
            {
                if(m_arrCellData[staffOffice_CellPos].m_dtViewGeneral != null)
                {
                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(lGeneralID);

                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneralBG.spriteName = m_arrCellData[staffOffice_CellPos].m_dtViewGeneralBG.spriteName;
                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneralBG.gameObject.SetActive(true);
                    m_arrCellData[staffOffice_CellPos].m_dtViewGeneral.gameObject.SetActive(true);
                }
            }
        }

        // Runs after either branch. While the building timer has not ended, the research labels,
        // both keyed effects and both buttons are cleared, overriding whatever was set above.
        if(!Plugin_Common.Is_End_Time(staffBuilding.BuildingTime))
        {
            SetShowLayer_SubDLG(staffOffice_CellPos, (int)CELLSHOW.INFO, true);

            m_arrCellData[staffOffice_CellPos].m_laResearchName.gameObject.SetActive(false);
            m_arrCellData[staffOffice_CellPos].m_dtResearchBG.gameObject.SetActive(false);

            //NGUI 이펙트가 복사본 공유로 인해 Mask정보가 엉키는 문제가 있어 강제로 이펙트 변경
            if (m_beEffect[staffOffice_CellPos] != null)
            {
                if (m_beEffect[staffOffice_CellPos].GetEffectKey() == "Fx_Research_btn")
                {
                    BaseEffectManager.GetInstance().RemoveInstantEffect("Fx_Research_btn");
                    m_beEffect[staffOffice_CellPos] = null;
                }
            }

            // Checked a second time because the slot may hold Fx_Zzz instead of Fx_Research_btn;
            // each key is removed separately.
            if (m_beEffect[staffOffice_CellPos] != null)
            {
                if (m_beEffect[staffOffice_CellPos].GetEffectKey() == "Fx_Zzz")
                {
                    BaseEffectManager.GetInstance().RemoveInstantEffect("Fx_Zzz");
                    m_beEffect[staffOffice_CellPos] = null;
                }
            }
            m_arrCellData[staffOffice_CellPos].m_btCollection.gameObject.SetActive(false);
            m_arrCellData[staffOffice_CellPos].m_btCollection.Click = null;

            m_arrCellData[staffOffice_CellPos].m_bt2Collection.gameObject.SetActive(false);
            m_arrCellData[staffOffice_CellPos].m_bt2Collection.Click = null;
        }
    }

    /// <summary>
    /// Finds and caches the DOCK cell, lets TradeManager reset its refresh tick, keeps a reward
    /// effect on the select button, and sets the daily-reward and cash gold buttons.
    /// </summary>
    public void Check_Dock()
    {
        Protocol.Plugin.Define.Building dockBuilding = null;
        int iViewType = 0;

        if(dock_CellPos == 0)
        {
            for(int i = 0; i < m_nCellNum; i++)
            {
                dockBuilding = Common_Building_Manager.Get_UserBuilding(i);

                if(dockBuilding == null)
                {
                    continue;
                }

                iViewType = Territory_Total_Manager.Get_Instance().Get_FunctionType(dockBuilding.Building_Unique);

                if(iViewType == (int)eBUILDINGTYPE.DOCK)
                {
                    dock_CellPos = i;
                    break;
                }
            }
        }
        else
        {
            dockBuilding = Common_Building_Manager.Get_UserBuilding(dock_CellPos);
        }

        if(dock_CellPos == 0)
        {
            return;
        }

        // TradeManager's refresh tick is reset whenever it reports the need, before the UI
        // validity check.
        if(TradeManager.NeedSettingResetTime())
        {
            TradeManager.SetAutoRefreshTick();
        }

        if(!IsValidCellData(dock_CellPos))
        {
            return;
        }

        // Fx_Reward is made once, on the select button, and made again only if its slot or effect
        // object is lost; this overload takes no duration.
        if(m_beEffect[dock_CellPos]==null || m_beEffect[dock_CellPos].GetEffect()==null)
        {
            Vector3 vPos = Vector3.zero;
            m_beEffect[dock_CellPos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[dock_CellPos].m_btSelect.gameObject,"Fx_Reward",vPos ) ;
            m_beEffect[dock_CellPos].SetZoomRate(0.1f);
            m_beEffect[dock_CellPos].SetLayer((int)TsLayer.EFFECT_LOW);
        }
        //도시 레벨 미달이면 무조선 받을 수 없음
        if (Common_Building_Manager.Get_UserBuilding(1).Level < COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVENT_11_USELEVEL))
        {
            // Below the EVENT_11_USELEVEL level of the building in cell 1, the RESET layer is
            // hidden and the free button loses its handler, but its active state is left as it
            // was.
            SetShowLayer_SubDLG(dock_CellPos, (int)CELLSHOW.RESET, false);
            //버튼 이벤트 핸들러 제거
            m_arrCellData[dock_CellPos].m_btFreeUP.Click        = null;
        }
        else if (!Daily_RewardManager.GetIsTodayCheckEnd())
        {
            // The daily check is not done today: the RESET layer, the quest mark and the free
            // button are shown, and the button opens the reward through OnShowDailyReward.
            SetShowLayer_SubDLG(dock_CellPos, (int)CELLSHOW.RESET, true);

            m_arrCellData[dock_CellPos].m_dtQuest7.gameObject.SetActive(true);
            m_arrCellData[dock_CellPos].m_btFreeUP.gameObject.SetActive(true);

            m_arrCellData[dock_CellPos].m_btFreeUP.Click    = OnShowDailyReward;
        }
        else
        {
            // Already checked today: the mark and the button are hidden and the handler cleared,
            // while the RESET layer keeps whatever state it had.
            m_arrCellData[dock_CellPos].m_dtQuest7.gameObject.SetActive(false);
            m_arrCellData[dock_CellPos].m_btFreeUP.gameObject.SetActive(false);
            m_arrCellData[dock_CellPos].m_btFreeUP.Click    = null;
        }

        // 캐시골드보상관련 거점상인
        m_arrCellData[dock_CellPos].m_dt2Quest7.gameObject.SetActive(NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.ExistReceiveItem());

        // 느낌표 유무에 따른

        if(m_arrCellData[dock_CellPos].m_dt2Quest7.gameObject.activeSelf)
        {
            // The second free button follows the activeSelf of the cash store mark set just above,
            // so both reflect ExistReceiveItem.
            m_arrCellData[dock_CellPos].m_bt2FreeUP.gameObject.SetActive(true);
            m_arrCellData[dock_CellPos].m_bt2FreeUP.Click = OnShowGoldGet;            
        }
        else
        {
            m_arrCellData[dock_CellPos].m_bt2FreeUP.gameObject.SetActive(false);
            m_arrCellData[dock_CellPos].m_bt2FreeUP.Click = null;
        }
    }


    /// <summary>
    /// Opens the daily attendance popup, then the Christmas event popup, and starts the action
    /// trigger once both are marked shown. Until the main frame has finished showing, it only
    /// records that a trigger start is pending.
    /// </summary>
    public void Check_Daily_Reward()
    {
        // The building in cell 1 is required because its level gates the rewards.
        if (Common_Building_Manager.Get_UserBuilding(1) == null)
        {
            return;
        }

        if (ShowFormBehaviour.mainFrameShowEnd)
        {
            //도시 레벨 미달이면 무조선 뜨지 않게 함
            if (Common_Building_Manager.Get_UserBuilding(1).Level < COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVENT_11_USELEVEL))
            {
                // Below the required level no popup is needed: the flag is set, and any pending
                // trigger start runs at once instead of waiting for the popups.
                bDontNeedOpenDailyReward = true;
                if (bNeedActionTriggerStart)
                {
                    DailyRewardAfterWork();
                }
                return;
            }

            // The flag set by an earlier below-level call marks the daily popup as shown, so a
            // later call with enough level does not open it.
            if (bDontNeedOpenDailyReward)
            {
                Daily_RewardManager.SetShowEnd(true);
            }
            //출석체크?
            if (!Daily_RewardManager.GetIsTodayCheckEnd() && !Daily_RewardManager.GetShowEnd())
            {
                // The dialog is opened only when it is not already visible, so repeated calls do
                // not reopen it; SetData fills it after Open returns.
                if (!MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.DAILY_REWARD_DLG))
                {
                    Daily_Reward_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Daily_Reward_Dlg>(G_ID.DAILY_REWARD_DLG, string.Empty);
                    dlg.SetData();
                }
            }
            else
            {
                // Already checked today or already shown: it is marked shown so the event step can
                // go on.
                Daily_RewardManager.SetShowEnd(true);
            }

            //이벤트 출석체크?

            //일반 출석에서 보여졌고 관련이벤트가 계속 중이면
            if (!Christmas_Daily_RewardManager.IsDataSetEnd())
            {
                //데이터셋이 끝나지 않았으면 Done 조건문 진행 안함
            }
            else if (Daily_RewardManager.GetShowEnd()
                && NrTSingleton<EventManager>.Instance.IsDoing(Christmas_Daily_RewardManager.GetEventCode())
                && !Christmas_Daily_RewardManager.IsFailed()
                && !Christmas_Daily_RewardManager.GetIsTodayCheckEnd()
                && !Christmas_Daily_RewardManager.GetShowEnd())
            {
                // The event popup is shown only after the daily popup is done, the event code is
                // running, and the event data has neither failed nor been checked or shown.
                ShowChristmasEvent();
            }
            else if (Daily_RewardManager.GetShowEnd())
            {
                // When the event does not apply it is marked shown, so the trigger step is not
                // blocked. While the event data is still loading, neither branch runs and the
                // trigger waits.
                Christmas_Daily_RewardManager.SetShowEnd(true);
            }

            if(Daily_RewardManager.GetShowEnd() && Christmas_Daily_RewardManager.GetShowEnd() && bNeedActionTriggerStart)
            {
                // Both popups are done and a start is pending: the action trigger starts, and
                // DailyRewardAfterWork clears the pending flag so it runs only once.
                DailyRewardAfterWork();
            }
        }
        else
        {
            // The main frame is still showing, so only the pending trigger start is recorded.
            bNeedActionTriggerStart = true;
        }
    }

    /// <summary>
    /// Starts the dungeon action trigger and clears bNeedActionTriggerStart, so callers guarded by
    /// that flag run it once for each pending request.
    /// </summary>
    public void DailyRewardAfterWork()
    {
        EventTriggerDungeonManager.Instance.ActionTrigger_Start();
        bNeedActionTriggerStart = false;
    }

    /// <summary>
    /// Updates the all-guild support and guild assist buttons for the building with unique 1400, at
    /// most once per 500-tick window.
    /// </summary>
    public void Check_Diplomacy()
    {
        if(m_nAllGuildSupportCheckTime > Plugin_Common.GetTick())
        {
            return;
        }

        // The next allowed check is the current tick plus 1000/2 = 500; earlier calls return at
        // the top.
        m_nAllGuildSupportCheckTime = Plugin_Common.GetTick() + (1000/2);
        Protocol.Plugin.Define.Building dockBuilding = Common_Building_Manager.Get_UserBuilding_byUnique(1400);

        if(dockBuilding == null)
        {
            return;
        }

        // The building's Cellpos indexes m_arrCellData, so it is checked before use.
        if(!IsValidCellData(dockBuilding.Cellpos))
        {
            return;
        }

        // While the building timer runs, only the all-support button is hidden. Once the timer has
        // ended, both buttons are handled by Show_AllGuildSupportButton and
        // Show_GuildAssistButton.
        if(!Plugin_Common.Is_End_Time(dockBuilding.BuildingTime))
        {
            m_arrCellData[dockBuilding.Cellpos].m_BT_All_Support.gameObject.SetActive(false);
        }
        else
        {
            Show_AllGuildSupportButton();
			Show_GuildAssistButton();
		}
    }
}
