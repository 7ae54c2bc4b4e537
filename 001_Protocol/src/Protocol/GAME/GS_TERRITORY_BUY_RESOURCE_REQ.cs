/*
 * Carries packet, cell, building, state, soldier, item, general, research and process-flag values
 * as public fields, with no result code.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_BUY_RESOURCE_REQ
    {
        public int       m_nPACKET_ID;
        public int       m_i32CellPos;
        public int		 i32Building_Unique;
        public byte      m_ui8NowState;
        public int	     m_i32SolKind;
        public int	     m_i32Sol_Num;
        /// <summary>
        /// Each item array here is created with four slots on each new instance, so indices run
        /// from 0 to 3.
        /// </summary>
        public long[]    m_alItemUnique = new long[4];
        public int[]     m_anItemNum = new int[4];
        public long	     m_i64Work_GeneralID;
        public long		 m_i64ResearchIDX;
        public bool		m_bIsOnProcess;
    };
}
