/*
 * Handles the territory screen's per-building buttons: paying gold or using items to shorten
 * timers, confirming those spends through message boxes, collecting output with a burst effect,
 * swapping buildings with items, and choosing which button set a selected building shows. A cell
 * position taken from a clicked UITextButton's data identifies the building in every handler. For
 * message-box flows it is passed into Data_Init as an object and cast back to int in the OK
 * callback, which builds and sends one request packet. The handlers share the cell-indexed arrays
 * m_arrCellData and m_beEffect, plus the m_bShowFunctionBtn flag and the m_CollectCheckTime timer.
 * Each message-box flow calls Data_Init before container.Open, so the box has its callbacks and
 * payload before it is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Protocol;
using PROTOCOL;
using TNetSdk;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using Protocol.Plugin;
using UnityForms;

public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
    /// <summary>
    /// Offers a gold spend on a building. BuildingStatus above 0 sets up a building-time shorten,
    /// confirmed by On_OK (use type 1). Otherwise it sets up a cure-time shorten, confirmed by
    /// On_CureOk (use type 3). For example, status 0 leads to a request with ui8UstType 3 for this
    /// cell.
    /// </summary>
    void OnGoldUse_Cure(UITextButton obj)
    {
        UITextButton btn = obj;

        // The button's data must hold a boxed int; any other type throws on this cast. The value
        // is also used as an index into m_arrCellData, so it must be within that array's bounds.
        int nCellPos = (int)btn.data;
        
        // Sub-layer 3 of the cell is hidden only when the cell has a control, so the message box
        // is not shown on top of it.
        if (m_arrCellData[nCellPos] != null)
        {
            SetShowLayer_SubDLG(nCellPos, 3, false);
        }

        // Load gets the box without showing it; it is opened below only after Data_Init has set
        // its callbacks.
        Territory_MessageBox_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG);

        if (dlg != null)
        {
            Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);

            // The building is read without a null test, so this handler expects a building at the
            // cell.
            if (building.BuildingStatus > 0)
            {
                dlg.Data_Init(On_OK, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eBUILDING_TIME_SHORTEN);//최종 ok때 값을 넘김
                dlg.container.Open<Territory_MessageBox_DLG>();
            }
            else
            {
                dlg.Data_Init(On_CureOk, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eCURE_TIME_SHORTEN);//최종 ok때 값을 넘김
                dlg.container.Open<Territory_MessageBox_DLG>();
            }
        }

    }

    /// <summary>
    /// Offers a gold spend while a forge-type building is busy, after hiding the cell's sub-layers
    /// 3 and 6. A building still under construction (BuildingTime above 0) gets the building-time
    /// shorten. An idle building whose forge is reinforcing gets the immediate-reinforce box. Any
    /// other case gets the make-finish box confirmed by On_MakeOK.
    /// </summary>
    void OnGoldUse_Make(UITextButton obj)
    {
        UITextButton btn = obj;

        int nCellPos = (int)btn.data;

        if (m_arrCellData[nCellPos] != null)
        {
            SetShowLayer_SubDLG(nCellPos, 3, false);
            SetShowLayer_SubDLG(nCellPos, 6, false);
        }

        Territory_MessageBox_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG);

        if (dlg != null)
        {
            Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);

            // When the cell has no building, the loaded box is never opened.
            if (building != null)
            {
                if (0 < building.BuildingTime)
                {
                    dlg.Data_Init(On_OK, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eBUILDING_TIME_SHORTEN);
                }
                else
                {
                    if ( ForgeManager.IsReinforcing )
                    {
                        // The payload here is false, not the cell position;
                        // OnClickReinforceImmediately reads no payload and sends an empty request.
                        dlg.Data_Init(OnClickReinforceImmediately, false, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.ReinforceImmediately);
                    }
                    else
                    {
                        dlg.Data_Init(On_MakeOK, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eCURE_TIME_MAKE);//최종 ok때 값을 넘김
                    }
                }
                // A single Open serves all three Data_Init branches above.
                dlg.container.Open<Territory_MessageBox_DLG>();
            }
        }
    }

    /// <summary>
    /// Opens the time-cut item box for the building's ID when the cell has one. The button refresh
    /// and the tutorial event trigger run even when there is no building.
    /// </summary>
    private void OnClickUseItem_TimeCut(UITextButton obj)
    {
        TsLog.Log("OnClickUseItem_TimeCut");

        UITextButton btn = obj;

        int nCellPos = (int)btn.data;

        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);
        if (building != null)
        {
            DLG_MsgBox_TimeCut msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_TimeCut>(G_ID.DLG_MSGBOX_TIMECUT);
            if (msgBox != null)
            {
                msgBox.SetData(building.BuildingID);
            }
        }

        Set_Visible_Button();

        // Reports the click as "BT_BuildingBtn3" of the accelerate-cost dialog, with the cell
        // position, so event conditions that watch that button fire.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ACCELERATE_COST_DLG, "BT_BuildingBtn3", nCellPos);
    }

    /// <summary>
    /// Prices a gold acceleration and opens a buy box whose OK calls SendAccelBuilding with this
    /// cell position. It does nothing while an earlier acceleration is still running.
    /// </summary>
    private void OnClickUseGold_Accel(UITextButton obj)
    {
        TsLog.Log("OnClickUseGold_Accel");

        UITextButton btn = obj;
        int nCellPos = (int)btn.data;
        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);
        if (building == null)
        {
            TsLog.LogError("OnClickUseGold_Accel " + nCellPos + " is null");
            return;
        }

        // Blocks only when the acceleration end is strictly after now. For example, EndAccelTime
        // 1000 with current time 900 returns here, while EndAccelTime 1000 with current time 1000
        // goes on to the buy box.
        if (building.EndAccelTime > Plugin_Common.GetCurTime())
        {
            return;
        }

        int nNeedGold = Common_Building_Manager.GetBuildingAccelNeedGold(nCellPos);

        string strTitle = NrTSingleton<TableText>.Instance.GetText("MessageBox", "619");
        string strMessage = NrTSingleton<TableText>.Instance.GetText("MessageBox", "618");//건물 가속 메세지

        string kind = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(building.Building_Unique);

        // The message is passed together with the "NAME" key and the building kind name; the
        // replaced text comes back through the ref argument.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, new object[] { strMessage, "NAME", kind });

        MsgBox_Buy_Dlg msgBox_Buy = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG);
        msgBox_Buy.Set_TextMessage(strTitle, strMessage, nNeedGold);
        // The cell position travels boxed to SendAccelBuilding, which looks up the building again
        // when OK is pressed.
        msgBox_Buy.Set_BtnOkEvent(SendAccelBuilding, nCellPos);
    }

    /// <summary>
    /// Uses one acceleration item on the building. The item unique is fixed per building unique.
    /// When the player has none of that item, a notice and a fail sound play instead.
    /// </summary>
    private void OnClickUseItem_Accel(UITextButton obj)
    {
        TsLog.Log("OnClickUseItem_Accel");

        UITextButton btn = obj;
        int nCellPos = (int)btn.data;
        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);
        if (building == null)
        {
            TsLog.LogError("OnClickUseItem_Accel " + nCellPos + " is null");
            return;
        }

        // Any building unique other than the four listed keeps 0, and the lookup below is done
        // with that value.
        long nItemUnique = 0;

        if (building.Building_Unique == 1800)//철물공
        {
            nItemUnique = 700082;
        }
        else if (building.Building_Unique == 1900)//합숙소
        {
            nItemUnique = 700083;
        }
        else if (building.Building_Unique == 2200)//유소년 병학교
        {
            nItemUnique = 700084;
        }
        else if (building.Building_Unique == 2300)//중기병 병학교
        {
            nItemUnique = 700085;
        }

        Plugin_Item.GameItem CommonItem = Common_Item.GetItem(nItemUnique);
        // A missing entry and a count below 1 are treated alike, so an entry with count 0 still
        // shows the no-item notice.
        if (CommonItem == null || CommonItem.m_nNum < 1)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);//해당 아이템이 없습니다. 획득방법을 확인해주신후 다시 시도해주시기 바랍니다.
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            return;
        }

        // Spends exactly one item, targeted at the building's ID rather than its cell position.
        Common_Item.Item_Use_Target(CommonItem, 1, building.BuildingID);
    }

    /// <summary>
    /// Offers a gold spend for a staff-office research, after hiding the cell's sub-layers 3 and 6.
    /// A building still under construction gets the building-time shorten through On_OK. Otherwise
    /// the research-shorten box opens, confirmed by On_ResearchOK.
    /// </summary>
    void OnGoldUse_Research(UITextButton obj)
    {
        ///연구일때..
        UITextButton btn = obj;

        int nCellPos = (int)btn.data;


        if (m_arrCellData[nCellPos] != null)
        {
            SetShowLayer_SubDLG(nCellPos, 3, false);
            SetShowLayer_SubDLG(nCellPos, 6, false);
        }

        Territory_MessageBox_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG);

        if (dlg != null)
        {
            Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);

            // With no building at the cell, no box is opened.
            if (building != null)
            {
                if (0 < building.BuildingTime)
                {
                    dlg.Data_Init(On_OK, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eBUILDING_TIME_SHORTEN);//최종 ok때 값을 넘김
                    dlg.container.Open<Territory_MessageBox_DLG>();
                }
                else
                {
                    dlg.Data_Init(On_ResearchOK, nCellPos, On_NO, null, (int)btn.data, eTerritoryMsgBox_Type.eSTAFF_OFFICE_SHORTEN);//최종 ok때 값을 넘김
                    dlg.container.Open<Territory_MessageBox_DLG>();
                }
            }
        }
    }

    //건물가속을 서버로 보냄
    public void SendAccelBuilding(object obj)
    {
        // obj must be the boxed int cell position given to Set_BtnOkEvent. The building is fetched
        // again, so a building removed since the buy box opened is logged and nothing is sent.
        int nCellPos = (int)obj;

        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);
        TsLog.Log("SendAccelBuilding " + nCellPos);

        if (building == null)
        {
            TsLog.LogError("SendAccelBuilding " + nCellPos + " is null");
            return;
        }

        // The request carries the building ID and the building's current StartAccelTime.
        GS_BUILDING_ACCEL_SET_REQ protocol = new GS_BUILDING_ACCEL_SET_REQ();
        protocol.buildingID = building.BuildingID;
        protocol.startAccelTime = building.StartAccelTime;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BUILDING_ITEM_ACCEL_SET_REQ, protocol);
    }

    //각 실버골드 획득 메시지박스 UI 서버에 버튼값 보냄
    public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        // Sends the gold-use request with use type 1, used for building-time shortening. Only the
        // payload is read, and it must be the boxed cell position given to Data_Init.
        GS_TERRITORY_USE_GOLD_REQ protocol = new GS_TERRITORY_USE_GOLD_REQ();
        protocol.i32Cellpos = (int)a_oObject;
        protocol.ui8UstType = 1;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_TERRITORY_USE_GOLD_REQ, protocol);

    }

    /// <summary>
    /// Closes whichever territory message box UIMgr currently holds, found through UIMgr rather
    /// than through a_cthis. If none is loaded, nothing happens.
    /// </summary>
    public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        Territory_MessageBox_DLG msgbox_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG);

        if (msgbox_dlg != null)
        {
            msgbox_dlg.Close();
        }
    }

    /// <summary>
    /// Same request as On_OK, but with use type 2; the payload must again be a boxed int cell
    /// position.
    /// </summary>
    public void On_TrainingOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {

        GS_TERRITORY_USE_GOLD_REQ protocol = new GS_TERRITORY_USE_GOLD_REQ();
        protocol.i32Cellpos = (int)a_oObject;
        protocol.ui8UstType = 2;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_TERRITORY_USE_GOLD_REQ, protocol);
    }

    /// <summary>
    /// Same request with use type 3, used for cure-time shortening.
    /// </summary>
    public void On_CureOk(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        TsLog.LogError("On_CureOk");
        GS_TERRITORY_USE_GOLD_REQ protocol = new GS_TERRITORY_USE_GOLD_REQ();
        protocol.i32Cellpos = (int)a_oObject;
        protocol.ui8UstType = 3;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_TERRITORY_USE_GOLD_REQ, protocol);
    }

    /// <summary>
    /// All forge fields are read from ForgeManager when OK is pressed, so the request describes the
    /// forge's work at that moment, not when the box was opened. The payload is not read.
    /// </summary>
    public void On_MakeOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        PROTOCOL.GS_CHAR_FORGE_GOLD_MAKEEND_REQ protocol = new PROTOCOL.GS_CHAR_FORGE_GOLD_MAKEEND_REQ();
        protocol.data.soldierID = ForgeManager.GetSoldierID();
        protocol.data.workIndex = ForgeManager.GetWorkIndex();
        protocol.data.soldierInt = ForgeManager.GetSoldierInt();
        protocol.data.soldierPol = ForgeManager.GetSoldierPol();
        protocol.data.additionalItemCount = ForgeManager.GetAdditionalItemCount();
        protocol.data.useGoldIndex = ForgeManager.GetUseGoldIndex();
        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)ePACKET_ID.GS_CHAR_FORGE_GOLD_MAKEEND_REQ, protocol);
    }

    /// <summary>
    /// Sends the request with no fields set; the server is given nothing but the packet itself.
    /// </summary>
    public void OnClickReinforceImmediately(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        PROTOCOL.C2GS_IMMEDIATE_ITEM_REINFORCE_WORK_COMPLETE_REQ protocol = new PROTOCOL.C2GS_IMMEDIATE_ITEM_REINFORCE_WORK_COMPLETE_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject( (int)ePACKET_ID.C2GS_IMMEDIATE_ITEM_REINFORCE_WORK_COMPLETE_REQ, protocol);     
    }

    /// <summary>
    /// Reads the research state again at confirm time. If there is no research, or it is no longer
    /// working, nothing is sent, which covers research that finished while the box was open.
    /// </summary>
    public void On_ResearchOK(Territory_MessageBox_DLG a_cthis, object a_cObject)
    {
        StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();

        if (staffOfficeResearchWork == null || !staffOfficeResearchWork.IsWork())
        {
            return;
        }

        PROTOCOL.GAME.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ protocol = new PROTOCOL.GAME.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ();
        protocol.i64ResearchIDX = staffOfficeResearchWork.GetIdx();
        protocol.i64GeneralID = staffOfficeResearchWork.GetGeneralID();
        // The request is always sent with bIsOnProcess set to true.
        protocol.bIsOnProcess = true;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ, protocol);
    }

    /// <summary>
    /// Logs the click and, when the cell has no building, an error; it sends no request.
    /// </summary>
    private void OnClickCollect(UITextButton obj)
    {
        TsLog.Log("OnClickCollect");

        UITextButton btn = obj;
        int nCellPos = (int)btn.data;
        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);

        if (building == null)
        {
            TsLog.LogError("OnClickCollect " + nCellPos + " is null");
            return;
        }
    }

    /// <summary>
    /// Starts a resource collection on a cell. It refreshes the buttons and plays a burst effect on
    /// the cell's select button. It disables the collection button's collider, then queues the cell
    /// for sending, sending at once only when the queue was empty.
    /// </summary>
    public void OnCollect(int a_nCellpos)
    {
        Set_Visible_Button();

        //CollectDrag even on starting bombEffect
        if (m_beEffect[a_nCellpos] != null && m_beEffect[a_nCellpos].GetEffectKey().Contains("bomb"))
        {
            TsLog.LogWarning("CollectDrag {0}", a_nCellpos);
            return;
        }

        if (m_beEffect[a_nCellpos] != null)
        {
            // Any other effect on the cell ends at once (destroy time 0) and its slot is cleared,
            // so the creation step below runs.
            m_beEffect[a_nCellpos].SetDestroyTime(0.0f);
            m_beEffect[a_nCellpos] = null;
        }

		int nBD_Unique = Common_Building_Manager.Get_UseBuildingUnique(a_nCellpos);
		int nBD_Second = Common_Building_Manager.Get_Building_Level(a_nCellpos);

		string strBombObjname = string.Empty;

		Vector3 pos = Vector3.zero;
		
		long nMakeIndex = Territory_Total_Manager.Get_Instance().Get_MakeIndex(nBD_Unique, nBD_Second);

		// Only four make indices have an effect name; any other index leaves strBombObjname empty,
		// and that empty name is passed to CreateUnit as it is.
		switch (nMakeIndex)
		{
			case 600001:	strBombObjname = "Fx_Rice_bomb"; break;
			case 600011:	strBombObjname = "Fx_Wood_bomb"; break;
			case 600021: 	strBombObjname = "Fx_Copper_bomb"; break;
			case 600031:	strBombObjname = "Fx_Iron_bomb"; break;
		}

		pos = Vector3.zero;

		// Given the two checks above, the slot is always null here, so this branch always runs.
		if (m_beEffect[a_nCellpos] == null)
		{
			// bundles (make unit, load item effect, call attach and move ObjEffect)
			m_beEffect[a_nCellpos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[a_nCellpos].m_btSelect.gameObject, m_arrCellData[a_nCellpos].m_btSelect.gameObject, strBombObjname, 2f, pos);
			// The burst is shrunk to a 0.1 zoom rate and drawn on the low effect layer.
			m_beEffect[a_nCellpos].SetZoomRate(0.1f);
			m_beEffect[a_nCellpos].SetLayer(( int ) UnityDefine.TsLayer.EFFECT_LOW);
							
			// With its collider off, the collection button takes no more taps; nothing in this
			// method turns it back on.
			m_arrCellData[a_nCellpos].m_btCollection.gameObject.GetComponent<Collider>().enabled = false;
		}

        // The immediate send happens only for the first cell in an empty queue. For example,
        // collecting cell 5 with an empty queue sends it, resets m_CollectCheckTime and queues 5.
        // Collecting cell 7 next only appends it, giving [5, 7].
        if (Common_Building_Manager.Get_CollectionSendListCount() == 0)
        {
            Common_Building_Manager.Building_Collection(a_nCellpos);
            m_CollectCheckTime = 0.0f;
        }

        //뺏지 마십시요.
        Common_Building_Manager.Add_CollectionSendList(a_nCellpos);

    }

    /// <summary>
    /// Lets the player swap a building using an owned item. It rejects building unique 2000 when
    /// its level does not allow demolition, and buildings with no change entry. It gathers the
    /// player's function-41 items that this building's change entry accepts, then opens the change
    /// box with them. With no matching items, the no-item notice and fail sound play instead.
    /// </summary>
    private void OnClickBuildingChange(UITextButton obj)
    {
        Set_Visible_Button();

        int nCellPos = (int)obj.data;
        Building building = Common_Building_Manager.Get_UserBuilding(nCellPos);

        if (building == null)
        {
            UnityEngine.Debug.Log(" ============================= DLG_Territory_Main_Partial -> OnClickBuildingChange() -> selected building is null");
            return;
        }

        // Only building unique 2000 gets the level test; every other building skips it.
        if (building.Building_Unique == 2000 && false == Common_Building_Manager.IsDemolitionBarracks(building.Level))
        {
            string reason = NrTSingleton<TableText>.Instance.GetTextByNotify("2476");
            Main_UI_SystemMessage.ADDMessage(reason, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            return;
        }

        Item_BuildingChange itembuildingchange = NrTSingleton<Item_BuildingChange_Manager>.Instance.GetItem((int)building.Building_Unique);

        if (null == itembuildingchange)
        {
            return;
        }

        // 아이템 있는지 확인 해서 찾음
        List<Plugin_Item.GameItem> list_fromitem = Common_Item.GetItemByFunc(41);
        List<Plugin_Item.GameItem> list_ableitem = new List<Plugin_Item.GameItem>();

        // Keeps only items whose unique the change entry accepts, in the order the item list
        // returned them.
        for (int i = 0; i < list_fromitem.Count; i++)
        {
            if (true == itembuildingchange.IsAbleToUse(list_fromitem[i].m_lUnique))
            {
                list_ableitem.Add(list_fromitem[i]);
            }
        }

        // An empty source list also leaves the filtered list empty, so the second test alone
        // decides this branch.
        if ((list_fromitem.Count <= 0) || (list_ableitem.Count <= 0))
        {
            string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2448");     //2448	해당 아이템이 없습니다. 획득방법을 확인해주신후 다시 시도해주시기 바랍니다.
            Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            return;
        }

        DLG_MsgBox_BuildingChange dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DLG_MSGBOX_BD_CHANGE) as DLG_MsgBox_BuildingChange;
        if (dlg != null)
        {
            // The form is shown before SetUI fills it with the building ID and the accepted items.
            dlg.Show();
            dlg.SetUI(building.BuildingID, list_ableitem);
        }
    }

    /// <summary>
    /// Builds the selected cell's button set from the building's function type and timers. Most
    /// types show the name plate and then either the idle controls or the in-progress controls.
    /// Afterwards the cell's building menu goes to the bottom dialog and the selection effect is
    /// set. The building is read without a null test, so a building must exist at the cell.
    /// m_bShowFunctionBtn is set to true, and only the default case clears it.
    /// </summary>
    public void ShowFunctionButton(int a_nCellpos)
    {       
        Building building = Common_Building_Manager.Get_UserBuilding(a_nCellpos);
        int nFunctionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);

        m_bShowFunctionBtn = true;

        switch (nFunctionType)
        {
            case (int)eBUILDINGTYPE.BUILDINGTYPE_RICE:
                Show_Building_Name(a_nCellpos);

                // Is_End_Time on BuildingTime splits idle from under construction. The else-if
                // test is its exact opposite, so exactly one branch runs: idle goes through
                // Select_BuildingUpgrade, and construction shows the type-9 working controls.
                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_FORTRESS:

                Show_Building_Name(a_nCellpos);

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_WALL:
                Show_Building_Name(a_nCellpos);
                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_GATE:
                Show_Building_Name(a_nCellpos);
                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                    // Only gate buildings also get the assist button, and only when idle.
                    Show_Assist_Button(a_nCellpos);
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_FORGE:
                Show_Building_Name(a_nCellpos);

                // The forge counts as busy if any one of three things holds: a work index other
                // than -1, reinforcing, or construction not yet ended. Busy shows the working
                // blacksmith buttons; otherwise the idle ones show.
                if (ForgeManager.GetWorkIndex() != -1 || ForgeManager.IsReinforcing || !Plugin_Common.Is_End_Time(building.BuildingTime))
                {//철물공 작업 중.
                    Show_BlackSmith_Button(a_nCellpos, true);
                }
                else
                {//작업 중이 아니라면
                    Show_BlackSmith_Button(a_nCellpos, false);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_MARKET:
                Show_Building_Name(a_nCellpos);
                Show_Trade_Button(a_nCellpos);
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_WATCHTOWER:
                Show_Building_Name(a_nCellpos);
                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_STAFF_OFFICE:
                Show_Building_Name(a_nCellpos);

                StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
                if (staffOfficeResearchWork != null && true == staffOfficeResearchWork.IsWork())
                {
                    // With research in progress, the working button shows only while time remains.
                    // For example, complete time 1000 at current time 1200 gives -200, and no
                    // staff-office button is shown.
                    if (0 < staffOfficeResearchWork.GetCompleteTime() - Plugin_Common.GetCurTime())
                    {
                        Show_Staff_Office_Button(a_nCellpos, true);
                    }
                }
                else
                {
                    // With no research running, the button's working state follows the
                    // construction timer instead.
                    if (Plugin_Common.Is_End_Time(building.BuildingTime))
                    {
                        Show_Staff_Office_Button(a_nCellpos, false);
                    }
                    else
                    {
                        Show_Staff_Office_Button(a_nCellpos, true);
                    }
                }

                break;
            case (int)eBUILDINGTYPE.BUILDINGTYPE_UNDERGROUND_CITY:
                Show_Building_Name(a_nCellpos);
                // Both the collect timer and the build timer must have ended for the idle
                // controls. An assigned work general leads to BuildingUpgrade, and no general
                // shows the training button. A running timer of either kind shows the type-6
                // working controls.
                if (Plugin_Common.Is_End_Time(building.LastCollectTime) && Plugin_Common.Is_End_Time(building.BuildingTime))
                {
                    if (0 < building.WorkGeneralID)
                    {
                        BuildingUpgrade(a_nCellpos);
                    }
                    else
                    {
                        Show_Training_Button(a_nCellpos);
                    }
                }
                else if(false == Plugin_Common.Is_End_Time(building.BuildingTime))
                {
                    Show_Working_Select_Type6(a_nCellpos);
                }
                else if(false == Plugin_Common.Is_End_Time(building.LastCollectTime))
                {
                    Show_Working_Select_Type6(a_nCellpos);
                }
                break;
            case (int)eBUILDINGTYPE.BUILDINGTYPE_PUB:

                Show_Building_Name(a_nCellpos);
                Show_Pub_Buttion(a_nCellpos);

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_FIELD_TROOP:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_NAVAL_FORCE:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_HORSE_SOLDIER:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_SPEARMAN:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_BOW_CROSSBOW:
                Show_Building_Name(a_nCellpos);

                // Same timer rules as the underground city, but idle goes through
                // Select_BuildingUpgrade. The training event trigger fires only on that idle path.
                if (Plugin_Common.Is_End_Time(building.LastCollectTime)
                    && Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);

                    NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_SELECT_DLG, "TrainingFunction", null);
                }
                else if (false == Plugin_Common.Is_End_Time(building.BuildingTime))
                {//훈련
                    Show_Working_Select_Type6(a_nCellpos);
                }
                else if (false == Plugin_Common.Is_End_Time(building.LastCollectTime))
                {//생산
                    Show_Working_Select_Type6(a_nCellpos);
                }

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_FIREARMS:
                Show_Building_Name(a_nCellpos);

                // This case has two returns, one after BuildingUpgrade and one for medicine in
                // progress. Both leave before the bottom menu and the selection effect at the end
                // of this method are set.
                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    if (0 < building.WorkGeneralID)
                    {
                        BuildingUpgrade(a_nCellpos);
                        return;
                    }
                    else
                    {
                        // Returns when a medicine job has a total time but no complete time yet.
                        // For example, total 500 with complete time 0 shows nothing more.
                        if (0 < NrTSingleton<UserData>.Instance.Medi.GetTotalTime() && 0 >= NrTSingleton<UserData>.Instance.Medi.GetCompleteTime())
                        {
                            return;
                        }

                        // Reaching here with complete time 0 or less means total time is also 0 or
                        // less, so no job exists and the upgrade button shows.
                        if (NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() <= 0)
                        {//약제를 만들기 하지 않고 있을 때
                            Show_Upgrade_Button(a_nCellpos);
                        }
                        else if (NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() <= Plugin_Common.GetCurTime())
                        {//회수 가능
                            SendMediComplete();
                        }
                        else
                        {
                            Show_Medicalcorps_Button(a_nCellpos);
                        }
                    }
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {
                    Show_Working_Select_Type9(a_nCellpos);
                }

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_STONETHROWER:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_WALLENGINE:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_ARCHER_TOWER:
            case (int)eBUILDINGTYPE.BUILDINGTYPE_TRAP_BUILDING:
                Show_Building_Name(a_nCellpos);

                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);

                    //피기지병대 공장 훈련소 같은 경우 치료 버튼 제거
                    //병기 건물의 경우 Label_Cure 와 Cure 부터 뺍니다.

                    if (null != m_arrCellData[a_nCellpos].m_btCure)
                    {
                        m_arrCellData[a_nCellpos].m_btCure.gameObject.SetActive(false);
                    }

                    if (null != m_arrCellData[a_nCellpos].m_laCure)
                    {
                        m_arrCellData[a_nCellpos].m_laCure.gameObject.SetActive(false);
                    }
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_PRISONERWAGON:
                Show_Building_Name(a_nCellpos);

                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);

                    //병기 건물의 경우 Label_Cure 와 Cure 부터 뺍니다.
                    if (null != m_arrCellData[a_nCellpos].m_btCure)
                    {
                        // Same cure-control hiding as the siege-type buildings above, for the same
                        // idle path.
                        m_arrCellData[a_nCellpos].m_btCure.gameObject.SetActive(false);
                    }

                    if (null != m_arrCellData[a_nCellpos].m_laCure)
                    {
                        m_arrCellData[a_nCellpos].m_laCure.gameObject.SetActive(false);
                    }
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type9(a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_MONSTERWAGON:

                Show_Building_Name(a_nCellpos);

                if (Plugin_Common.Is_End_Time(building.BuildingTime))
                {//생산중도 건설중도 아니면

                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                else if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면        

                    // This type shows the type-6 working controls during construction, where most
                    // other types use type 9.
                    Show_Working_Select_Type6(a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_FIELD_MONSTER:
                Show_Building_Name(a_nCellpos);

                if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type6(a_nCellpos);
                }
                else
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_SETTLE:
                Show_Building_Name(a_nCellpos);

                if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type6(a_nCellpos);
                }
                else
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }
                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_BARRACKS:

                Show_Building_Name(a_nCellpos);

                if (!Plugin_Common.Is_End_Time(building.BuildingTime))
                {//건설중이라면
                    Show_Working_Select_Type6(a_nCellpos);
                }
                else
                {//생산중도 건설중도 아니면
                    Select_BuildingUpgrade(building.WorkGeneralID, a_nCellpos);
                }

                // The general-change button is shown with false in both states, after the timer
                // branch.
                Show_GeneralChange_Button(a_nCellpos, false);

                break;

            case (int)eBUILDINGTYPE.BUILDINGTYPE_ARENA:
                Show_Building_Name(a_nCellpos);
                // The arena opens its colosseum view straight away, with a null button argument.
                OnClickClosseumShow(null);
                break;

            default:
                // Unknown function types show nothing and clear the flag, but still reach the menu
                // and selection-effect steps below.
                m_bShowFunctionBtn = false;

                break;
        }
        // The cell's buildingMenu_List is handed to the bottom dialog only when that dialog
        // exists; the selection effect is set either way.
        CellControl cell = m_arrCellData[a_nCellpos];
        if (null != mainBottom_dlg)
            mainBottom_dlg.SetBuildingMenu(cell.buildingMenu_List);

        SetBuildingSelectEffect(a_nCellpos);
    }

    /// <summary>
    /// A positive work-general ID means a general is working on the building, so BuildingUpgrade
    /// runs. Zero or a negative value shows the plain upgrade button. For example, 0 leads to
    /// Show_Upgrade_Button.
    /// </summary>
    void Select_BuildingUpgrade(long workGeneralID, int a_nCellpos)
    {
        if (0 < workGeneralID)
        {
            BuildingUpgrade(a_nCellpos);
        }
        else
        {
            Show_Upgrade_Button(a_nCellpos);
        }
    }

    /// <summary>
    /// Turns on the cell's name layer (sub-layer 1) and writes the building's level name into it. A
    /// cell without a control is skipped.
    /// </summary>
    void Show_Building_Name(int a_nCellPos)
    {
        if (m_arrCellData[a_nCellPos] != null)
        {
            SetShowLayer_SubDLG(a_nCellPos, 1, true);
            m_arrCellData[a_nCellPos].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName(a_nCellPos); ;

        }
    }

    /// <summary>
    /// Shows or hides, according to isShow, the cell's info overlay: the name layer, the general
    /// layer and the general portrait. The name is refreshed each call. Layer 6 changes only when a
    /// general is set for the cell's building index. If the cell has no building, the method
    /// returns after the layers and skips the portrait.
    /// </summary>
    void Show_Territory_BuildingInfo(int a_nCellPos, bool isShow)
    {
        if (IsValidCellData(a_nCellPos))
        {
            SetShowLayer_SubDLG(a_nCellPos, 1, isShow);

            if (null != m_arrCellData[a_nCellPos].m_laBDName)
            {
                m_arrCellData[a_nCellPos].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName(a_nCellPos); ;
            }


            if (Territory_Total_Manager.Get_Instance().IsGeneralSet(m_arrCellData[a_nCellPos].m_nBD_Index))
            {
                SetShowLayer_SubDLG(a_nCellPos, 6, isShow);
            }

            Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);

            if (null == building)
            {
                return;
            }

            if (null != m_arrCellData[a_nCellPos].m_dtViewGeneral)
            {
                // The work general takes precedence over the assigned general. For example, work
                // ID 0 with assigned ID 12 shows the assigned general's portrait.
                if (0 < building.WorkGeneralID)
                {
                    m_arrCellData[a_nCellPos].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(building.WorkGeneralID);
                    m_arrCellData[a_nCellPos].m_dtViewGeneralBG.spriteName = m_arrCellData[a_nCellPos].m_dtViewGeneralBG.spriteName;
                    m_arrCellData[a_nCellPos].m_dtViewGeneralBG.gameObject.SetActive(isShow);
                    m_arrCellData[a_nCellPos].m_dtViewGeneral.gameObject.SetActive(isShow);
                    m_arrCellData[a_nCellPos].m_laStatDetail.gameObject.SetActive(isShow);
                }
                else if (0 < building.AssignGeneralID)
                {
                    m_arrCellData[a_nCellPos].m_dtViewGeneral.mainTexture = Common_General.Get_Portrait_Small(building.AssignGeneralID);
                    m_arrCellData[a_nCellPos].m_dtViewGeneralBG.spriteName = m_arrCellData[a_nCellPos].m_dtViewGeneralBG.spriteName;
                    m_arrCellData[a_nCellPos].m_dtViewGeneralBG.gameObject.SetActive(isShow);
                    m_arrCellData[a_nCellPos].m_dtViewGeneral.gameObject.SetActive(isShow);
                    m_arrCellData[a_nCellPos].m_laStatDetail.gameObject.SetActive(isShow);
                }
                else
                {
                    // With no general, the portrait, its background and the stat label are hidden
                    // even when isShow is true.
                    m_arrCellData[a_nCellPos].m_dtViewGeneralBG.gameObject.SetActive(false);
                    m_arrCellData[a_nCellPos].m_dtViewGeneral.gameObject.SetActive(false);
                    m_arrCellData[a_nCellPos].m_laStatDetail.gameObject.SetActive(false);
                }
            }


        }
    }
}
