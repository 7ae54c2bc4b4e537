using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
    /// <summary>
    /// One friend as the friend notices send it: who, how far along, where (location kind, map)
    /// or since when logged out, the general lent to the player and whether it was used, and the
    /// chat state.
    /// </summary>
    public class USER_FRIEND_INFO
    {
        public long i64CID;
        public char[] szName = new char[21];
        public short i16Level;
        public byte i8Location;
        public int i32MapUnique;
        public long i64LogOutTime;
        public FRIEND_HELPSOLINFO FriendHelpSolInfo = new FRIEND_HELPSOLINFO();
        public byte ui8HelpSolUse;
        public byte i83pumTalkState;
    }
}
