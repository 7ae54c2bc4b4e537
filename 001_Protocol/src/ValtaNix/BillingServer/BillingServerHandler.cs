/*
 * Base class for billing-server callbacks. Every method is an empty virtual hook, so a subclass
 * overrides only the packets and error events it needs, and any other one does nothing.
 */
using ValtaNix.BillingServer.PROTOCOL;

namespace ValtaNix.BillingServer
{
    public class BillingServerHandler
    {
        public BillingServerHandler()
        {

        }

        public virtual void OnTEST(SU_TEST_ACK packet) { }
        public virtual void On_CB_GETPUBLICKEY_ACK(CB_GETPUBLICKEY_ACK packet) { }
        public virtual void On_CB_GETOTPKEY_ACK(CB_GETOTPKEY_ACK packet) { }
        public virtual void On_CB_CONSUME_NFY(CB_CONSUME_NFY packet) { }
        public virtual void On_CB_ERROR_NFY(CB_ERROR_NFY packet) { }
        public virtual void On_CB_LOG_NFY(CB_LOG_NFY packet) { }
        public virtual void On_CB_MYCARD_BILLING_AUTH_ACK(CB_MYCARD_BILLING_AUTH_ACK packet) { }
        public virtual void On_CB_MYCARD_BILLING_RESULT_VERIFY_ACK(CB_MYCARD_BILLING_RESULT_VERIFY_ACK packet) { }        
        /// <summary>
        /// Called with RECVERR when a received header has size zero, and with RECONNECTERR when the
        /// server list has no next entry.
        /// </summary>
        public virtual void Occur_PacketError(PROTOCOL.PACKETERRORTYPE type) { }
        public virtual void Occur_SettingError(string msg) { }
    }
}
