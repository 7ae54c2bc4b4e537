using Teldetec.Framework.Stage;

namespace PROTOCOL
{
    /// <summary>
    /// The world server's answers on the way from the login to a character in the game: the
    /// encrypt key a fresh connection is greeted with (answered with the world login, or taken by
    /// a relogin that waits for it), the login, the account's character list, the connect to the
    /// game server, and the making and deleting of characters.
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
    }
}
