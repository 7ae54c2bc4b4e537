// Stand-in for the game's auth manager (ValtaNix.AuthManager.Connector, whose address the
// served config names): tells a login id the world it plays on, the auth server of that world
// and whether the account has given its consents, and keeps the consents it is sent.
using ValtaNix.AuthManager.PROTOCOL;

namespace GameServer
{
    public sealed class AuthManagerService : ValtaNixService<COMMAND>
    {
        public AuthManagerService(StandIn server) : base(server, "auth manager", typeof(HEADER))
        {
            On<CUM_WorldID_Get_REQ>(COMMAND.CUM_WorldID_Get_REQ, (link, req) =>
            {
                WorldOf(req.accountID, out int worldID, out int consent, out int termsConsent);
                Send(link, COMMAND.CUM_WorldID_Get_ACK, new CUM_WorldID_Get_ACK
                {
                    worldID = worldID,
                    serverIP = StandIn.Host,
                    serverPort = m_Server.Auth.Port,
                    Isconsent = consent,
                    IsTermsConsent = termsConsent,
                });
            });
            On<CUM_IOS_WorldID_Get_REQ>(COMMAND.CUM_IOS_WorldID_Get_REQ, (link, req) =>
            {
                WorldOf(req.accountID, out int worldID, out int consent, out int termsConsent);
                Send(link, COMMAND.CUM_IOS_WorldID_Get_ACK, new CUM_IOS_WorldID_Get_ACK
                {
                    worldID = worldID,
                    serverIP = StandIn.Host,
                    serverPort = m_Server.Auth.Port,
                    Isconsent = consent,
                    IsTermsConsent = termsConsent,
                });
            });
            On<CUM_User_Consent_Set_NFY>(COMMAND.CUM_User_Consent_Set_NFY, (link, nfy) => SetConsent(nfy.userSN, terms: false));
            On<CUM_User_Terms_Consent_Set_NFY>(COMMAND.CUM_User_Terms_Consent_Set_NFY, (link, nfy) => SetConsent(nfy.userSN, terms: true));
            OnNotice(COMMAND.CUM_SESSIONEND_NFY);
            OnNotice(COMMAND.Heartbeat_NFY);
        }

        /// <summary>A login id not seen yet plays on the first world of the config and has consented to nothing.</summary>
        void WorldOf(string accountID, out int worldID, out int consent, out int termsConsent)
        {
            Account account = State.FindAccount(accountID);
            worldID = account != null ? account.WorldID : m_Server.Config.FirstWorldID;
            consent = account != null && account.Consent ? 1 : 0;
            termsConsent = account != null && account.TermsConsent ? 1 : 0;
        }

        void SetConsent(long userSN, bool terms)
        {
            Account account = State.FindAccount(userSN);
            if (account == null)
            {
                Log("consent for account {0}, which is not here: dropped", userSN);
                return;
            }
            if (terms)
                account.TermsConsent = true;
            else
                account.Consent = true;
            State.Save();
        }
    }
}
