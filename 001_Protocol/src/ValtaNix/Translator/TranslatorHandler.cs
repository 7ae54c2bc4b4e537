/*
 * Callbacks with empty virtual bodies; Receiver passes each translated reply to
 * OnTranslate_Chat_3P2, and receive or reconnect errors arrive through Occur_PacketError.
 */
using ValtaNix.Translator.PROTOCOL;

namespace ValtaNix.Translator
{
    public class TranslatorHandler
    {
        public TranslatorHandler()
        {
        }

        public virtual void OnTranslate_Chat_3P2(CN_3P2_TRANSLATE_CHAT_ACK packet)
        {

        }

        public virtual void Occur_PacketError(PROTOCOL.PACKETERRORTYPE type)
        { }

        public virtual void Occur_SettingError(string msg)
        {}
    }
}
