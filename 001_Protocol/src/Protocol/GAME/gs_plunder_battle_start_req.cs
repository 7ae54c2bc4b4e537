/*
 * Holds two 15-slot long arrays, which the constructor sets to zero slot by slot.
 */
namespace PROTOCOL.GAME
{
    public class GS_PLUNDER_BATTLE_START_REQ
    {
        public long[] m_nSolID = new long[15];
        public long[] m_nSolSubData = new long[15];

        public GS_PLUNDER_BATTLE_START_REQ()
        {
            // The loop bound of 15 must match both array lengths, or indexing throws.
            for (int i = 0; i < 15; i++)
            {
                m_nSolID[i] = 0;
                m_nSolSubData[i] = 0;
            }
        }
    }
}
