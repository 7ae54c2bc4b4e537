/*
 * Implements the game-side handlers behind a static message facade. Its static constructor
 * registers a DefaultHandler with MsgHandler. The public static methods turn login, patch,
 * connection, stage and UI requests into calls on the stage system, UI managers, packet sender and
 * singleton managers. Stage moves, pushes and inserts by scene type go through _CreateStage, which
 * builds each stage once and keeps it in _stageCache before handing it to StageSystem. Many
 * receive handlers first offer the message by name to the current stage through
 * StageSystem.CurrentStageHandleMessage, and fall back to local behaviour or a warning only when
 * the stage does not handle it.
 */
using UnityEngine;
using UnityForms;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.Framework.Message;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using System;
using IgaworksUnityAOS;

namespace GameMessage.Private
{
    public static class FacadeHandler
    {
        /// <summary>
        /// Holds one stage instance per Scene.Type key, filled lazily by _CreateStage. Aliases such
        /// as STG_TERRITORY and TERRITORY map to the same stage class but are cached under separate
        /// keys, so they yield distinct instances. Repeated requests for the same key reuse the
        /// cached object instead of constructing a new one.
        /// </summary>
        static Dictionary<Scene.Type, AStage> _stageCache = new Dictionary<Scene.Type,AStage>();
        static Dictionary<string, int> vr;

        /// <summary>
        /// A static constructor runs once, before the first use of any FacadeHandler member, so the
        /// DefaultHandler is registered with MsgHandler before any facade method executes.
        /// </summary>
        static FacadeHandler()
        {
            MsgHandler.SetMsgHandler(new DefaultHandler());
        }

        /// <summary>
        /// Writes the display text for one parameter into replacedParamName and also returns it.
        /// Character codes resolve through the char-kind table, item codes through
        /// Item_Total_Manager, and USERNAME through character 1 as an NrCharUser. The monster, NPC,
        /// user and unique-item cases wrap the name in a color string fetched from the parser by a
        /// fixed key, while CHARCODE and ITEM return the plain name. An unlisted paramType leaves
        /// replacedParamName as the caller passed it.
        /// </summary>
        public static string GetReplacedParamName(ref string replacedParamName, CTextParser parser, string paramType, string paramCode)
        {
            switch (paramType)
            {
                case "CHARCODE":
                    {
                        var charInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(paramCode);
                        // An unknown character code yields an empty string rather than a null
                        // name.
                        if (charInfo == null)
                            replacedParamName = string.Empty;
                        else
                            replacedParamName = charInfo.CHARNAME;
                    }
                    break;
                case "CHARCODEMONSTER":
                    {
                        var charInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(paramCode);
                        if (charInfo == null)
                            replacedParamName = string.Empty;
                        else
                        {
                            string replaceTextColor = parser.GetTextColor("1108");
                            replacedParamName = NrTSingleton<UIDataManager>.Instance.GetString(replaceTextColor, charInfo.CHARNAME);
                        }
                    }
                    break;
                case "CHARCODENPC":
                    {
                        var charInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(paramCode);
                        if (charInfo == null)
                            replacedParamName = string.Empty;
                        else
                        {
                            string replaceTextColor = parser.GetTextColor("1105");
                            replacedParamName = NrTSingleton<UIDataManager>.Instance.GetString(replaceTextColor, charInfo.CHARNAME);
                        }
                    }
                    break;
                case "ITEM":
                    {
                        long itemCode;
                        // TryParse leaves itemCode at 0 when paramCode is not a valid long, so the
                        // name lookup then runs with ID 0.
                        long.TryParse(paramCode, out itemCode);
                        replacedParamName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemCode);
                    }
                    break;
                case "USERNAME":
                    {
                        // Character 1 is taken as the local user; if it is missing or not an
                        // NrCharUser, the fixed text NoName is used and no color is applied.
                        var charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
                        if (charUser != null)
                        {
                            var userName = charUser.Get_Name();
                            string replaceTextColor = parser.GetTextColor("1302");
                            replacedParamName = NrTSingleton<UIDataManager>.Instance.GetString(replaceTextColor, userName);
                        }
                        else
                            replacedParamName = "NoName";
                    }
                    break;
                case "ITEMUNIQUE":
                    {
                        long itemCode;
                        long.TryParse(paramCode, out itemCode);
                        replacedParamName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemCode);

                        // The plain name from the previous step is overwritten with the colored
                        // version, so these two assignments must stay in this order.
                        string replaceTextColor = parser.GetTextColor("1104");
                        replacedParamName = NrTSingleton<UIDataManager>.Instance.GetString(replaceTextColor, replacedParamName);
                    }
                    break;

                default:
                    {

                    } break;
            }

