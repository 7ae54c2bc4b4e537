// Stand-in for the game's servers: the account's system menu. The push options are kept with the
// avatar. A character reset replaces the avatar with a new one of its name, slot and kind (a new
// CID, level 1, what a new avatar starts with), free or for the reset item; a deleted one leaves
// the account. The customer centre gets a one-time key and this machine's address for it.
// The second password: a code for
// setting it is "texted" to the phone the client names (the text is logged: the stand-in has no
// phone line; the code is the config's [standin] sms_code, else a new random one), the password
// is set with that code, kept with the account, and must be entered once a sign-in before an avatar
// is connected to the game (the connect is refused until then) and is checked when entered.
using System;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The second password's results are the client's notify texts of the same number
        // (NrCharAccountInfo.SecondPassErrorString); 0 is done.
        const int SECONDPASS_WRONG = 2130;
        /// <summary>The connect's result while the sign-in has not entered the account's second password (the client asks for it).</summary>
        const int SECONDPASS_REQUIRED = 2131;
        const int SECONDPASS_CODE_WRONG = 2132;
        const int SECONDPASS_EMPTY = 2137;
        /// <summary>How long a texted code holds, in seconds.</summary>
        const int ACCREDIT_SECONDS = 180;

        void OnSystem()
        {
            Action<GameLink, Session, NkDeserializePacket> connect = m_Handlers[(int)ePACKET_ID.WS_CONNECT_GAMESERVER_REQ];
            m_Handlers[(int)ePACKET_ID.WS_CONNECT_GAMESERVER_REQ] = (link, s, packet) =>
            {
                if (s.Account == null || string.IsNullOrEmpty(s.Account.SecondPass) || s.Account.SecondPassSignIn == s.Account.AuthKey)
                {
                    connect(link, s, packet);
                    return;
                }
                WS_CONNECT_GAMESERVER_REQ req = Packets.Body(packet.GetPacket<WS_CONNECT_GAMESERVER_REQ>(), typeof(WS_CONNECT_GAMESERVER_REQ));
                Log("account {0} has a second password not entered since its sign-in: the connect waits for it", s.Account.SN);
                link.Send(ePACKET_ID.WS_CONNECT_GAMESERVER_ACK, new WS_CONNECT_GAMESERVER_ACK { i64PacketKey = req.i64PacketKey, Result = SECONDPASS_REQUIRED });
            };

            On<WS_CHAR_SECONDPASS_CHECK_REQ>(ePACKET_ID.WS_CHAR_SECONDPASS_CHECK_REQ, CheckSecondPass);
            On<WS_SECONDPASS_ACCREDIT_REQ>(ePACKET_ID.WS_SECONDPASS_ACCREDIT_REQ, SendAccreditCode);
            On<WS_SECONDPASS_SET_REQ>(ePACKET_ID.WS_SECONDPASS_SET_REQ, SetSecondPass);

            On<PROTOCOL.GS_CHAR_PUSHOPTION_SET_REQ>(ePACKET_ID.GS_CHAR_PUSHOPTION_SET_REQ, (link, s, req) =>
            {
                if (s.Avatar == null)
                    return;
                s.Avatar.PushOptions = req.pushOption.ToList();
                State.Save();
                Log("avatar {0}: push options {1}", s.Avatar.CID, string.Join(" ", s.Avatar.PushOptions));
            });
            On<GS_CHARACTER_INIT_REQ>(ePACKET_ID.GS_CHARACTER_INIT_REQ, (link, s, req) =>
            {
                long old = s.Avatar?.CID ?? 0;
                int result = ResetAvatar(s, 0) ? OK : RESET_FAIL;
                link.Send(ePACKET_ID.GS_CHARACTER_INIT_ACK, new GS_CHARACTER_INIT_ACK { i32Result = result, i64CharID_Old = old });
            });
            On<GS_ITEM_USE_CHAR_INIT_PREMIUM_REQ>(ePACKET_ID.GS_ITEM_USE_CHAR_INIT_PREMIUM_REQ, (link, s, req) =>
            {
                long old = s.Avatar?.CID ?? 0;
                int result = ResetAvatar(s, RESET_ITEM) ? OK : RESET_FAIL;
                link.Send(ePACKET_ID.GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK, new GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK { i32Result = result, i64CharID_Old = old });
            });
            On<GS_NEW_CHARACTER_DELETE_NFY>(ePACKET_ID.GS_NEW_CHARACTER_DELETE_NFY, (link, s, req) =>
            {
                if (s.Account == null || s.Avatar == null)
                    return;
                Log("account {0} deleted avatar {1} \"{2}\"", s.Account.SN, s.Avatar.CID, s.Avatar.Name);
                s.Account.Avatars.Remove(s.Avatar);
                if (s.Account.LastCID == s.Avatar.CID)
                    s.Account.LastCID = 0;
                s.Avatar = null;
                State.Save();
            });
            On<GS_WEB_URL_REQ>(ePACKET_ID.GS_CUSTOMER_CENTER_URL_RQ, WebUrl);
            On<GS_WEB_URL_REQ>(ePACKET_ID.GS_WEB_URL_REQ, WebUrl);
        }

        /// <summary>The item a reset with an item takes (System_CharReset_Dlg checks the player has one).</summary>
        const long RESET_ITEM = 700489;
        // GS_CHARACTER_INIT_ACK's result: 0 done, else refused.
        const int RESET_FAIL = -1;

        /// <summary>
        /// The playing avatar gives way to a new one of its name, slot and kind; an item of the
        /// kind given (0 for none) is taken for it. False when there is no avatar or no such item.
        /// </summary>
        bool ResetAvatar(Session s, long item)
        {
            Avatar old = s.Avatar;
            if (s.Account == null || old == null)
                return false;
            if (item != 0)
            {
                Item paid = old.Items.FirstOrDefault(i => i.Unique == item && i.Count > 0);
                if (paid == null)
                {
                    Log("avatar {0} has no item {1} for a reset: refused", old.CID, item);
                    return false;
                }
            }
            Avatar fresh = new Avatar
            {
                CID = State.NextCID++,
                Name = old.Name,
                Country = old.Country,
                CharKind = old.CharKind,
                Slot = old.Slot,
                Level = 1,
                CreateDate = Now(),
            };
            s.Account.Avatars[s.Account.Avatars.IndexOf(old)] = fresh;
            if (s.Account.LastCID == old.CID)
                s.Account.LastCID = fresh.CID;
            s.Avatar = null;
            State.Save();
            Log("account {0} reset avatar {1} \"{2}\": now avatar {3}, level 1", s.Account.SN, old.CID, old.Name, fresh.CID);
            return true;
        }

        /// <summary>A new one-time key, kept with the account, and this machine's address for the page asked for.</summary>
        void WebUrl(GameLink link, Session s, GS_WEB_URL_REQ req)
        {
            GS_WEB_URL_ACK ack = new GS_WEB_URL_ACK { action = req.action, useWebView = req.useWebView };
            string otp;
            lock (m_Random)
                otp = m_Random.Next(0, int.MaxValue).ToString("X8") + m_Random.Next(0, int.MaxValue).ToString("X8");
            if (s.Account != null)
            {
                s.Account.WebOtp = otp;
                State.Save();
            }
            TKString.StringChar(otp, ref ack.otp);
            TKString.StringChar($"http://{StandIn.Host}:{m_Server.ConfigHost?.Port}/customer?otp={otp}", ref ack.url);
            link.Send(ePACKET_ID.GS_WEB_URL_ACK, ack);
        }

        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>An account without a second password has nothing to check.</summary>
        void CheckSecondPass(GameLink link, Session s, WS_CHAR_SECONDPASS_CHECK_REQ req)
        {
            WS_CHAR_SECONDPASS_CHECK_ACK ack = new WS_CHAR_SECONDPASS_CHECK_ACK { i32SecPassRequireType = req.i32SecPassRequireType, Result = SECONDPASS_WRONG };
            string code = TKString.NEWString(req.szSecondCode);
            if (s.Account != null && (string.IsNullOrEmpty(s.Account.SecondPass) || code == s.Account.SecondPass))
            {
                ack.Result = OK;
                s.Account.SecondPassSignIn = s.Account.AuthKey;
                State.Save();
            }
            Log("account {0}: second password {1}", s.Account?.SN, ack.Result == OK ? "entered" : "wrong: refused");
            link.Send(ePACKET_ID.WS_CHAR_SECONDPASS_CHECK_ACK, ack);
        }

        void SendAccreditCode(GameLink link, Session s, WS_SECONDPASS_ACCREDIT_REQ req)
        {
            WS_SECONDPASS_ACCREDIT_ACK ack = new WS_SECONDPASS_ACCREDIT_ACK { Result = SECONDPASS_CODE_WRONG };
            string phone = TKString.NEWString(req.m_szPhone).Trim();
            if (s.Account != null && phone.Length > 0)
            {
                string code = m_Server.Config.SmsCode;
                if (code.Length == 0)
                    lock (m_Random)
                        code = m_Random.Next(0, 1000000).ToString("D6");
                s.Account.AccreditPhone = phone;
                s.Account.AccreditCode = code;
                s.Account.AccreditUntil = Now() + ACCREDIT_SECONDS;
                State.Save();
                Log("text to phone {0} (agency {1}): the code for setting the second password is {2}", phone, req.m_AgencyCode, code);
                ack.Result = OK;
                ack.FinishTime = s.Account.AccreditUntil;
            }
            link.Send(ePACKET_ID.WS_SECONDPASS_ACCREDIT_ACK, ack);
        }

        /// <summary>The password is set with the code last texted to the account's phone, while it holds.</summary>
        void SetSecondPass(GameLink link, Session s, WS_SECONDPASS_SET_REQ req)
        {
            WS_SECONDPASS_SET_ACK ack = new WS_SECONDPASS_SET_ACK { Result = SECONDPASS_CODE_WRONG };
            string pass = TKString.NEWString(req.m_szSecondPass).Trim();
            string code = TKString.NEWString(req.m_szAccreditCode).Trim();
            if (s.Account != null && pass.Length == 0)
                ack.Result = SECONDPASS_EMPTY;
            else if (s.Account != null && s.Account.AccreditCode.Length > 0 && code == s.Account.AccreditCode && Now() <= s.Account.AccreditUntil)
            {
                s.Account.SecondPass = pass;
                s.Account.SecondPassSignIn = s.Account.AuthKey;
                s.Account.AccreditCode = string.Empty;
                State.Save();
                ack.Result = OK;
            }
            Log("account {0}: second password {1}", s.Account?.SN, ack.Result == OK ? "set" : "not set (" + ack.Result + ")");
            link.Send(ePACKET_ID.WS_SECONDPASS_SET_ACK, ack);
        }
    }
}
