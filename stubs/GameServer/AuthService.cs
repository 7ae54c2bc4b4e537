// Stand-in for the game's auth server (ValtaNix.AuthServer.Connector, at the address the auth
// manager gives): signs an account in by its login id, a new id making a new account. It is
// signed in to no outside service, so a Google, Facebook or Twitter sign-in or a link to one of
// them is refused.
using System;
using ValtaNix.AuthServer.PROTOCOL;

namespace GameServer
{
    public sealed class AuthService : ValtaNixService<COMMAND>
    {
        // The auth types of the outside services (YUI.eAUTHTYPE_GOOGLE, _FACEBOOK, _TWITTER).
        static readonly int[] OutsideServices = { 2, 3, 5 };

        // The result the client reads as "the account cannot be verified" (AuthHandler.OnLogin_3P2).
        const int NOT_VERIFIED = -1;

        public AuthService(StandIn server) : base(server, "auth", typeof(HEADER))
        {
            On<CU_3P2_LOGIN_REQ>(COMMAND.CU_3P2_LOGIN_REQ, (link, req) => Send(link, COMMAND.CU_3P2_LOGIN_ACK, Login(req)));
            On<CU_3P2_AUTHPLATFORMTYPE_SET_NFY>(COMMAND.CU_3P2_AUTHPLATFORMTYPE_SET_NFY, (link, nfy) =>
            {
                Account account = State.FindAccount(nfy.userSN);
                if (account == null || Array.IndexOf(OutsideServices, nfy.authPlatform) >= 0)
                    return;
                account.AuthPlatform = nfy.authPlatform;
                State.Save();
            });
            On<CU_3P2_MEMBER_LINK_REQ>(COMMAND.CU_3P2_MEMBER_LINK_REQ, (link, req) =>
                Send(link, COMMAND.CU_3P2_MEMBER_LINK_ACK, new CU_3P2_MEMBER_LINK_ACK { result = NOT_VERIFIED, authPlatformType = req.authPlatformType }));
            // No link is ever made, so there is none to remove.
            On<CU_3P2_MEMBER_LINK_REMOVE_REQ>(COMMAND.CU_3P2_MEMBER_LINK_REMOVE_REQ, (link, req) =>
                Send(link, COMMAND.CU_3P2_MEMBER_LINK_REMOVE_ACK, new CU_3P2_MEMBER_LINK_REMOVE_ACK { i32Result = NOT_VERIFIED, id = req.id }));
            On<SU_PushToken_Set_REQ>(COMMAND.SU_PushToken_Set_REQ, (link, req) =>
            {
                Account account = State.FindAccount(req.userSN);
                if (account != null)
                {
                    account.PushToken = req.pushToken ?? string.Empty;
                    State.Save();
                }
                Send(link, COMMAND.SU_PushToken_Set_ACK, new SU_PushToken_Set_ACK { pushToken = account?.PushToken ?? string.Empty });
            });
            OnNotice(COMMAND.SU_Auth_End_NFY);
            OnNotice(COMMAND.Heartbeat_NFY);
        }

        CU_3P2_LOGIN_ACK Login(CU_3P2_LOGIN_REQ req)
        {
            CU_3P2_LOGIN_ACK ack = new CU_3P2_LOGIN_ACK { authPlatform = req.authPlatform, authkey = string.Empty };
            if (Array.IndexOf(OutsideServices, req.authPlatform) >= 0)
            {
                Log("{0}: a sign-in of outside service {1}, which the stand-in is not signed in to: refused", req.id, req.authPlatform);
                ack.resultCode = NOT_VERIFIED;
                ack.thirdPartyResultCode = NOT_VERIFIED;
                return ack;
            }
            if (string.IsNullOrEmpty(req.id))
            {
                ack.resultCode = NOT_VERIFIED;
                return ack;
            }

            Account account = State.FindAccount(req.id);
            if (account == null)
                account = State.AddAccount(req.id, req.pwd ?? string.Empty, req.authPlatform, req.worldID > 0 ? req.worldID : m_Server.Config.FirstWorldID);
            else if (account.Password != (req.pwd ?? string.Empty))
            {
                Log("{0}: wrong password", req.id);
                ack.userSN = account.SN;
                ack.resultCode = NOT_VERIFIED;
                return ack;
            }

            if (req.worldID > 0)
                account.WorldID = req.worldID;
            account.AuthKey = Guid.NewGuid().ToString();
            State.Save();

            ack.userSN = account.SN;
            ack.authkey = account.AuthKey;
            // The client patches its data while it is older than the version the config names.
            ack.needClientPatch = req.clientVersion < m_Server.Config.AppVersion;
            Log("{0} signed in as account {1}", req.id, account.SN);
            return ack;
        }
    }
}
