/*
 * Request giving a general's ID, a type byte and two positions.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_GOTO_REQ
	{
		public byte m_byType;
		public long m_lGeneralID;
		public short m_shBattlePos;
		public short m_shPosIndex;
	}
}
