/*
 * Carries a result code plus packet, cell, building, state, soldier, item, general, research and
 * process-flag values as public fields.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_BUY_RESOURCE_ACK
    {
        public int		i32Result;
        public int      m_nPACKET_ID;
        public int      m_i32CellPos;
        public int		i32Building_Unique;
        public byte     m_ui8NowState;
        public int	    m_i32SolKind;
        public int	    m_i32Sol_Num;
        /// <summary>
        /// Both item arrays are created with five slots on each new instance, so valid indices run
        /// from 0 to 4.
        /// </summary>
        public long[]   m_alItemUnique = new long[5];
        public int[]    m_anItemNum = new int[5];
        public long	    m_i64Work_GeneralID;
        public long     m_i64ResearchIDX;
        public bool		m_bIsOnProcess;
    };
}