            return replacedParamName;
        }



        #region local wraparround functions private ====================================

        /// <summary>
        /// Ends the pre-download phase by closing the closing background. It then either updates
        /// and shows the mobile login dialog or, when that dialog does not exist, reserves a move
        /// to STG_INITIALIZE. It returns true in both branches.
        /// </summary>
        public static bool EndPreDownload(bool bIsAlreadyFinalVersion)
        {
            UIMgr.Instance.Close(G_ID.CLOSING_BACKGROUND, string.Empty);

            var mobileLogin = UIMgr.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
            if (mobileLogin != null)
            {
                // An already final version sends the dialog straight to INITIALIZE. Otherwise the
                // dialog goes to PATCH_END and two analytics events record the end of the update.
                if (bIsAlreadyFinalVersion)
                {
                    mobileLogin.SetType(MobileLoginDlg.eState.INITIALIZE);
                }
                else
                {
                    mobileLogin.SetType(MobileLoginDlg.eState.PATCH_END);
                    Dictionary<string, string> eventValue = new Dictionary<string, string>();
                    eventValue.Add("STATUS", "END");
                    AppsFlyer.trackRichEvent("af_update", eventValue);
                    Dictionary<string, string> endParameters3 = new Dictionary<string, string>();
                    endParameters3.Add("af_event_end", "END");
                    AppsFlyer.trackRichEvent("PATCH_END", endParameters3);
                }

                // Refresh runs after SetType so the dialog reflects its new state before Show
                // displays it.
                mobileLogin.Refresh();
                mobileLogin.Show();
            }
            else
            {
                MoveStage(Scene.Type.STG_INITIALIZE);          
            }

            return true;
        }

        /// <summary>
        /// The stage stack is reset and the first-loading and billing flags are set before the
        /// territory move is reserved. This way the territory stage is reached from an emptied
        /// stack with first-loading enabled.
        /// </summary>
        public static bool Rcv_ServerMoveResetStage()
        {
            StageSystem.ResetStack();
            NrLoadPageScreen.isFirstLoading = true;
            BillingManager.Instance.InitPass = false;

            MoveStage(Scene.Type.STG_TERRITORY);

            return true;
        }

        /// <summary>
        /// Returns only whether the current stage handled EnableMobileLogin; unlike the Rcv_
        /// handlers, nothing is logged and no fallback runs when it is unhandled.
        /// </summary>
        public static bool EnableMobileLogin()
        {
            return StageSystem.CurrentStageHandleMessage("EnableMobileLogin");
        }

        /// <summary>
        /// Gathers the stored account ID and password plus device details, initializes Auth_Manager
        /// with the server IP and port from AMHandler, then sends the login request with the app
        /// version, world ID and app signature. Init is called before Login_3P2 so the auth
        /// connection is configured first.
        /// </summary>
        public static bool LoginMobileGUI()
        {
            string userId = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;
            string passWord = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szPassword;
            string deviceId = string.Empty;
            string authPW = string.Empty;
            int authType = 0;

            int iDevice_Kind = 0;

            // Outside the editor the platform operator supplies the device ID; in the editor
            // deviceId is set to the user ID instead.
            if (TsPlatform.IsEditor == false)
            {
                deviceId = TsPlatform.Operator.GetMobileDeviceId();
            }
            else if (TsPlatform.IsEditor == true)
            {
                deviceId = userId;
            }

            authType = (int)YUI.Instance.GetAuthType();

            // Device kind stays 0 on other platforms, Android gives 2 and iPhone gives 3. Because
            // the iPhone check comes second, it wins if both flags were true.
            if (TsPlatform.IsAndroid == true)
            {
                iDevice_Kind = 2;
            }

            if (TsPlatform.IsIPhone == true)
            {
                iDevice_Kind = 3;
            }

            // A first-time-experience milestone is recorded on both the Android and iOS analytics
            // plugins before the auth connection starts.
            IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("8_connect auth server");
            AdBrixPluginIOS.FirstTimeExperience("8_connect auth server");


            Auth_Manager.Instance.Init("AuthServer", "AuthServer", Application.dataPath, AMHandler.serverIP, AMHandler.serverPort);

            ValtaNix.AuthServer.Connector.Instance.Login_3P2(userId, passWord, authType, iDevice_Kind,
                deviceId, TKConfig.I.Version, AMHandler.worldID, TsPlatform.Operator.GetAppSignature());
            return true;
        }

        public static bool SelectAvatarFirstCharMobile()
        {
            return StageSystem.CurrentStageHandleMessage("SelectChar_FirstCharacter");
        }

        /// <summary>
        /// Offers the message to the current stage first. Only when the stage handles it is a
        /// WS_CONNECT_GAMESERVER_REQ sent, with the packet's fields left at their defaults. When
        /// unhandled, a system message from text key 125 is shown instead and true is still
        /// returned.
        /// </summary>
        public static bool OnFirstConnectChar()
        {
            bool bHandled = false;

            bHandled = StageSystem.CurrentStageHandleMessage("OnFirstConnectChar");
            if (bHandled == false)
            {
                string strMessage = NrTSingleton<TableTextBeforePatch>.Instance.GetText("125");
                Main_UI_SystemMessage.ADDMessage(strMessage);
                return true;
            }

            PROTOCOL.WORLD.WS_CONNECT_GAMESERVER_REQ kPacket = new PROTOCOL.WORLD.WS_CONNECT_GAMESERVER_REQ();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, kPacket);

            return true;
        }

        /// <summary>
        /// Clears the auto-login flag and returns the login dialog to the LOGIN state with its
        /// button re-enabled, so the user can log in manually. Nothing in the UI changes if the
        /// dialog is absent.
        /// </summary>
        public static bool Failed_Login_Process()
        {
            TsLog.LogError("Rcv_AUTO_LOGIN_USER_ACK");

            // 자동 로그인 실패
            NrTSingleton<NrMainSystem>.Instance.m_bIsAutoLogin = false;

            var login = UIMgr.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
            if (login != null)
            {
                login.SetLoginButtonEnable(true);
                login.SetType(MobileLoginDlg.eState.LOGIN);
                login.Refresh();
            }

            return true;
        }

        /// <summary>
        /// Stores the SSO key and serial number on the account info, then chooses the next step. In
        /// the editor, or on iPhone in review mode, the patch launcher is skipped: the login dialog
        /// is set to INITIALIZE, or STG_INITIALIZE is reserved if the dialog is missing. Every
        /// other case moves to NPATCHLAUNCHER.
        /// </summary>
        public static bool Rcv_LOGIN_USER_ACK(string ssoKey, long lSN)
        {
            if (NrGlobalReference.Instance.IsEnableLog)
            {
                TsLog.Log("[Login] Rcv_LOGIN_USER_ACK [sn: {0}]", lSN);
            }

            // SSOKEY와 SN은 서로다른 World간 이동시 필요 하므로 따로 보관.
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey = ssoKey;
            NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN = lSN;

            // 에디터인 경우 물어보지 않고 바로 서버로 연결.
            if (TsPlatform.IsEditor == true ||
                (TsPlatform.IsIPhone == true && TKConfig.I.IsReviewMode == true))
            {
                UIMgr.Instance.Close(G_ID.CLOSING_BACKGROUND, string.Empty);

                var login = UIMgr.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
                if (login != null)
                {
                    login.SetType(MobileLoginDlg.eState.INITIALIZE);
                    login.Refresh();
                    login.Show();
                }
                else
                {
                    MoveStage(Scene.Type.STG_INITIALIZE);
                }
            }
            else
            {
                MoveStage(Scene.Type.NPATCHLAUNCHER);
            }

            return true;
        }

        /// <summary>
        /// The CID is passed through unchanged as the message argument for the current stage's
        /// DeleteAvatar handler.
        /// </summary>
        public static bool DeleteAvatar(int CID)
        {
            return StageSystem.CurrentStageHandleMessage("DeleteAvatar", CID);
        }

        /// <summary>
        /// Records an analytics milestone, then sends the connect request for the given character,
        /// casting the country enum to int for the packet field.
        /// </summary>
        public static bool Req_CONNECT_GAMESERVER_REQ(long CID, NrGlobalReference.eCOUNTRY_CODE country)
        {
            IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("14_connect game server");
            AdBrixPluginIOS.FirstTimeExperience("14_connect game server");

            PROTOCOL.WORLD.WS_CONNECT_GAMESERVER_REQ kPacket = new PROTOCOL.WORLD.WS_CONNECT_GAMESERVER_REQ();
            kPacket.CID = CID;
            kPacket.eCountryCode = (int)country;
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, kPacket);

            return true;
        }

        /// <summary>
        /// The current stage gets the first chance to handle the ack. When it does not, the quest
        /// system's state is checked: if it is not in prolog but its temp info is flagged with the
        /// prolog event, an auth-session request is sent with the stored UID, session key and CID
        /// and a move-server byte of 0. The return value is still the stage's result, so it is
        /// false even when that fallback request was sent.
        /// </summary>
        public static bool Rcv_WS_CONNECT_GAMESERVER_ACK()
        {
            bool bHandled = true;
            bHandled = StageSystem.CurrentStageHandleMessage("Rcv_WS_CONNECT_GAMESERVER_ACK");
            if (bHandled == false)
            {
                if (NrTSingleton<NrQuestSystem>.Instance.m_bIsProlog == false &&
                NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().bChekc == E_EVENT_TYPE.E_EVENT_TYPE_PROLOG)
                {
                    TsLog.LogWarning("WS_CONNECT_GAMESERVER_ACK m_UID = " + NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().i64uid);
                    TsLog.LogWarning("WS_CONNECT_GAMESERVER_ACK m_CID = " + NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().i64cid);

                    Req_GS_AUTH_SESSION_REQ(NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().i64uid,
                        NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().i32SessionKey,
                        NrTSingleton<NrQuestSystem>.Instance.GetTempInfo().i64cid,
                        (byte)0);
                }
                else
                {
                    if (NrGlobalReference.Instance.IsEnableLog)
                    {
                        TsLog.LogWarning("StageSystem.CurrentStageHandleMessage(WS_CONNECT_GAMESERVER_ACK) not found");
                    }
                }
            }

            return bHandled;
        }

        /// <summary>
        /// Fills a GS_AUTH_SESSION_REQ from the four arguments and sends it. The method returns
        /// true without inspecting the outcome of the send.
        /// </summary>
        public static bool Req_GS_AUTH_SESSION_REQ(long uid, int skey, long cid, byte mvServer)
        {
            if (NrGlobalReference.Instance.IsEnableLog)
            {
                TsLog.LogError("Req_GS_AUTH_SESSION_REQ");
            }

            PROTOCOL.GAME.GS_AUTH_SESSION_REQ kPacket = new PROTOCOL.GAME.GS_AUTH_SESSION_REQ();
            kPacket.UID = uid;
            kPacket.SessionKey = skey;
            kPacket.CID = cid;
            kPacket.byMoveServer = mvServer;

            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_AUTH_SESSION_REQ, kPacket);

            return true;
        }

        /// <summary>
        /// Shows a version-mismatch box only when checking is not ignored, the webplayer version
        /// does not match, and the app is not running in the editor. In the text from key 91, the
        /// version placeholder becomes Application.unityVersion and nowversion becomes the expected
        /// webplayer version.
        /// </summary>
        public static void NotifyUnityVersion()
        {
            if (VersionChecking.Ignore == false && NrGlobalReference.Instance.IsMatchWebplayerVersion() == false &&
                Application.isEditor == false)
            {
                string strVersionCheckMsg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("91");
                string strVersionCheckResult = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strVersionCheckResult,
                    strVersionCheckMsg,
                    "version",
                    Application.unityVersion,
                    "nowversion",
                    NrGlobalReference.Instance.WebplayerVersion());

                MsgBoxUI msgBox = MsgBoxUI.Create(QuitApplication, null, string.Empty, strVersionCheckResult);
                msgBox.SetMsgBoxUsedType(eMsgBoxUsedType.eVERSIONCHECK);
            }
        }

        private static void QuitApplication(MsgBoxUI MsgBox, System.Object a_Object)
        {
        }

        /// <summary>
        /// Reports load completion to the game server, carrying the caller's status value unchanged
        /// in the packet.
        /// </summary>
        public static void GS_LOAD_COMPLETED_NFY(long status)
        {
            PROTOCOL.GAME.GS_LOAD_COMPLETED_NFY kPacket = new PROTOCOL.GAME.GS_LOAD_COMPLETED_NFY();
            kPacket.Status = status;

            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_LOAD_COMPLETED_NFY, kPacket);
        }

        /// <summary>
        /// Forwards the warp ack with its refresh and toWorld flags to the current stage. An
        /// unhandled ack is only logged when logging is enabled, and false is returned.
        /// </summary>
        public static bool Rcv_GS_WARP_ACK(bool refresh, bool toWorld)
        {
            bool bHandled = StageSystem.CurrentStageHandleMessage("GS_WARP_ACK", refresh, toWorld);
            if (bHandled == false)
            {
                if (NrGlobalReference.Instance.IsEnableLog)
                {
                    TsLog.LogWarning("StageSystem.CurrentStageHandleMessage(GS_WARP_ACK) Handler not found");
                }
            }

            return bHandled;
        }

        /// <summary>
        /// Follows the same delegation as Rcv_GS_WARP_ACK; the warning includes the current stage
        /// name so the stage lacking a handler can be identified.
        /// </summary>
        public static bool Rcv_BATTLE_RESULT()
        {
            bool bHandled = StageSystem.CurrentStageHandleMessage("BATTLE_RESULT");
            if (bHandled == false)
            {
                if (NrGlobalReference.Instance.IsEnableLog)
                {
                    TsLog.LogWarning("{0}.BATTLE_RESULT Handler not found ###", StageSystem.GetCurrentStageName());
                }
            }

            return bHandled;
        }

        public static bool SetTerritoryPortalArrow(bool bSwitch)
        {
            return StageSystem.CurrentStageHandleMessage("SetTerritoryPortalArrow", bSwitch);
        }

        /// <summary>
        /// Only shows a title and message pair from the pre-patch text table; no stage change or
        /// packet send happens here.
        /// </summary>
        public static bool Rcv_WS_USER_LOGIN_MOVING_WORLD_ACK()
        {
            string strTitle = NrTSingleton<TableTextBeforePatch>.Instance.GetText("85");
            string strMessage = NrTSingleton<TableTextBeforePatch>.Instance.GetText("87");

            MsgBoxUI.Create(strTitle, strMessage);

            return true;
        }
        #endregion local wraparround gown functions =====================================


        /// <summary>
        /// Resets the stage stack directly rather than through a reservation and reports success
        /// unconditionally.
        /// </summary>
        public static bool ClearStageStack()
        {
            StageSystem.ResetStack();
            return true;
        }

        /// <summary>
        /// Builds or reuses the cached stage for stype and passes it to StageSystem.InsertPush, not
        /// to one of the Reserve methods used by MoveStage and PushStage.
        /// </summary>
        public static bool InsertPush(Scene.Type stype)
        {
            AStage nextStage = _CreateStage(stype);

            StageSystem.InsertPush(nextStage);

            return true;
        }

        /// <summary>
        /// Hands the cached or newly built stage to StageSystem.ReserveMoveStage and logs the
        /// source and target stage names. An stype without a mapping in _CreateStage only logs an
        /// error, and true is returned either way.
        /// </summary>
        public static bool MoveStage(Scene.Type stype)
        {
            AStage nextStage = _CreateStage(stype);

            if (nextStage == null)
            {
                TsLog.LogError("StageSystem.MoveStage(null) null parameter!");
            }
            else
            {
                StageSystem.ReserveMoveStage(nextStage);

                // 굳이 이렇게 로그 추가하여 검사한 이유는 우선순위가 높아서 
                // 스테이지 콜이 되돌아가서 다른 곳에 있는 jumpStage를 추적하기 위함이다.
                TsLog.Log("=== STAGE MOVE STAGE {0} to {1}", StageSystem.GetCurrentStageName(), nextStage.GetType().Name);
            }

            return true;
        }

        /// <summary>
        /// Refuses to reserve a push while a move is already reserved, returning false in that
        /// case. The stage is still created and cached by _CreateStage before that check runs.
        /// </summary>
        public static bool PushStage(Scene.Type stype)
        {
            AStage nextStage = _CreateStage(stype);

            if (StageSystem.IsReservedMoveStage == true)
            {
                TsLog.LogWarning("StageSystem PushStage Multiple Request! Please Debug!!!!!!");
                return false;
            }

            StageSystem.ReservePushStage(nextStage);

            return true;
        }

        public static bool PopStage()
        {
            StageSystem.ReservePopStage();
            return true;
        }

        /// <summary>
        /// Unlike PushStage, a pending move reservation only produces a warning and the reload
        /// still proceeds. The log afterwards records the current stage name and its co-task count.
        /// </summary>
        public static bool ReloadCurrentStage()
        {
            if (StageSystem.IsReservedMoveStage == true)
            {
                TsLog.LogWarning("StageSystem ReloadCurrentStage Multiple Request! Please Debug!!!!!!");
            }

            StageSystem.ReloadStage();

            TsLog.Log("StageSystem.ReloadStage - {0} : {1}", StageSystem.GetCurrentStageName(), StageSystem.GetCurrentStageCoTaskCount());

            return true;
        }

        /// <summary>
        /// Reserves a move to a new StgError built from logMessage. This stage does not come from
        /// _stageCache, so every call creates a fresh instance.
        /// </summary>
        public static bool GoToErrorStage(Scene.Type stype, string logMessage)
        {
            StageSystem.ReserveMoveStage(new StgError(logMessage));
            return true;
        }

        static bool GotoBattleReserve()
        {
            return StageSystem.CurrentStageHandleMessage("GotoBattleReserve");
        }

        /// <summary>
        /// Returns the cached stage for stype, or creates one from the switch and caches it.
        /// Several scene types share one class: READY with STG_INITIALIZE; LOGIN and TITLE with
        /// STG_LOGIN; TERRITORY, PATCH_GAME_INIT and LOGIC_GAME_INIT with STG_TERRITORY; WORLD with
        /// STG_WORLD. A type not in the switch returns null and is not cached, so each later
        /// request goes through the switch again.
        /// </summary>
        static AStage _CreateStage(Scene.Type stype)
        {
            AStage stg = null;

            if (_stageCache.TryGetValue(stype, out stg) == false)
            {
                switch (stype)
                {
                    case Scene.Type.STG_CUTSCENE: stg = new StgCutScene(); break;
                    case Scene.Type.STG_DUNGEON: stg = new StgDungeon(); break;
                    case Scene.Type.STG_INITIALIZE: case Scene.Type.READY: stg = new StgInitialize(); break;
                    case Scene.Type.STG_LOGIN: case Scene.Type.LOGIN: case Scene.Type.TITLE: stg = new StgLoginMobile(); break;
                    case Scene.Type.STG_MOBILENOTICE: stg = new StgMobileNotice(); break;
                    case Scene.Type.NPATCHLAUNCHER: stg = new StageNPatchLauncher(); break;
                    case Scene.Type.STG_SELECT_AVATAR: stg = new StgSelectAvatarMobile(); break;
                    case Scene.Type.STG_TERRITORY: case Scene.Type.TERRITORY: case Scene.Type.PATCH_GAME_INIT: case Scene.Type.LOGIC_GAME_INIT: stg = new StgTerritory(); break;
                    case Scene.Type.STG_WORLD: case Scene.Type.WORLD: stg = new StgWorldNew(); break;
                    case Scene.Type.STG_1STSYSTEMCHECK: stg = new Stg1stSystemCheck(); break;
                    case Scene.Type.STG_JUSTWAIT: stg = new StgJustWait(); break;
                    case Scene.Type.STG_SOLDIERBATCH: stg = new Stage_SoldierBatch(); break;
                }

                if (stg != null)
                {
                    _stageCache.Add(stype, stg);
                }
            }

            return stg;
        }

        /// <summary>
        /// Registers the quest dialog, then records its NPC in the position table under the
        /// dialog's unique key using five slots. If no entry exists, a new one is created with the
        /// NPC in slot 0. Otherwise the NPC is skipped when already present in any slot, or placed
        /// in the first slot equal to string.Empty, and dropped when all five are taken. Example:
        /// with slots A, B, empty, empty, empty, adding C fills slot 2 and adding B changes
        /// nothing. The result is SetData's return value.
        /// </summary>
        public static bool Set_Quest_Dialog_Info(QUEST_DLG_INFO info)
        {
            NrTSingleton<CQuestManager>.Instance.AddQuestDlg(info);

            QUEST_NPC_POS_INFO npcInfo = NrTSingleton<NrBaseTableManager>.Instance.GetQuestNPCPosInfo(info.strDialogUnique);
            if (null == npcInfo)
            {
                npcInfo = new QUEST_NPC_POS_INFO();
                npcInfo.strUnique = info.strDialogUnique;
                npcInfo.CHAR_CODE[0] = info.QuestDlgCharCode;
            }
            else
            {
                bool bIsSameNPC = false;
                for (int i = 0; i < 5; i++)
                {
                    if (npcInfo.CHAR_CODE[i] == info.QuestDlgCharCode)
                    {
                        bIsSameNPC = true;
                    }
                }

                // 같은 NPC가 표시되어 있지 않으면 표시하라.
                // 따라서 서버가 보낸 npc 의 위치정보는 5개 이후가 있는 경우 5개 이후는 버린다.
                if (bIsSameNPC == false)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (npcInfo.CHAR_CODE[i] == string.Empty)
                        {
                            npcInfo.CHAR_CODE[i] = info.QuestDlgCharCode;
                            break;
                        }
                    }
                }
            }

            return NrTSingleton<NrBaseTableManager>.Instance.SetData(npcInfo);
        }

        /// <summary>
        /// Returns the data from the object's TsGameDataAdapter component, or null when the object
        /// has no such component.
        /// </summary>
        public static TsGameData GetGameData(GameObject go)
        {
            TsGameDataAdapter adapter = go.GetComponent<TsGameDataAdapter>();
            if (adapter != null)
            {
                return adapter.GetGameData();
            }
            return null;
        }

        /// <summary>
        /// Loads the drop-down form and passes the list to it only when the cast succeeds; true is
        /// returned even if the form could not be loaded.
        /// </summary>
        public static bool ShowDropDownDLG(DropDownList list)
        {
            MobileDropDownDlg n_DropDown = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DROPDOWN_DLG) as MobileDropDownDlg;
            if (n_DropDown != null)
            {
                n_DropDown.SetData(list);
            }
            return true;
        }

        public static bool Main_UI_SystemMessage_ADDMessage(string msg)
        {
            Main_UI_SystemMessage.ADDMessage(msg);
            return true;
        }

        public static bool Main_UI_SystemMessage_ADDMessageWithType(string msg, SYSTEM_MESSAGE_TYPE type)
        {
            Main_UI_SystemMessage.ADDMessage(msg, type);
            return true;
        }

        public static bool Show_SYSTEMMSGBOX_DLG(string title, string msg)
        {
            MsgBoxUI.CreateOnce(title, msg, G_ID.SYSTEMMSGBOX_DLG);
            return true;
        }

        public static bool ResetServerSelectionList()
        {
            return true;
        }

        /// <summary>
        /// Builds an OK-only box under MSGBOX_NOCLOSE_DLG with texts from keys 106, 92 and 121, and
        /// passes netb as the callback object. The OK handler below casts that object back to
        /// NrNetBase and calls BtnCloseApplication on it.
        /// </summary>
        public static bool Show_MSGBOX_NOCLOSE_DLG(PROTOCOL.NrNetBase netb)
        {
            string strTitle = NrTSingleton<TableTextBeforePatch>.Instance.GetText("106");
            string strMessage = NrTSingleton<TableTextBeforePatch>.Instance.GetText("92");
            string strBtnText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("121");

            MsgBoxUI msgbox = MsgBoxUI.Create(NrNetBase_BtnCloseApplication, netb,
                strTitle, strMessage, eMsgType.MB_OK, G_ID.MSGBOX_NOCLOSE_DLG);
            msgbox.SetButtonOKText(strBtnText);

            return true;
        }

        public static void NrNetBase_BtnCloseApplication(MsgBoxUI a_cthis, System.Object a_oObject)
        {
            PROTOCOL.NrNetBase netb = a_oObject as PROTOCOL.NrNetBase;
            netb.BtnCloseApplication();
        }

        /// <summary>
        /// Shows the message only when MSGBOX_DLG is not already visible, so a request made while
        /// one box is open is dropped. The text comes from TableText by group and key.
        /// </summary>
        public static bool ShowMsgBox(string groupkey, string textkey)
        {
            if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.MSGBOX_DLG) == false)
            {
                string strMsg = NrTSingleton<TableText>.Instance.GetText(groupkey, textkey);
                MsgBoxUI.Create(string.Empty, strMsg);
            }
            return true;
        }

        public static bool ShowWebAlert(string msg)
        {
            NrTSingleton<NrMainSystem>.Instance.Alert(msg);
            return true;
        }

        /// <summary>
        /// Each tooltip helper loads TOOLTIP_DLG and calls the Set_Tooltip overload that matches
        /// its data; when the loaded form is not a Tooltip_Dlg, nothing is set.
        /// </summary>
        public static bool DLG_ToolTip_GID_STR(G_ID c_eWindowID, string m_strToolTip)
        {
            Tooltip_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
            if (dlg != null)
            {
                dlg.Set_Tooltip(c_eWindowID, m_strToolTip);
            }
            return true;
        }

        public static bool DLG_ToolTip_GID_ITEM(G_ID c_eWindowID, Plugin_Item.GameItem item)
        {
            Tooltip_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
            if (dlg != null)
            {
                dlg.Set_Tooltip(c_eWindowID, item);
            }
            return true;
        }

        public static bool DLG_ToolTip_GID_UNIQUE(G_ID c_eWindowID, long m_lItemUnique)
        {
            Tooltip_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
            if (dlg != null)
            {
                dlg.Set_Tooltip(c_eWindowID, m_lItemUnique);
            }
            return true;
        }

        public static bool DLG_ToolTip_GID_KIND_WEAPON(G_ID c_eWindowID, short m_shSolKind, byte m_byWeapon)
        {
            Tooltip_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
            if (dlg != null)
            {
                // The weapon byte is widened to short so the call reaches the two-short
                // Set_Tooltip overload, the same overload the magic helper uses.
                dlg.Set_Tooltip(c_eWindowID, m_shSolKind, (short)m_byWeapon);
            }
            return true;
        }

        public static bool DLG_ToolTip_GID_KIND_MAGIC(G_ID c_eWindowID, short m_shSolKind, short m_shBattleLevel)
        {
            Tooltip_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
            if (dlg != null)
            {
                dlg.Set_Tooltip(c_eWindowID, m_shSolKind, m_shBattleLevel);
            }
            return true;
        }

        /// <summary>
        /// Dispatches on the runtime type of obj. A GameItem goes to the item overload, and
        /// BATTLESKILL_DATA goes to the overload taking its skill unique and level. Any other type
        /// leaves the tooltip unset.
        /// </summary>
        public static bool DLG_Tooltip_Second(G_ID c_eWindowID, object obj)
        {
            Tooltip_Second_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_SECOND_DLG) as Tooltip_Second_Dlg;
            if (obj is Plugin_Item.GameItem)
            {
                dlg.Set_Tooltip(c_eWindowID, (Plugin_Item.GameItem)obj);
            }
            else if (obj is BATTLESKILL_DATA)
            {
                dlg.Set_Tooltip(c_eWindowID, ((BATTLESKILL_DATA)obj).BattleSkillUnique, ((BATTLESKILL_DATA)obj).BattleSkillLevel);
            }

            return true;
        }

        /// <summary>
        /// Both sound helpers request the clip by domain, category and audio key. They differ only
        /// in the download callback: this one plays the clip immediately, and the next one hands it
        /// to the system-sound handler.
        /// </summary>
        public static bool Sound_RequestAudioClipImmedatePlay(string domainKey, string categoryKey, string audioKey)
        {
            TsAudioManager.Container.RequestAudioClip(domainKey, categoryKey, audioKey, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return true;
        }

        public static bool Sound_RequestAudioClipForSystem(string domainKey, string categoryKey, string audioKey)
        {
            TsAudioManager.Container.RequestAudioClip(domainKey, categoryKey, audioKey, NrAudioClipDownloaded.OnEventAudioClipDownloadedForSystem);	//UI에서 사운드 플레이 - Intro PortalView
            return true;
        }

        /// <summary>
        /// Opens the help URL, then reports a PARAM_KIND_QUESTUI_CHECK_ADD quest parameter with an
        /// increment of 1 to the quest system.
        /// </summary>
        public static bool NewOpenURL(string URL)
        {
            NrNewOpenURL.NewOpenHelp_URL(URL);
            NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal((short)QuestParamKind.PARAM_KIND_QUESTUI_CHECK_ADD, 0L, 1L);

            return true;
        }

        public static bool NrChatManager_MobileUpdatePortalWarp()
        {
            NrTSingleton<NrChatManager>.Instance.MobileUpdatePortalWarp();
            return true;
        }

        public static bool SetFocusUI()
        {
            return true;
        }

        #region ########################## Preload #############################

        /// <summary>
        /// Preload
        /// </summary>
        private static bool _InitForm(G_ID GID)
        {
            // Only a form that already exists is initialized; a missing form is skipped and true
            // is still returned.
            EzForm eform = NrTSingleton<FormsManager>.Instance.GetForm(GID);
            if (eform != null)
                eform.InitData();

            return true;
        }

        /// <summary>
        /// Preload
        /// </summary>
        public static bool GUICamera_MAINDLG()
        {
            return true;
        }

        public static bool GUICamera_BATTLE()
        {
            return true;
        }


        public static bool NrMainSystem_Alert(string text)
        {
            NrTSingleton<NrMainSystem>.Instance.Alert(text);
            return true;
        }

        public static bool NrMainSystem_QuitGame()
        {
            NrTSingleton<NrMainSystem>.Instance.QuitGame();
            return true;
        }

        public static bool NrMainSystem_ResetScene()
        {
            NrTSingleton<NrMainSystem>.Instance.GetGUIBehaviour().ResetScene();
            return true;
        }


        /// <summary>
        /// The window ID is cast to G_ID and stored in the FormClose condition before OnTrigger
        /// fires, so the trigger runs with this window's ID already set.
        /// </summary>
        public static bool EventConditionHandler_FormClose(int WindowID)
        {
            NrTSingleton<EventConditionHandler>.Instance.FormClose.Value.Set((G_ID)WindowID);
            NrTSingleton<EventConditionHandler>.Instance.FormClose.OnTrigger();
            return true;
        }

        public static bool FormsManager_UIShowCondition(EzForm form)
        {
            // When FormsUtil's show condition holds, the form's window ID is queued through
            // InsertReserveGID and the form is hidden. Otherwise the form is left untouched.
            if (NrTSingleton<FormsUtil>.Instance.UIShowCondition())
            {
                NrTSingleton<FormsUtil>.Instance.InsertReserveGID((G_ID)form.WindowID);
                //2018.08.06 Fix. Form Show 후 Hide로 Destroy 영향을 없앴습니다.
                form.Hide();
            }
            return true;
        }

        public static bool NrChatManager_MobileMotionChangeSize(bool bChange)
        {
            NrTSingleton<NrChatManager>.Instance.MobileMotionChangeSize(bChange);
            return true;
        }

        public static bool LinkTextProcessor(LinkText.TYPE linkTextType, string strText, string strTextKey, System.Object objData)
        {
            NrLinkTextProcessor.LinkTextProcessor(linkTextType, strText, strTextKey, objData);
            return true;
        }

        public static bool LinkTextProcessorRightClick(LinkText.TYPE linkTextType, string strText, string strTextKey, System.Object objData)
        {
            NrLinkTextProcessor.LinkTextProcessorRightClick(linkTextType, strText, strTextKey, objData);
            return true;
        }

        public static bool Shake_UsingPacket()
        {
            return true;
        }

        public static void QuestToggle()
        {
            // Asks the right-menu quest form to update its quest list, and only when that form is
            // currently available.
            RightMenuQuestUI quest = (RightMenuQuestUI)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.RIGHTMENU_QUEST_DLG);
            if (quest != null)
            {
                quest.QuestUpdate();
            }
        }

        public static void DeleteChar(int id)
        {
            NrTSingleton<NrCharacterManager>.Instance.DeleteChar(id);
        }

        public static void Alert(string strMsg)
        {
            NrTSingleton<NrMainSystem>.Instance.Alert(strMsg);
        }

        public static void LoadSequenceInfo()
        {
            NrTSingleton<GameDramaBackgroundPreDownLoader>.Instance.LoadSequenceInfo();
        }

        public static void NpcTalkDlgClose()
        {
            // The NPC talk dialog is cleared before it closes; if the form is not loaded or is not
            // an NpcTalkUI_DLG, nothing happens.
            NpcTalkUI_DLG npc = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.NPCTALK_DLG) as NpcTalkUI_DLG;
            if (npc != null)
            {
                npc.Clear();
                npc.Close();
            }
        }

        /// <summary>
        /// Writes the version string, last commit time and build time from BUILD.TKVersion to the
        /// log at warning level, then returns true.
        /// </summary>
        public static bool BuildVer()
        {
            TsLog.LogWarning("Version: [{0}]", BUILD.TKVersion.mVersion);
            TsLog.LogWarning("SVN Time :[{0}]", BUILD.TKVersion.mLastCommitTime);
            TsLog.LogWarning("Build Time :[{0}]", BUILD.TKVersion.mBuildingTime);
            return true;
        }

        public static void ReloginSocketDisConnect()
        {
            // Shows a message from text keys 106 and 122 on a black background; confirming it
            // calls ReloginSocketDisConnectOK.
            string title = NrTSingleton<TableTextBeforePatch>.Instance.GetText("106");
            string message = NrTSingleton<TableTextBeforePatch>.Instance.GetText("122");
            MsgBox_Dlg.SetMsgBlackBg(title, message, ReloginSocketDisConnectOK, null);
        }

        /// <summary>
        /// 재로그인
        /// </summary>
        public static void ReloginSocketDisConnectOK(System.Object obj)
        {
            // Init_PlayerPrefInfo runs before ReLogin(true, false), so the relogin starts after
            // the stored preference info has been reinitialized.
            NrTSingleton<NrMainSystem>.Instance.Init_PlayerPrefInfo();
            NrTSingleton<NrMainSystem>.Instance.ReLogin(true, false);
        }
        #endregion ########################## Preload #############################
    }
}
