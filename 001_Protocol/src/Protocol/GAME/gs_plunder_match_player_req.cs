/*
 * Declares a target info class with kind, level, power and two positions, and a class holding a
 * one-byte mode.
 */
namespace PROTOCOL.GAME
{
    public class PLUNDER_TARGET_INFO
    {
        public int nCharKind;
        public short nCharLevel;
        public int nFightPower;
        /// <summary>
        /// Both position fields are sbyte, so they range from -128 to 127.
        /// </summary>
        public sbyte nStartPos;
        public sbyte nBattlePos;
    }
    public class GS_PLUNDER_MATCH_PLAYER_REQ
    {
        public byte m_nMode;
    }
}
