/*
 * Handles incoming server packets about generals and the time shop. Each static handler first
 * reads its header struct from the NkDeserializePacket, and list-type replies then read that many
 * more records from the same packet in order, so the reads must follow the header exactly. On
 * success the handlers update the shared NrCharacterManager singleton (generals, stats,
 * sub-generals, the player's time-shop list) and then refresh whichever dialogs are open, fetched
 * through UIMgr, Hud_Dlg or FormsManager and skipped when null. On failure most handlers post a
 * system message with the raw result code, and some re-enable the button or flag of the dialog
 * that sent the request. A result of zero, or eRESULT.SUCC, means success throughout, and the
 * debug logs print only when the inspector's auth-level check passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GAME;
using Protocol;
using Protocol.Plugin.Define;
using UnityForms;
using UnityDefine;

namespace PROTOCOL
{
    partial class NrReceiveGame
    {
        #region GENERAL
        #region BATCH
        /// <summary>
        /// 부장 모집 가챠 결과
        /// </summary>
        /// <param name="kDeserializePacket"></param>
        public static void GS_GENERAL_RECRUIT_GACHA_ACK(NkDeserializePacket kDeserializePacket)
        {
            // The header is read first. The general records for a successful result follow it in
            // the same packet and are read only inside the success branch.
            PROTOCOL.GAME.GS_GENERAL_RECRUIT_GACHA_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_RECRUIT_GACHA_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_RECRUIT_GACHA_ACK>();

            if (NrDebugInspector.IsAuthLevel(31))
            {
                Debug.Log("--- NrReceiveGame_General.cs -- GS_GENERAL_RECRUIT_GACHA_ACK -- Result -- " + kRecv.Result + " -- " + System.Environment.TickCount);
            }

            // 부장 모집 상점 다이얼로그에 가지고 있는 기존 정보 갱신.
            Store_Dlg kStoreDlg = UIMgr.Instance.Get<Store_Dlg>(G_ID.STORE_DLG, string.Empty);

            // UI 조작시 발동하는 '쓸데없는 딴지' 방지용.
            if (kStoreDlg != null)
            {
                // Re-enabled before the result is checked, so the store dialog can be closed again
                // after a success or a failure.
                kStoreDlg.SetEnableCloseButton(true);
            }

            // Every value other than SUCC falls to the default branch.
            eRESULT eResult = (eRESULT)kRecv.Result;

            switch (eResult)
            {
                case eRESULT.SUCC:
                    {
                        // 슈퍼레어리티 결과.
                        bool bSuperOOR = false;
                        // 부장 데이터 파싱.
                        NrGeneral.DB_General[] akGeneralDB = new NrGeneral.DB_General[kRecv.general_cnt];


                        // One DB_General record is read for each recruited general, in the order
                        // the server wrote them. ComposeGID and evolutionExp are parallel arrays
                        // indexed by the same i. ComposeGID -1 means a new general to add. Any
                        // other value is the ID of a general already owned, which only gains
                        // evolution experience. For example, with general_cnt 2 and ComposeGID
                        // {-1, 5001}, record 0 is added through SetGeneral and general 5001 gets
                        // evolutionExp[1].
                        for (int i = 0; i < kRecv.general_cnt; ++i)
                        {
                            akGeneralDB[i] = kDeserializePacket.GetPacket<NrGeneral.DB_General>();
                            //합성부장 여부 체크
                            if (akGeneralDB[i] == null)
                            {
                                // A null record leaves its array slot null and is skipped, so it
                                // adds no general, grants no experience and does not count toward
                                // the rare check.
                                continue;
                            }
                            if (kRecv.ComposeGID[i] == -1)
                            {
                                NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(akGeneralDB[i]));
                            }
                            else
                            {
                                //합성부장 데이터는 오지 않고, 전송받은 GID를 찾아서 강화 데이터를 추가해준다.
                                NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.ComposeGID[i]);
                                if (kGeneral != null)
                                {
                                    kGeneral.AddGeneralEvolutionExp(kRecv.evolutionExp[i]);
                                }
                            }

                            // The rare check uses the grade of the record read from the packet,
                            // for composed generals as well, and once the flag is set it stays
                            // set. If any single record has grade 21 or higher, the rare effect is
                            // chosen below.
                            if (!bSuperOOR && akGeneralDB[i].m_cStats.m_nGrade >= 21)
                            {
                                bSuperOOR = true;
                            }
                        }

                        // A single result opens the one-card result dialog with record 0. Any
                        // other count opens the multi-card dialog, which gets the whole array
                        // (null slots included) together with the count and the ComposeGID array.
                        if (kRecv.general_cnt == 1)
                        {
                            DLG_Gacha_Result kDlg = UIMgr.Instance.Open<DLG_Gacha_Result>(G_ID.DLG_GACHA_RESULT, string.Empty);
                            if (kDlg != null)
                            {
                                kDlg.setdata(akGeneralDB[0], kRecv.ComposeGID[0]);
                                // Both result dialogs are filled and then hidden at once. The
                                // effect created below gets the scout manager's
                                // OnFinishRecruitEffect as its finish delegate.
                                kDlg.Hide();
                            }
                        }
                        else
                        {
                            Gacha_Result11_Dlg kDlg = UIMgr.Instance.Open<Gacha_Result11_Dlg>(G_ID.GACHA_RESULT11_DLG, string.Empty);
                            if (kDlg != null)
                            {
                                kDlg.Set_Data(akGeneralDB, kRecv.general_cnt, kRecv.ComposeGID);
                                kDlg.Hide();
                            }
                        }

                        // UI 연출 관련.
                        float fScreenCenterWidth = GUICamera.width * 0.5f;
                        float fScreenCenterHeight = GUICamera.height * 0.5f;
                        Vector3 vPos = Vector3.zero;
                        BaseEffect pEffect = null;
                        // The rare flag chooses between the two effect names. Both effects are
                        // created at the origin.
                        if (bSuperOOR)
                        {
                            pEffect = BaseEffectManager.GetInstance().CreateUnit(vPos, "ef_general_recruit_rare");
                        }
                        else
                        {
                            pEffect = BaseEffectManager.GetInstance().CreateUnit(vPos, "ef_general_recruit");
                        }

                        if (pEffect != null)
                        {
                            // The effect goes on the high effect layer and closes on touch. When
                            // it finishes it calls back into the scout manager, and ambient sound
                            // is muted through that same manager as soon as the effect exists.
                            pEffect.SetLayer((int)TsLayer.EFFECT_HIGH);
                            pEffect.TOUCH_CLOSE = true;
                            pEffect.SetEffectFinishDelegate(NrTSingleton<NrTable_Scout_General_Manager>.Instance.OnFinishRecruitEffect);
                            NrTSingleton<NrTable_Scout_General_Manager>.Instance.MuteAmbientSound(true);
                        }

                        // GCI 부장 목록 갱신.
                        NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GCI_DLG);

                        // 부장 편성 가능 갯수 갱신.
                        MainRight_Dlg mainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
                        // Recruiting changes the roster, so the upgrade-possible count on the
                        // right HUD menu is recomputed from NrCharacterManager.
                        if (mainRight != null)
                        {
                            int cnt = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
                            mainRight.SetGeneralUpgradePossibe(cnt);
                        }

                    }
                    break;
                // On failure the store's new-list button is re-enabled, and a message with the raw
                // code is posted for every code except 9640.
                default:
                    {
                        // UI 조작시 발동하는 '쓸데없는 딴지' 방지용.
                        if (kStoreDlg != null)
                        {
                            kStoreDlg.SetNewListBoxButtonEnable(true);
                        }

                        // 실패 텍스트 출력.
                        if (kRecv.Result != 9640)
                        {
                            // Result 9640 is the one failure code that posts no text here.
                            string sFailMsg = string.Format("general recruit fail code {0}", kRecv.Result);
                            Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region GOTO
        /// <summary>
        /// 캐릭터 레벨업 이펙트 표시
        /// </summary>
        /// <param name="kDeserializePacket"></param>
        public static void GS_GENERAL_OTHER_NFY(NkDeserializePacket kDeserializePacket)
        {
            // The character is looked up by its char-unique value. The 'as' cast gives null for
            // characters that are not NrCharUser, and then no effect is shown.
            PROTOCOL.GS_GENERAL_OTHER_NFY kRecv = (PROTOCOL.GS_GENERAL_OTHER_NFY)kDeserializePacket.GetPacket<PROTOCOL.GS_GENERAL_OTHER_NFY>();
            NrCharUser info = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(kRecv.i16CharUnique) as NrCharUser;
            if (info != null)
            {
                // The level-up effect shows unless the field-battle state dialog is showing and
                // the mini-direction event is in its show time at the same moment. If only one of
                // the two holds, the effect still shows.
                if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.FIELD_BATTLE_STATE_DLG) == false || NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime == false)
                {
                    //맵에 보이는 유닛 캐릭터만 레벨업 표시.
                    BaseEffectManager.GetInstance().ShowLevelUpEffect(info);
                }

            }
        }
        

        /// <summary>
        /// 부장 이동시스템 결과
        /// </summary>
        /// <param name="kDeserializePacket"></param>
        public static void GS_GENERAL_GOTO_ACK(NkDeserializePacket kDeserializePacket)
        {
            // Only the result code is used. Success needs no client action.
            GS_GENERAL_GOTO_ACK kRecv = (GS_GENERAL_GOTO_ACK)kDeserializePacket.GetPacket<GS_GENERAL_GOTO_ACK>();

            if (NrDebugInspector.IsAuthLevel(31))
            {
                Debug.Log("--- NrReceiveGame_General.cs -- GS_GENERAL_GOTO_ACK -- Result -- " + kRecv.m_nResult + " -- " + System.Environment.TickCount);
            }

            eRESULT eResult = (eRESULT)kRecv.m_nResult;

			// SUCC does nothing. Every other result posts "GENERAL GOTO" followed by the raw code.
			switch( eResult )
			{
			case eRESULT.SUCC:
				{

				}
				break;
			default:
				{
					string sFailMsg = string.Format("GENERAL GOTO {0}", kRecv.m_nResult);
					Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
				}
				break;
			}
		}
		#endregion

		#region BATTLEPOS
		/// <summary>
		/// 부장 배치 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_BATTLEPOS_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_BATTLEPOS_ACK kRecv = (GS_GENERAL_BATTLEPOS_ACK)kDeserializePacket.GetPacket<GS_GENERAL_BATTLEPOS_ACK>();

			if (NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log("--- NrReceiveGame_General.cs -- GS_GENERAL_BATTLEPOS_ACK -- Result -- " + kRecv.m_nResult + " -- " + System.Environment.TickCount);
			}

			eRESULT eResult = (eRESULT)kRecv.m_nResult;

            // Same pattern as the goto reply: success is silent, and any other result posts
            // "GENERAL BATTLEPOS" with the code.
            switch (eResult)
            {
                case eRESULT.SUCC:
                    {

                    }
                    break;
                default:
                    {
                        string sFailMsg = string.Format("GENERAL BATTLEPOS {0}", kRecv.m_nResult);
                        Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
                    }
                    break;
            }

            General_List_Dlg kDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
            if (null != kDlg)
            {
            }
        }
        #endregion

        #region TIMESHOP

        /// <summary>
        /// 랜덤샵 전체 정보
        /// </summary>
        /// <param name="kDeserializePacket"></param>
        public static void GS_TIMESHOP_ACK(NkDeserializePacket kDeserializePacket)
        {
            // i16Count TIMESHOP_INFODATA records follow the header, and each is passed to the
            // time-shop table manager in arrival order. A count of zero or less reads nothing
            // more.
            PROTOCOL.GAME.GS_TIMESHOP_ACK kRecv = (PROTOCOL.GAME.GS_TIMESHOP_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TIMESHOP_ACK>();

            for (int i = 0; i < kRecv.i16Count; ++i)
            {
                TIMESHOP_INFODATA pkTimeShopInfo = (TIMESHOP_INFODATA)kDeserializePacket.GetPacket<TIMESHOP_INFODATA>();

                NrTSingleton<NrTableTimeShopManager>.Instance.Load_ServerValue(pkTimeShopInfo);
            }
        }

        /// <summary>
        /// 이전에 구매했던 타임샵 아이템들, 리프레쉬 카운트, 다음 리프레쉬 시간을 담고있다.
        /// </summary>
        /// <param name="kDeserializePacket"></param>
        public static void GS_TIMESHOP_ITEMLIST_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_INFO_ACK kRecv = (PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_INFO_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_INFO_ACK>();

            // Result 0 rebuilds the player's time-shop state. Any other result closes the pub
            // dialog.
            if (kRecv.i32Result == 0)
            {
                // An empty list returns before anything is cleared, so the previous item list,
                // refresh count and next refresh time stay as they were.
                if (kRecv.i32ItemListCount <= 0)
                {
                    return;
                }
                if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
                {
                    return;
                }

                // The old list is cleared before the records are added, so the list holds only
                // this packet's items. Records that deserialize to null are dropped.
                NrTSingleton<NrTableRecruitPubNotifyManager>.Instance.NotifyCheck = false;
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Clear_UserTimeShopItemList();

                for (int i = 0; i < kRecv.i32ItemListCount; ++i)
                {
                    TIMESHOP_INFODATA pkTimeShopInfo = (TIMESHOP_INFODATA)kDeserializePacket.GetPacket<TIMESHOP_INFODATA>();
                    if (pkTimeShopInfo != null)
                    {
                        NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Add_UserTimeShopItemList(pkTimeShopInfo);
                    }
                }

                short i16OldCount = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.RefreshCount;
                if (kRecv.i16RefreshCount > i16OldCount)
                {
                }
                // The old DoNotRefresh flag is read before Set_UserTimeShopInfo overwrites it. The
                // pub dialog refreshes its user info only when that old value was false.
                bool beforeDoNotRefresh = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.bDoNotRefresh;

                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Set_UserTimeShopInfo(kRecv.i16RefreshCount, kRecv.i64NextRefreshTime, kRecv.bDoNotRefresh);

                Pub_Dlg kDlg = UIMgr.Instance.Get<Pub_Dlg>(G_ID.PUB_DLG, string.Empty);
                if (null != kDlg)
                {
                    if (false == beforeDoNotRefresh)
                        kDlg.Set_UserInfo();
                }

                // A local push is scheduled only outside the editor, only while the next refresh
                // time is still ahead of the current time, and only if the player enabled the
                // new-soldier push option. The difference is the delay: for example, a next
                // refresh of 1,000,600 and a current time of 1,000,000 give a delay of 600.
                if (TsPlatform.IsEditor == false && kRecv.i64NextRefreshTime - Plugin_Common.GetCurTime() > 0 && System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.NewSoldier))
                {
                    NrUtil.SendLocalPush(1014, kRecv.i64NextRefreshTime - Plugin_Common.GetCurTime(), NrTSingleton<TableText>.Instance.GetTextByInterface("3159"));
                }
            }
            else
            {
                // A non-zero result closes the pub dialog instead of updating it.
                UIMgr.Instance.Close(G_ID.PUB_DLG, string.Empty);
            }
        }

        /// <summary>
        /// Handles the reply to a pub list refresh. On failure it posts the code as a normal
        /// message and plays the common failure sound. On success this handler does nothing.
        /// </summary>
        public static void GS_TIMESHOP_ITEMLIST_REFRESH_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_REFRESH_ACK kRecv = (PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_REFRESH_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_REFRESH_ACK>();

            if (kRecv.i32Result != 0)
            {
                string sMessage = string.Empty;
                sMessage = "MSG: Fail Refresh Pub List." + kRecv.i32Result;
                Main_UI_SystemMessage.ADDMessage(sMessage, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);

                TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        /// <summary>
        /// Handles a time-shop purchase reply. The pub dialog's close button is re-enabled first,
        /// so it works again on both success and failure.
        /// </summary>
        public static void GS_TIMESHOP_ITEM_BUY_ACK(NkDeserializePacket kDeserializePacket)
        {
            PROTOCOL.GAME.GS_TIMESHOP_ITEM_BUY_ACK kRecv = (PROTOCOL.GAME.GS_TIMESHOP_ITEM_BUY_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TIMESHOP_ITEM_BUY_ACK>();

            Pub_Dlg kDlg = UIMgr.Instance.Get<Pub_Dlg>(G_ID.PUB_DLG, string.Empty);
            if (null != kDlg)
            {
                kDlg.SetEnableCloseButton(true);
            }

            if (kRecv.i32Result == 0)
            {
                if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
                {
                    return;
                }

                // The bought item is marked by its index and buy value before any general is
                // added.
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Set_UserTimeShopItemBuy(kRecv.i64IDX, kRecv.i8Buy);

                // As in the gacha reply, ComposeGID -1 adds recruit_general as a new general.
                // Otherwise the owned general with that ID has its evolution experience set to the
                // value in recruit_general's stats; here it is set, whereas the gacha reply adds.
                if (kRecv.ComposeGID == -1)
                {
                    NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(kRecv.recruit_general));
                }
                else
                {
                    NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.ComposeGID);
                    if (kGeneral != null)
                    {
                        kGeneral.SetEvolutionExp(kRecv.recruit_general.m_cStats.m_EvolutioneExp);
                    }
                }

                // The dialog receives the same ComposeGID and record, so it can tell a new general
                // from a composed one.
                if (null != kDlg)
                {
                    kDlg.Set_BuyInfo( kRecv.ComposeGID, kRecv.recruit_general);
                }
				                
                // GCI 부장 목록 갱신.
                NrTSingleton<FormsManager>.Instance.GetForm_InitData(G_ID.GCI_DLG);

                MainRight_Dlg mainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
                if (mainRight != null)
                {
                    int nPossibleCnt = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
                    mainRight.SetGeneralUpgradePossibe(nPossibleCnt);
                }
            }
            else
            {
                // Failure posts the code as a system message and plays the same failure sound as
                // the refresh reply.
                string sFailMsg = string.Format("구매 실패. reason={0}", kRecv.i32Result);
                Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);

                TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        #endregion // TIMESHOP

		#region GRADE
		/// <summary>
		/// 부장 승급 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_GRADE_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			// Result 0 applies the new grade to the cached general and then refreshes the list,
			// book, evolution and HUD views. Any other result shows a caution message and
			// re-enables the evolution button.
			PROTOCOL.GAME.GS_GENERAL_GRADE_SET_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_GRADE_SET_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_GRADE_SET_ACK>();
			if( kRecv.m_nResult == 0 )
			{
				NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.m_i64GeneralID);
				if( kGeneral != null )
				{
					kGeneral.SetGrade(kRecv.m_i32GeneralGrade);
				}

				General_List_Dlg kDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kDlg != null )
				{
					kDlg.Set_Select_General(kGeneral.GetGeneralID());
				}

				General_Book_Dlg kDlgBook = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if (kDlgBook != null)
				{
					kDlgBook.GeneralListReNewal();
					kDlgBook.GeneralUpgradePossibeVisible();
				}

				//부장 승급으로 진화 버튼 다시 선택할수 있게함.
				General_Evolution_Dlg kDlgEvolution = UIMgr.Instance.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
				if(kDlgEvolution != null)
				{
					kDlgEvolution.SetEnabledEvolutionButton(true);
					//승급 결과창 띄움.
					kDlgEvolution.SetEvolutionResult();
				}

				// 부장 편성 가능 갯수 갱신.
				MainRight_Dlg mainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
				if (mainRight != null)
				{
					int cnt = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
					mainRight.SetGeneralUpgradePossibe(cnt);
				}
			}
			else
			{
				string sFailMsg = string.Empty;
                // Result 9402 uses a notify text-table entry. Every other failure shows the raw
                // code.
                if( kRecv.m_nResult == 9402 )
				{
					sFailMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("160");
                }
				else
				{
					sFailMsg = string.Format("승급 실패. reason={0}", kRecv.m_nResult);
				}
				Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.CAUTION_MESSAGE);

				//승급 실패시에도 진화 버튼 다시 선택할수 있게함.
				General_Evolution_Dlg kDlgEvolution = UIMgr.Instance.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
				if(kDlgEvolution != null)
				{
					kDlgEvolution.SetEnabledEvolutionButton(true);
				}
			}
		}

		/// <summary>
		/// 부장 각성 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_AWAKEN_ACK(NkDeserializePacket kDeserializePacket)
		{
			// Follows the same flow as the grade reply, with two differences: the list dialog also
			// gets the remaining stone count for this general, and the evolution dialog shows the
			// awakening result instead of the evolution result.
			PROTOCOL.GAME.GS_GENERAL_AWAKEN_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_AWAKEN_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_AWAKEN_ACK>();
			if( kRecv.m_nResult == 0 )
			{
				NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.m_i64GeneralID);
				if( kGeneral != null )
				{
					kGeneral.SetGrade(kRecv.m_i32GeneralGrade);
				}

				General_List_Dlg kDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kDlg != null )
				{
					kDlg.Set_Select_General(kGeneral.GetGeneralID());
					kDlg.RefreshMoohonStoneCount(kRecv.m_i32ResultMoohonStoneCnt, kRecv.m_i64GeneralID);
				}

				General_Book_Dlg kDlgBook = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if (kDlgBook != null)
				{
					kDlgBook.GeneralListReNewal();
					kDlgBook.GeneralUpgradePossibeVisible();
				}

				//부장 승급으로 진화 버튼 다시 선택할수 있게함.
				General_Evolution_Dlg kDlgEvolution = UIMgr.Instance.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
				if(kDlgEvolution != null)
				{
					kDlgEvolution.SetEnabledEvolutionButton(true);
					kDlgEvolution.SetAwakeningResult();
				}

				// 부장 편성 가능 갯수 갱신.
				MainRight_Dlg mainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
				if (mainRight != null)
				{
					int cnt = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
					mainRight.SetGeneralUpgradePossibe(cnt);
				}
			}
			else
			{
				string sFailMsg = string.Empty;
				// As in the grade reply, 9402 uses the notify text entry and other codes show the
				// raw number.
				if( kRecv.m_nResult == 9402 )
				{
					sFailMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("160");;
				}
				else
				{
					sFailMsg = string.Format("승급 실패. reason={0}", kRecv.m_nResult);
				}
				Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.CAUTION_MESSAGE);

				//승급 실패시에도 진화 버튼 다시 선택할수 있게함.
				General_Evolution_Dlg kDlgEvolution = UIMgr.Instance.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
				if(kDlgEvolution != null)
				{
					kDlgEvolution.SetEnabledEvolutionButton(true);
				}
			}
		}
		#endregion
		#region COUNTRY
		/// <summary>
		/// 캐릭터 국가 설정 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_CHARACTER_COUNTRY_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			// On success the country and general char kind are stored on MyCharInfo first. Then
			// general_cnt DB_General records are read, and each is added as a new general.
			PROTOCOL.GAME.GS_CHARACTER_COUNTRY_SET_ACK kRecv = (PROTOCOL.GAME.GS_CHARACTER_COUNTRY_SET_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_CHARACTER_COUNTRY_SET_ACK>();
			if( kRecv.m_nResult == 0 )
			{
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY = (eCOUNTRY)kRecv.m_Country;
				NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetGeneralCharKind(kRecv.m_GeneralCharKind);

				NrGeneral.DB_General[] akGeneralDB = new NrGeneral.DB_General[kRecv.general_cnt];
				for (int i = 0; i < kRecv.general_cnt; ++i)
				{
					akGeneralDB[i] = kDeserializePacket.GetPacket<NrGeneral.DB_General>();
					NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(akGeneralDB[i]));

					UIMgr.Instance.Close(G_ID.NATION_DLG, string.Empty);
				}

				{
					MainTop_Dlg kDlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
					if( kDlg != null )
					{
						// The HUD top menu takes the new country for the character image and then
						// redraws the portrait.
						kDlg.SetCharacterImage((eCOUNTRY)kRecv.m_Country);
						kDlg.RefreshPortrait();
					}
				}

				// A click on the nation dialog's select button is raised through the
				// event-condition handler, so triggers bound to that click run after the country
				// is stored.
				NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.NATION_DLG, "BT_Select", null);                

				//AF_CHAR_CREATE
                //AF
                Dictionary<string, string> eventValue = new Dictionary<string, string>();
                // The chosen country's enum name is sent as the "nation" value of the
                // character-creation tracking event.
                eventValue.Add("nation", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY.ToString());
                AppsFlyer.trackRichEvent("chr_create", eventValue);

				if( TUTORIAL_MODE.onTutorial == false )
				{
				}
			}
			else
			{
				// On failure the nation select button is re-enabled so the player can choose
				// again.
				Nation_Dlg kDlg = UIMgr.Instance.Get<Nation_Dlg>(G_ID.NATION_DLG, string.Empty);
				if( kDlg != null )
				{
					kDlg.SetSelectNationButton(true);
				}

				string sFailMsg = string.Format("나라선택 실패 reason={0}", kRecv.m_nResult);
				Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
			}
		}
		#endregion
		#region SUBGENERAL
		/// <summary>
		/// 부장 등록 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_SUB_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_SUB_SET_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_SUB_SET_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_SUB_SET_ACK>();
			// The selection dialog is fetched before the result check because both branches use
			// it.
			SubGeneral_Select_Dlg kDlg = UIMgr.Instance.Get<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
			if( kRecv.m_nResult == 0 )
			{
				// The main general's slot is set to the sub-general ID the server returned. The
				// list dialog then switches to its sub-general tab and reselects the main general.
				NrTSingleton<NrCharacterManager>.Instance.SetSubGeneral(kRecv.m_GeneralID, kRecv.m_Slot, kRecv.m_SubGeneralID);
				General_List_Dlg kListDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kListDlg != null )
				{
					kListDlg.SetSubGeneralTap();
					kListDlg.Set_Select_General(kRecv.m_GeneralID);
				}

				General_Book_Dlg kBookDlg = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if (kBookDlg != null)
				{
					kBookDlg.GeneralListReNewal();
					kBookDlg.GeneralUpgradePossibeVisible();
				}

				// The selection dialog closes only on success.
				if( kDlg != null )
				{
					kDlg.Close();
				}
			}
			else
			{
				if( kDlg != null )
				{
					// On failure the selection dialog stays open and its ServerSend flag is set to
					// true.
					kDlg.ServerSend = true;
				}

				string sFailMsg = string.Format("부장 등록 실패 reason={0}", kRecv.m_nResult);
				// Result 9427 replaces the generic text with an interface text entry.
				if( kRecv.m_nResult == 9427 )
				{
					sFailMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("1480");
				}
				Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
			}
		}

		/// <summary>
		/// 부장 삭제 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_SUB_DEL_ACK(NkDeserializePacket kDeserializePacket)
		{
			// The slot is written with the server's slot and sub-general ID through SetSubGeneral,
			// the same call the set reply uses.
			PROTOCOL.GAME.GS_GENERAL_SUB_DEL_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_SUB_DEL_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_SUB_DEL_ACK>();
			SubGeneral_Select_Dlg kDlg = UIMgr.Instance.Get<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
			if( kRecv.m_nResult == 0 )
			{
				NrTSingleton<NrCharacterManager>.Instance.SetSubGeneral(kRecv.m_GeneralID, kRecv.m_Slot, kRecv.m_SubGeneralID);
				General_List_Dlg kListDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kDlg != null )
				{
					// When the selection dialog is in the middle of a sub-general change,
					// ServerSend is set to true and OnClickSubGeneralSet runs again to carry the
					// change on. Otherwise the list dialog is refreshed and the selection dialog
					// closes.
					if( kDlg.SubGeneralChange == true )
					{
						kDlg.ServerSend = true;
						kDlg.OnClickSubGeneralSet();
					}
					else
					{
						if( kListDlg != null )
						{
							kListDlg.SetSubGeneralTap();
							kListDlg.Set_Select_General(kRecv.m_GeneralID);
						}
						kDlg.Close();
					}
				}

				// The book refresh runs on success whether or not the selection dialog exists.
				General_Book_Dlg kBookDlg = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if (kBookDlg != null)
				{
					kBookDlg.GeneralListReNewal();
					kBookDlg.GeneralUpgradePossibeVisible();
				}
			}
			else
			{
				if( kDlg != null )
				{
					kDlg.ServerSend = true;
				}

				string sFailMsg = string.Format("부장 삭제 실패 reason={0}", kRecv.m_nResult);
				Main_UI_SystemMessage.ADDMessage(sFailMsg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
			}
		}
		#endregion
		#region ACTIVEGENERAL
		/// <summary>
		/// 주장 등록 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_ACTIVE_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_ACTIVE_SET_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_ACTIVE_SET_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_ACTIVE_SET_ACK>();
			// On result 0 the book is refreshed with argument 0, the general list closes, and the
			// general is then announced by name. The release reply does the same with -1.
			if( kRecv.m_Result == 0 )
			{
				General_Book_Dlg kDlg = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if( kDlg != null )
				{
                    kDlg.RefreshGeneralList(0);
					kDlg.GeneralUpgradePossibeVisible();
                }

				General_List_Dlg kListDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kListDlg != null )
				{
					kListDlg.Close();
				}

				NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.m_GeneralID);
				// If the general is not cached, the dialogs are still refreshed but no message is
				// posted.
				if( kGeneral == null )
				{
					return;
				}

                string sMsg = string.Empty;
                // The SOLNAME parameter in notify text 753 is replaced with the general's name,
                // and the result is written into sMsg.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sMsg, NrTSingleton<TableText>.Instance.GetTextByNotify("753"), "SOLNAME", kGeneral.GetName());
                Main_UI_SystemMessage.ADDMessage(sMsg);
			}
			else
			{
				string sFailMsg = string.Format("주장 등록 실패 reason={0}", kRecv.m_Result);
				Main_UI_SystemMessage.ADDMessage(sFailMsg);
			}
		}

		/// <summary>
		/// 주장 해제 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_ACTIVE_DEL_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_ACTIVE_DEL_ACK kRecv = (PROTOCOL.GAME.GS_GENERAL_ACTIVE_DEL_ACK)kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_ACTIVE_DEL_ACK>();
			if( kRecv.m_Result == 0 )
			{
				General_Book_Dlg kDlg = UIMgr.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG, string.Empty);
				if( kDlg != null )
				{
                    // The only difference from the set reply's book refresh is the argument, -1
                    // here and 0 there. The release message uses notify text 754.
                    kDlg.RefreshGeneralList(-1);
					kDlg.GeneralUpgradePossibeVisible();
                }

				General_List_Dlg kListDlg = UIMgr.Instance.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
				if( kListDlg != null )
				{
					kListDlg.Close();
				}

				NrGeneral kGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(kRecv.m_GeneralID);
				if( kGeneral == null )
				{
					return;
				}

                string sMsg = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sMsg, NrTSingleton<TableText>.Instance.GetTextByNotify("754"), "SOLNAME", kGeneral.GetName());
                Main_UI_SystemMessage.ADDMessage(sMsg);
            }
			else
			{
				string sFailMsg = string.Format("주장 해제 실패 reason={0}", kRecv.m_Result);
				Main_UI_SystemMessage.ADDMessage(sFailMsg);
			}
		}
		#endregion
		#region STAT
		/// <summary>
		/// 유저가 가진 모든 부장 능력치를 준다.
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_STAT_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_STAT_NFY kRecv = (GS_GENERAL_STAT_NFY)kDeserializePacket.GetPacket<GS_GENERAL_STAT_NFY>();

			// Cnt GENRAL_STAT records follow the header. Each is copied field by field into a new
			// NrGeneral.Stat and stored with SetGeneralStat under its generalId.
			for( int i = 0; i < kRecv.Cnt; ++i )
			{
				GENRAL_STAT stStat = (GENRAL_STAT)kDeserializePacket.GetPacket<GENRAL_STAT>();
				NrGeneral.Stat stNewStat = new NrGeneral.Stat();
				stNewStat.m_Cmd = stStat.generalCmd;
				stNewStat.m_Str = stStat.generalStr;
				stNewStat.m_Int = stStat.generalInt;
				stNewStat.m_Pol = stStat.generalPol;
				stNewStat.m_ItemOptionPower = stStat.itemOptionPower;
				
				NrTSingleton<NrCharacterManager>.Instance.SetGeneralStat(stStat.generalId, stNewStat);
			}
		}

		/// <summary>
		/// 등록된 부장의 능력치가 변경되면 준다.
		/// 아이템장착,해제 시 변경된다.
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_STAT_CHANGE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_STAT_CHANGE_NFY kRecv = (GS_GENERAL_STAT_CHANGE_NFY)kDeserializePacket.GetPacket<GS_GENERAL_STAT_CHANGE_NFY>();
			// A change notice carries a single stat. A generalId of zero or less is ignored.
			if( kRecv.m_Stat.generalId > 0 )
			{
				NrGeneral.Stat stNewStat = new NrGeneral.Stat();
				stNewStat.m_Cmd = kRecv.m_Stat.generalCmd;
				stNewStat.m_Str = kRecv.m_Stat.generalStr;
				stNewStat.m_Int = kRecv.m_Stat.generalInt;
				stNewStat.m_Pol = kRecv.m_Stat.generalPol;
				stNewStat.m_ItemOptionPower = kRecv.m_Stat.itemOptionPower;

				NrTSingleton<NrCharacterManager>.Instance.SetGeneralStat(kRecv.m_Stat.generalId, stNewStat);
			}
		}
		#endregion
		#region AWAKENING
		/// <summary>
		/// 각성 결과
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GENERAL_AWAKENING_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_GENERAL_AWAKENING_ACK kRecv = (GS_GENERAL_AWAKENING_ACK)kDeserializePacket.GetPacket<GS_GENERAL_AWAKENING_ACK>();
			// Any non-zero result returns with no message and no change.
			if( kRecv.resuilt != 0 )
			{
				return;
			}

			// The base general is cleared before the awakened record from the packet is added as a
			// new general.
			NrTSingleton<NrCharacterManager>.Instance.ClearGeneral(kRecv.baseGeneralID);
			NrTSingleton<NrCharacterManager>.Instance.SetGeneral(new NrGeneral(kRecv.awakeningGeneralInfo));

			// The result form is loaded through FormsManager and given the awakened char kind and
			// grade. The GCI and general book forms are closed afterwards.
			General_Awakening_Result_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GENERAL_AWAKENING_RESULT_DLG) as General_Awakening_Result_Dlg;
			if( dlg != null )
			{
				dlg.SetData(kRecv.awakeningGeneralInfo.m_cGeneral.m_nCharKind, kRecv.awakeningGeneralInfo.m_cStats.m_nGrade);
			}

			NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GCI_DLG);
			NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GENERAL_BOOK_DLG);
		}
		#endregion

		#region Evolution
		/// <summary>
		/// The evolution skill the learn page asked for: its new level and the souls left go to the
		/// hero's skill list, when it is open.
		/// </summary>
		public static void GS_GENERAL_EVOLUTION_SKILL_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_GENERAL_EVOLUTION_SKILL_ACK kRecv = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_GENERAL_EVOLUTION_SKILL_ACK>();
			// The packet is used without a cast, and a null packet returns before anything else.
			if (kRecv == null)
			{
				return;
			}
			if (kRecv.ResultCode != 0)
			{
				// A failure posts the bare code as an important message and stops there.
				Main_UI_SystemMessage.ADDMessage("GS_GENERAL_EVOLUTION_SKILL_ACK::" + kRecv.ResultCode, SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			General_Evolution_Skill_Dlg kDlg = UIMgr.Instance.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG, string.Empty);
			if (kDlg != null)
			{
				// The dialog receives the returned count and the skill's index, id and level as
				// sent.
				kDlg.RenewalLearn(kRecv.EvolutionCount, kRecv.EvolutionSkillIndex, kRecv.EvolutionSkillId, kRecv.EvolutionSkillLevel);
			}
		}
		#endregion

		#region GrothEvent
		/// <summary>
		/// 성장이벤트 정보 알림
		/// </summary>
		/// <param name="kDeserializePacket"></param>
		public static void GS_GROWTHEVENT_DATA_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_GROWTHEVENT_DATA_NFY kRecv = (GS_GROWTHEVENT_DATA_NFY)kDeserializePacket.GetPacket<GS_GROWTHEVENT_DATA_NFY>();

			// The manager is updated first. The dialog is refreshed only when it is visible, and a
			// hidden dialog is left unchanged.
			NrTSingleton<GrowthEventManager>.Instance.SetData(kRecv.checkEndIDX, kRecv.checkEndIDXCount, kRecv.isOpen);
			if( UIMgr.Instance.IsVisible(G_ID.GROWTHEVENT_DLG) == true )
			{
				GrowthEvent_Dlg kDlg = UIMgr.Instance.Get<GrowthEvent_Dlg>(G_ID.GROWTHEVENT_DLG, string.Empty);
				if( kDlg != null )
				{
					kDlg.SetData();
				}
			}
		}
		#endregion
		#endregion
	}
}
