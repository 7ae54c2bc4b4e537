// Stand-in for the game's billing server (ValtaNix.BillingServer.Connector, at the address the
// served config names): nothing is ever paid. It holds no store key, so the key it gives is
// empty, and every step of a purchase is answered with an error that it was not paid.
using ValtaNix.BillingServer.PROTOCOL;

namespace GameServer
{
    public sealed class BillingService : ValtaNixService<COMMAND>
    {
        // Billing_Base.OnError reads 301..308 as a purchase that failed.
        const long NOT_PAID = 301;

        public BillingService(StandIn server) : base(server, "billing", typeof(HEADER))
        {
            On<CB_GETPUBLICKEY_REQ>(COMMAND.CB_GETPUBLICKEY_REQ, (link, req) =>
                Send(link, COMMAND.CB_GETPUBLICKEY_ACK, new CB_GETPUBLICKEY_ACK { PublicKey = string.Empty }));
            On<CB_GETOTPKEY_REQ>(COMMAND.CB_GETOTPKEY_REQ, (link, req) => NotPaid(link, req.UserSN, req.ProductID));
            On<CB_VERIFIED_REQ>(COMMAND.CB_VERIFIED_REQ, (link, req) => NotPaid(link, req.UserSN, req.ProductID));
            On<CB_INVENTORY_REQ>(COMMAND.CB_INVENTORY_REQ, (link, req) => NotPaid(link, req.UserSN, req.ProductID));
            On<CB_MYCARD_BILLING_AUTH_REQ>(COMMAND.CB_MYCARD_BILLING_AUTH_REQ, (link, req) => NotPaid(link, req.UserSN, req.ProductID));
            On<CB_MYCARD_BILLING_RESULT_VERIFY_REQ>(COMMAND.CB_MYCARD_BILLING_RESULT_VERIFY_REQ, (link, req) => NotPaid(link, req.UserSN, req.TradeSeq));
            OnNotice(COMMAND.CB_OFF_NFY);
            OnNotice(COMMAND.CB_LOG_NFY);
            OnNotice(COMMAND.CB_PARAM1_SET_NFY);
            OnNotice(COMMAND.CB_PROMO_NFY);
        }

        void NotPaid(ValtaNixLink link, long userSN, string product)
        {
            Log("account {0}, {1}: not paid", userSN, product);
            Send(link, COMMAND.CB_ERROR_NFY, new CB_ERROR_NFY { ErrorCode = NOT_PAID, ErrorMsg = "not paid: " + product });
        }
    }
}
