/*
 * Message identifiers grouped into bands of hundreds: market, item making, guild, friend, mail and
 * inventory notices.
 */
namespace PROTOCOL.MESSAGE.ID
{
    public enum eMESSAGE_ID
    {
        MESSAGE_TEST = 10,
        MESSAGE_MARKET_ITEMSOLD = 100,
        MESSAGE_MAKEITEM_COMPLETED = 200,
        /// <summary>
        /// Guild events take the consecutive values 300 to 302.
        /// </summary>
        MESSAGE_GUILD_MEMBER_JOINED = 300,
        MESSAGE_GUILD_MEMBER_LEFT = 301,
        MESSAGE_GUILD_MEMBER_RANK_CHANGED = 302,
        MESSAGE_FRIEND_LOGIN = 400,
        MESSAGE_FRIEND_LOGOUT = 401,
        MESSAGE_NEW_MAIL = 500,
        MESSAGE_FULL_INVEN_NFY = 600,
    }
}
