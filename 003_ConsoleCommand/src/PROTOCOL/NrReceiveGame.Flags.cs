namespace PROTOCOL
{
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// One record of GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK: an element of the drama flag array and
        /// its 64 flag bits, laid out as GS_GAMEDRAMA_ACTIVE_ACK carries them.
        /// </summary>
        public class MY_GAMEDRAMA_FLAG
        {
            public short m_DramaFlagArray;
            public long m_DramaFlag;
        }

        /// <summary>
        /// One record of GS_EVENTTRIGGER_ACTION_FLAG_INFO_ACK: an element of the event trigger flag
        /// array and its 64 flag bits, laid out as GS_EVENTTRIGGER_ACTION_ACK carries them.
        /// </summary>
        public class MY_EVENTTRIGGER_FLAG
        {
            public short m_EventTriggerFlagArray;
            public long m_EventTriggerFlag;
        }
    }
}
