/*
 * Message classes for entering a territory and for visiting another character's territory, as
 * request and answer pairs. Each class holds only public fields with zero defaults and has no
 * behavior.
 */
using PROTOCOL.BASE;

namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_INTO_REQ
    {
        /// <summary>
        /// GS_TERRITORY_INTO_REQ and GS_TERRITORY_INTO_ACK both carry an i64PacketKey of the same
        /// long type.
        /// </summary>
        public long i64PacketKey   = (long)0;
        public long TID         = (long)0;
    }

    public class GS_TERRITORY_INTO_ACK
    {
        public long i64PacketKey   = (long)0;
        public int Result       = (int)0;
        public long TID         = (long)0;
        public long ProtectTime = (long)0;
    }

    // 다른 캐릭터를 방문 요청 ( 국가 상관없이 )
    public class GS_OTHERCHAR_TERRITORY_INTO_REQ
    {
        public long CID         = (long)0;
        public long TID         = (long)0;
        public int CastleID     = (int)0;
        public int Level        = (int)0;
        /// <summary>
        /// Name is a 21-element char array created per instance; the answer and the NEW_REQ class
        /// use the same length.
        /// </summary>
        public char[]  Name     = new char[21];
    }

    // 다른 캐릭터를 방문 응답 ( 국가 상관없이 )
    public class GS_OTHERCHAR_TERRITORY_INTO_ACK
    {
        public int Result       = (int)0;
        public long CID         = (long)0;
        public long TID         = (long)0;
        public byte IsDiffWorld = (byte)0;  // 같은 서버(0)인지 다른서버(1)인지
        public char[]  Name     = new char[21];
        public int BackgroundID = (int)0;
        public int CastleID     = (int)0;
        public int Level        = (int)0;
        public int BodyStyle    = (int)0;
        public short Cnt        = (short)0;
        public short WorkCnt    = (short)0;
    }

    /// <summary>
    /// Its fields have the same names, types and order as GS_OTHERCHAR_TERRITORY_INTO_REQ, but it
    /// is a separate class.
    /// </summary>
    public class GS_OTHERCHAR_TERRITORY_INTO_NEW_REQ
    {
        public long CID         = (long)0;
        public long TID         = (long)0;
        public int CastleID     = (int)0;
        public int Level        = (int)0;
        public char[]  Name     = new char[21];
    }
}
