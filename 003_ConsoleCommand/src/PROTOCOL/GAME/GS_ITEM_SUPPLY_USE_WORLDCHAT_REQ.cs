/*
 * Item-use fields (position, unique, count) combined with chat settings and a fixed 100-char text
 * buffer, szChatStr.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ
	{
		public int iChatType;
		public int iColor;
		public int iRoomUnique;
		public byte m_byPosType;
		public long m_lDragonballIndex;
		public long m_lItemUnique;
		public long m_lPara1;
		public int m_nDestGID;
		public int m_shItemNum;
		public short m_shPosItem;
		public char[] szChatStr = new char[100];
	}
}
