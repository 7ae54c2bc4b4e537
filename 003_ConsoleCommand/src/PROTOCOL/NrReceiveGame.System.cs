namespace PROTOCOL
{
    /// <summary>
    /// The answers of the account's system menu: the second password entered (a login goes on to
    /// the game, a delete to its request), and set (the set window closes), a refusal's result
    /// the notify text of its number, shown as the entry window shows its own refusals; the
    /// character reset (free or with its item) to the delete manager, which takes the old
    /// character away; the customer centre's one-time key to the web view manager, which opens
    /// the centre's address with it.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// WS_CONNECT_GAMESERVER_ACK's result while the account's second password has not been
        /// entered since the sign-in: the second password window asks for it.
        /// </summary>
        internal const int SECONDPASS_REQUIRED = 2131;

        static void ShowSecondPassError(int a_nResult)
        {
            string str = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.SecondPassErrorString(a_nResult);
            string caption = NrTSingleton<TableText>.Instance.GetText("Interface", "2238");
            MsgBoxUI.Create(caption, str);
        }

        /// <summary>
        /// The second password window asks for it before the connect to the game is sent again.
        /// </summary>
        static void AskSecondPass()
        {
            DLG_SencondPass_Set dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.SECOND_PASSWORD_SET_DLG) as DLG_SencondPass_Set;
            if (dlg != null)
            {
                dlg.SetState((int)DLG_SencondPass_Set.eDLG_STATE.eDLG_STATE_SECONDPASS_CONFIRM);
            }
        }

        public static void WS_CHAR_SECONDPASS_CHECK_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_CHAR_SECONDPASS_CHECK_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_CHAR_SECONDPASS_CHECK_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.Result != 0)
            {
                ShowSecondPassError(packet.Result);
                return;
            }
            // A delete's window is closed by the delete's answer.
            if (packet.i32SecPassRequireType == (int)DLG_SencondPass_Set.eSecondPassRequre_Type.eReqCharDelete)
            {
                NrTSingleton<cCharacterDeleteManager>.Instance.RecvSecondPassCorrect();
                return;
            }
            NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.SECOND_PASSWORD_SET_DLG);
            GameMessage.Private.FacadeHandler.Req_CONNECT_GAMESERVER_REQ(NrTSingleton<NrMainSystem>.Instance.GetLastestCID(), NrGlobalReference.Instance.CURRENT_COUNTRY_CODE);
        }

        public static void WS_SECONDPASS_SET_ACK(NkDeserializePacket kDeserializePacket)
        {
            WORLD.WS_SECONDPASS_SET_ACK packet = kDeserializePacket.GetPacket<WORLD.WS_SECONDPASS_SET_ACK>();
            if (packet == null)
            {
                return;
            }
            if (packet.Result != 0)
            {
                ShowSecondPassError(packet.Result);
                return;
            }
            G_ID[] ids = new G_ID[] { G_ID.CERTI_DLG, G_ID.DLG_SECONDPASS_CONFIRM, G_ID.DLG_SencondPass_Confirm };
            for (int i = 0; i < ids.Length; i++)
            {
                NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(ids[i]);
            }
        }

        public static void GS_CHARACTER_INIT_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_CHARACTER_INIT_ACK packet = kDeserializePacket.GetPacket<GAME.GS_CHARACTER_INIT_ACK>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<cCharacterDeleteManager>.Instance.RecvDelAbleState(packet);
        }

        public static void GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK packet = kDeserializePacket.GetPacket<GAME.GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK>();
            if (packet == null)
            {
                return;
            }
            NrTSingleton<cCharacterDeleteManager>.Instance.RecvDelAbleState(packet);
        }

        /// <summary>
        /// The answer to the customer centre's (and a restriction's) address request: the web view
        /// manager, told what to open by its Wait, opens it with the key.
        /// </summary>
        public static void GS_WEB_URL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GAME.GS_WEB_URL_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WEB_URL_ACK>();
            if (packet == null)
            {
                return;
            }
            NrWebViewManager.I.OpenUrlAndOtp(packet.otp);
        }
    }
}
