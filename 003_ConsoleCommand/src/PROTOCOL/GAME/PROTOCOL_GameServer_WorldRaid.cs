/*
 * Plain message classes for world-raid info, world-raid notifications and hideout contribution
 * ranking requests and replies, with no logic of their own. Names are held in fixed 21-element
 * char arrays, and the ranking reply preallocates its list.
 */
using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
	// C2CS
	public class C2CS_WORLD_RAID_INFO_REQ
	{
	}

	// CS2C
	public class CS2C_WORLD_RAID_INFO_ACK
	{
		public long i64EventIndex;
		public int i32Level;
		public int i32LastLevel;
		public byte i8State;
		public long i64RemainTimeBegin;
		public long i64RemainTimeEnd;
		public long i64HideoutID;
		public long i64HideoutUnique;
		public byte i8HP;
		public int i32PosX;
		public int i32PosY;
		public long i64FirstCharID;
		public long i64FinalCharID;
		/// <summary>
		/// Names are fixed 21-element char buffers rather than strings, created with each message.
		/// </summary>
		public char[] szFirstCharName = new char[21];
		public char[] szFinalCharName = new char[21];
	}

	public class CS2C_WORLD_RAID_NFY
	{
		public byte i8Type;
		public long i64RemainTime;
		public char[] szCharName = new char[21];
	}

	// C2GS - 월드 레이드 랭킹 정보
	public class C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ
	{
		public int	i32Level;
	}
	// GS2C - 월드레이드 랭킹 정보
	public class GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK
	{
		public int  ResultCode;
		public int	MyRank;
		public int	RankListCount;
		public int	i32HideoutLevel;
		public char[] szFirstCharName = new char[21];
		public char[] szFinalCharName = new char[21];
		public RANK_HIDEOUT_CONTRIBUTE[] RankList = new RANK_HIDEOUT_CONTRIBUTE[150];

		public GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK()
		{
			// Fills all 150 slots so each RankList element holds an object rather than null as
			// soon as the message is constructed.
			for (int i = 0; i < 150; i++)
				RankList[i] = new RANK_HIDEOUT_CONTRIBUTE();
		}
	}
}
