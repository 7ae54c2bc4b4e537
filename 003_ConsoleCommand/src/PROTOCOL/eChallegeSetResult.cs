/*
 * Result codes for a challenge set request; zero means success and every listed failure is
 * negative.
 */
using PROTOCOL;
using PROTOCOL.GAME;

namespace PROTOCOL
{
    public enum eChallegeSetResult
    {
        CHECK_INVENTORY = -10,
        ALREADY_GET = -20,
        NOT_ENOUGH_VALUE = -30,
        CHECK_VALDATEC_VALUE = -40,
        UNMATCH_ORDER = -50,
        NOT_REGISTERED_INFO = -60,
        CHECK_LEVEL_CONDITION = -70,
        /// <summary>
        /// Territory and castle checks follow the level check at -71 and -72.
        /// </summary>
        CHECK_TERRITORY = -71,
        CHECK_CASTLE = -72,
        UNMATCH_UNIQUE = -80,
        DB_AGENT_DISCONNECTED = -90,
        ETC_ERROR = -1,
        SUCCESS = 0
    }
}
