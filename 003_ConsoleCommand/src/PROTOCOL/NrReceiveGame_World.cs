using Teldetec.Framework.Stage;

namespace PROTOCOL
{
    /// <summary>
    /// The world server's answers on the way from the login to a character in the game: the
    /// encrypt key a fresh connection is greeted with (answered with the world login, or taken by
    /// a relogin that waits for it), the login, the account's character list, the connect to the
    /// game server, and the making and deleting of characters. Then the world map's: the avatar's
    /// territories at login (its castle's place), the units around a place on the map, one unit,
    /// and the avatar's marches: set out, listed, at their target, their result, home again.
    /// </summary>
    internal partial class NrReceiveGame
    {
        public static void WS_ENCRYPTKEY_NFY(NkDeserializePacket kDeserializePacket)
        {
            kDeserializePacket.GetPacket<WORLD.WS_ENCRYPTKEY_NFY>();

            // A relogin after a lost connection sends its own request once the key is there.
            if (NrTSingleton<CAutoRelogin>.Instance.IsWaitingEncryptKey())
            {
                NrTSingleton<CAutoRelogin>.Instance.OnReceivedEncryptKey();
                return;
            }

            // The world login carries what the auth server's login left: the account's serial
            // number, its SSO key and the account id.
            NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            WORLD.WS_USER_LOGIN_REQ kPacket = new WORLD.WS_USER_LOGIN_REQ();
            kPacket.eAuthSystemType = (int)YUI.Instance.GetAuthType();
            kPacket.eCountryCode = (int)NrGlobalReference.Instance.CURRENT_COUNTRY_CODE;
            kPacket.i64SN = account.m_i64SN;
            TKString.StringChar(account.m_strSSOKey, ref kPacket.szSSOKey);
            TKString.StringChar(account.m_szUserID, ref kPacket.szAccountID);
            if (!TsPlatform.IsEditor)
            {
                TKString.StringChar(TsPlatform.Operator.GetMobileDeviceId(), ref kPacket.szHWID);
                TKString.StringChar(TsPlatform.Operator.GetMobileDeviceId(), ref kPacket.szDeviceToken);
                TKString.StringChar(UnityEngine.SystemInfo.deviceModel, ref kPacket.szDeviceProductCode);
                TKString.StringChar(TsPlatform.Operator.GetOSVersion(), ref kPacket.szDeviceOSVersion);
            }
            SendPacket.GetInstance().SendObject(GAME.ID.ePACKET_ID.WS_USER_LOGIN_REQ, kPacket);
        }

        public static void WS_USER_LOGIN_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_USER_LOGIN_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_USER_LOGIN_ACK>();
            if (packet.Result != 0)
            {
                TsLog.LogError("[Login] WS_USER_LOGIN_ACK Fail : {0}", packet.Result);
                GameMessage.MsgHandler.Handle("Failed_Login_Process");
                return;
            }

            // The account and session key the game server's auth (GS_AUTH_SESSION_REQ) and a
            // relogin send back.
            NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            account.m_UID = packet.UID;
            account.m_siAuthSessionKey = packet.SessionKey;
            account.m_i64AccountWorldInfoKey = packet.i64AccountWorldInfoKey;
            string strSSOKey = TKString.NEWString(packet.szSSOKey);
            if (!string.IsNullOrEmpty(strSSOKey))
                account.m_strSSOKey = strSSOKey;

            SendPacket.GetInstance().SendObject(GAME.ID.ePACKET_ID.WS_CHARLIST_REQ, new WORLD.WS_CHARLIST_REQ());
        }

        /// <summary>
        /// NumChars character records follow the head. The character last played (the one the
        /// game was started with, else the one the server names) is connected at once; without
        /// one the avatar select (and make) stage opens.
        /// </summary>
        public static void WS_CHARLIST_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_CHARLIST_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_CHARLIST_ACK>();
            if (packet.Result != 0)
            {
                TsLog.LogError("[Login] WS_CHARLIST_ACK Fail : {0}", packet.Result);
                return;
            }

            NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            for (int i = 0; i < account.m_bSlot.Length; i++)
            {
                account.m_bSlot[i] = false;
                account.m_kCharInfo[i] = null;
            }
            account.m_siCharListNum = packet.NumChars;

