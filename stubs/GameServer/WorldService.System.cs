// Stand-in for the game's servers: the account's system menu. The second password: a code for
// setting it is "texted" to the phone the client names (the text is logged: the stand-in has no
// phone line; the code is the config's [standin] sms_code, else a new random one), the password
// is set with that code, kept with the account, and must be entered once a sign-in before an avatar
// is connected to the game (the connect is refused until then) and is checked when entered.
using System;
using PROTOCOL;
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