            long lLatestCID = NrTSingleton<NrMainSystem>.Instance.GetLastestCID();
            if (lLatestCID <= 0)
                lLatestCID = packet.charID;

            bool bHasLatest = false;
            for (int i = 0; i < packet.NumChars; i++)
            {
                WORLD.NEW_CHAR_INFO info = kDeserializePacket.GetPacket<WORLD.NEW_CHAR_INFO>();
                if (info == null)
                    break;
                // Slot i holds character index i + 1.
                if (info.CharIdx >= 1 && info.CharIdx <= account.m_bSlot.Length)
                {
                    account.m_bSlot[info.CharIdx - 1] = true;
                    account.m_kCharInfo[info.CharIdx - 1] = info;
                }
                if (lLatestCID > 0 && info.CID == lLatestCID)
                    bHasLatest = true;
            }

            if (bHasLatest)
            {
                NrTSingleton<NrMainSystem>.Instance.SetLastestCID(lLatestCID);
                GameMessage.Private.FacadeHandler.Req_CONNECT_GAMESERVER_REQ(lLatestCID, NrGlobalReference.Instance.CURRENT_COUNTRY_CODE);
            }
            else
            {
                GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.STG_SELECT_AVATAR);
            }
        }

        /// <summary>
        /// StgInitialize waits for the flag and sends the auth itself; any other stage handles the
        /// answer as its Rcv_WS_CONNECT_GAMESERVER_ACK. An account whose second password this sign-in
        /// has not entered is asked for it first.
        /// </summary>
        public static void WS_CONNECT_GAMESERVER_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_CONNECT_GAMESERVER_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_CONNECT_GAMESERVER_ACK>();
            if (packet.Result == SECONDPASS_REQUIRED)
            {
                AskSecondPass();
                return;
            }
            if (packet.Result != 0)
            {
                TsLog.LogError("[Login] WS_CONNECT_GAMESERVER_ACK Fail : {0}", packet.Result);
                return;
            }

            if (Scene.IsCurScene(Scene.Type.GAME))
                StgInitialize.connect_gameserver = true;
            else
                GameMessage.MsgHandler.Handle("Rcv_WS_CONNECT_GAMESERVER_ACK");
        }

        public static void WS_USER_LOGIN_MOVING_WORLD_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_USER_LOGIN_MOVING_WORLD_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_USER_LOGIN_MOVING_WORLD_ACK>();
            if (packet.Result != 0)
            {
                GameMessage.MsgHandler.Handle("Rcv_WS_USER_LOGIN_MOVING_WORLD_ACK");
                return;
            }
            GameMessage.Private.FacadeHandler.Req_CONNECT_GAMESERVER_REQ(packet.CID, NrGlobalReference.Instance.CURRENT_COUNTRY_CODE);
        }

        public static void WS_USER_RELOGIN_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_USER_RELOGIN_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_USER_RELOGIN_ACK>();
            if (packet.Result == 0)
                NrTSingleton<CAutoRelogin>.Instance.OnReloginSuccessed();
            else
                NrTSingleton<CAutoRelogin>.Instance.OnReloginFailed();
        }

        /// <summary>
        /// The rename dialog, when open, takes the answer; else it is the make step's check:
        /// R_OK lets the waiting make step create the character.
        /// </summary>
        public static void WS_NAME_DUPLICATION_CHECK_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_NAME_DUPLICATION_CHECK_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_NAME_DUPLICATION_CHECK_ACK>();

            DLG_ChangeCharName dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DLG_CHAGEHERNAME) as DLG_ChangeCharName;
            if (dlg != null)
            {
                dlg.CharNameCheck(packet);
                return;
            }

            TLCustomizingStateManager.Instance.HasNameCheck = true;
            TLCustomizingStateManager.Instance.isCharNameOverlapMessage = packet.Result == (byte)WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_OK;
            if (!TLCustomizingStateManager.Instance.isCharNameOverlapMessage)
                TsLog.Log("[Login] name {0} refused: {1}", TKString.NEWString(packet.szCharName), (WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT)packet.Result);
        }

        /// <summary>
        /// The made character takes a place in the account and becomes the one to play; the make
        /// step has already gone back to the select step.
        /// </summary>
        public static void WS_CREATE_CHAR_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_CREATE_CHAR_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_CREATE_CHAR_ACK>();
            if (packet.Result != 0)
            {
                TsLog.LogError("[Login] WS_CREATE_CHAR_ACK Fail : {0}", packet.Result);
                return;
            }

            NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            account.m_siCharListNum++;
            // Its place is the first free slot, as the server gives it (slot i holds index i + 1);
            // a made character starts at level 1.
            for (int i = 0; i < account.m_bSlot.Length; i++)
            {
                if (account.m_bSlot[i])
                    continue;
                WORLD.NEW_CHAR_INFO info = new WORLD.NEW_CHAR_INFO();
                info.CID = packet.CID;
                info.Level = 1;
                info.Country = packet.ui8Country;
                info.CharKind = packet.i32CharKind;
                info.CharIdx = i + 1;
                info.szCharName = packet.szCharName;
                account.m_bSlot[i] = true;
                account.m_kCharInfo[i] = info;
                break;
            }
            NrTSingleton<NrMainSystem>.Instance.SetLastestCID(packet.CID);
        }

        public static void WS_DELETE_CHAR_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_DELETE_CHAR_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_DELETE_CHAR_ACK>();
            NrTSingleton<cCharacterDeleteManager>.Instance.RecvDelAbleState(packet);
        }

        /// <summary>
        /// NumTerritories territory records follow the head: the avatar's own, the first being the
        /// one its castle stands for on the world map (UserTerritroyManager).
        /// </summary>
        public static void GS_LOGIN_TERRITORY_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_LOGIN_TERRITORY_INFO_NFY packet = kDeserializePacket.GetPacket<GAME.GS_LOGIN_TERRITORY_INFO_NFY>();
            for (int i = 0; i < packet.NumTerritories; i++)
            {
                Protocol.Plugin.Define.TERRITORY_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.TERRITORY_INFO>();
                if (info == null)
                    break;
                if (!TerritoryInfoManager.GetInstance().Contain(info.TID))
                    TerritoryInfoManager.GetInstance().SetInfo(info);
                if (i == 0)
                    UserTerritroyManager.Set_UserTerritory(info);
            }
        }

        /// <summary>
        /// The units around the asked place, count records after the head. A list may come in
        /// several answers: the one with start set begins it (the units known before are let go),
        /// the one with end set closes it, and then the map draws them (a move draws the moving
        /// kinds only).
        /// </summary>
        public static void GS_WORLDMAP_UNITLIST_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WORLDMAP_UNITLIST_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WORLDMAP_UNITLIST_ACK>();
            if (packet.result != 0)
            {
                TsLog.LogError("GS_WORLDMAP_UNITLIST_ACK Fail : {0}", packet.result);
                return;
            }
            if (packet.start != 0)
                NrTSingleton<WorldCellManager>.Instance.ClearUnitList();
            for (int i = 0; i < packet.count; i++)
            {
                Protocol.Plugin.Define.WORLDMAP_UNIT_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.WORLDMAP_UNIT_INFO>();
                if (info == null)
                    break;
                NrTSingleton<WorldCellManager>.Instance.AddUnitList(info, false);
            }
            if (packet.end == 0)
                return;

            DrawUnitsBehaviour.RecvWorldData = true;
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if (dlg == null)
                return;
            if (packet.drawType == (int)Protocol.Plugin.Define.eWORLDMAP_DRAW_TYPE.MOVE)
                dlg.DrawUnitsMoveType();
            else
                DrawUnitsBehaviour.Draw();
        }

        /// <summary>
        /// The unit at the asked place as the server has it now, after the head when result is 0:
        /// the map's copy is brought up to date and drawn again.
        /// </summary>
        public static void GS_WORLDMAP_UNIT_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WORLDMAP_UNIT_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WORLDMAP_UNIT_ACK>();
            if (packet.result != 0)
                return;
            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.WORLDMAP_UNIT_INFO>();
            if (info == null)
                return;
            NrTSingleton<WorldCellManager>.Instance.RefreshUnitInfo(info);
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if (dlg != null)
                dlg.DrawUnit(info, true);
        }

        /// <summary>
        /// A march set out (WarManager draws it on the map); a refused one shows the code's message
        /// of its result.
        /// </summary>
        public static void GS_WAR_START_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WAR_START_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WAR_START_ACK>();
            if (packet.result != 0)
            {
                NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)packet.result, 0, 0, 0);
                return;
            }
            NrTSingleton<WarManager>.Instance.Set(packet.battle_info);
        }

        /// <summary>The avatar's marches, count records after the head; one no longer listed has ended.</summary>
        public static void GS_WAR_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WAR_LIST_NFY packet = kDeserializePacket.GetPacket<GAME.GS_WAR_LIST_NFY>();
            System.Collections.Generic.List<long> listed = new System.Collections.Generic.List<long>();
            for (int i = 0; i < packet.count; i++)
            {
                Protocol.Plugin.Define.BATTLE_INFO info = kDeserializePacket.GetPacket<Protocol.Plugin.Define.BATTLE_INFO>();
                if (info == null)
                    break;
                listed.Add(info.war_id);
                NrTSingleton<WarManager>.Instance.Set(info);
            }
            foreach (MyWarInfoClient war in NrTSingleton<WarManager>.Instance.GetWarListArray())
            {
                if (!listed.Contains(war.battle_info.war_id))
                    NrTSingleton<WarManager>.Instance.Remove(war.battle_info.war_id);
            }
        }

        /// <summary>A march has reached its target and fights there.</summary>
        public static void GS_WORLDMAP_BATTLE_START_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WORLDMAP_BATTLE_START_NFY packet = kDeserializePacket.GetPacket<GAME.GS_WORLDMAP_BATTLE_START_NFY>();
            if (packet.result == 0)
                NrTSingleton<WarManager>.Instance.Set(packet.battle_info);
        }

        /// <summary>The fight of a march is over: the map shows its target's state again.</summary>
        public static void GS_WORLDMAP_BATTLE_RESULT_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WORLDMAP_BATTLE_RESULT_NFY packet = kDeserializePacket.GetPacket<GAME.GS_WORLDMAP_BATTLE_RESULT_NFY>();
            TsLog.Log("[World] battle of general {0} with unit {1} (type {2}, level {3}): {4}", packet.general_id, packet.enemy_info.mon_id,
                packet.enemy_info.unit_type, packet.enemy_info.mon_level, packet.win != 0 ? "won" : "lost");
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if (dlg != null)
                dlg.RefreshCurCell();
        }

        /// <summary>
        /// The monster found for the monster window's next target: the map moves to it and the window shows
        /// it, as a tap on it does; the search's spinner closes.
        /// </summary>
        public static void GS_WORLDMAP_FIND_NEAR_MON_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WORLDMAP_FIND_NEAR_MON_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WORLDMAP_FIND_NEAR_MON_ACK>();
            LoadingSpin_Dlg.Show_LoadingSpin(false);
            if (packet.result != 0)
                return;
            World_Main_Dlg world = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if (world != null)
                world.move_view_tween(packet.find_mon.pos.m_iPosX * WorldCellManager.CELL_WIDTH, packet.find_mon.pos.m_iPosY * WorldCellManager.CELL_HEIGHT, true);
            NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = packet.find_mon;
            World_Monster_Info_Dlg infoDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<World_Monster_Info_Dlg>(G_ID.WORLD_MONSTER_INFO_DLG);
            if (infoDlg != null)
            {
                infoDlg.SetMonster(packet.find_mon);
                infoDlg.Open<World_Monster_Info_Dlg>();
            }
        }

        /// <summary>A march is home: it leaves the march list.</summary>
        public static void GS_WAR_RETURN_COMPLETE_NFY(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WAR_RETURN_COMPLETE_NFY packet = kDeserializePacket.GetPacket<GAME.GS_WAR_RETURN_COMPLETE_NFY>();
            if (packet.result == 0)
                NrTSingleton<WarManager>.Instance.Remove(packet.battle_info.war_id);
        }
    }
}
