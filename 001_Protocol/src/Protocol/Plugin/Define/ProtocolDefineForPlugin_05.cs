/*
 * Data classes for guild level experience, guild list entries with flag data, chat lines, rank
 * names, suggestions, invite candidates and a member view. They hold only public fields. Every
 * array and nested-object field is created in its initializer, so none of them is null on a new
 * instance.
 */
using Protocol.Plugin;
using PROTOCOL.BASE;

namespace Protocol.Plugin.Define
{
	//길드 레벨 경험치
	public class NEWGUILD_EXP
	{
		/// <summary>
		/// These fields have no initializers and rely on the C# default of 0.
		/// </summary>
		public short i16Level;
		public long i64Exp;
		public int TOTAL_MEMBER;
	}

	public class NEWGUILD_LIST_INFO 
	{
		public long i64GuildID = 0;    
		public char[] strGuildSubName = new char[4];
		public char[] strGuildName = new char[11]; 
		public int i32Rank = 0;        
		public long i64MilitaryPoint = 0;
		/// <summary>
		/// flag_Info is created with the list entry. Its own fields all start at 0 because
		/// GUILD_FLAG_INFO has no initializers.
		/// </summary>
		public GUILD_FLAG_INFO flag_Info = new GUILD_FLAG_INFO();
		public int i32CurMemberNum = 0;         
		public int i32MaxMemberNum = 0;         
		public char[] strMasterName = new char[21];  
		public short i16MasterJobId = 0;       
		public long i64MasterCharId = 0;        
	}

    /// <summary>
    /// 길드 플래그 정보
    /// </summary>
    public class GUILD_FLAG_INFO
    {
        /// <summary>
        /// Every field here is a value type with no initializer, so a new instance is all zeros.
        /// </summary>
        public long GuildID;
        public int FlagIDX;
        public short FlagHue;
        public int PatternIDX;
        public short PatternHue;
        public byte EdgeLock;
        public short EdgeHue;
        public int EffectIDX;
    }

    //길드 채팅 정보.
    public class NEWGUILD_CHAT_INFO
    {
        public long i64CID = 0;
        public long i64MsgTime = 0;
        public int i32ChatType = 0;
        public short i16JobId = 0;
        public char[] szSenderName = new char[21]; 
        /// <summary>
        /// The message buffer is a fixed 101-element char array, and the sender name is a
        /// 21-element array.
        /// </summary>
        public char[] szMsg = new char[101]; 
    }

	// 길드 계급 이름.
	public class NEWGUILD_RANK_NAME_INFO
	{
		public byte ui8Rank = 0;
		/// <summary>
		/// The rank name is a fixed 6-element char array allocated per instance.
		/// </summary>
		public char[] szRankName = new char[6];
	}

	// 길드 추천 목록.
	public class NEWGUILD_SUGGESTION_INFO 
	{ 
		public long i64GuildID = 0;    
		public char[] strGuildName = new char[11];
	}

	/// <summary>
	/// 길드 가입 초대 대상
	/// </summary>
	public class NEWGUILD_INVITE_LIST_INFO 
	{
		public long i64CID = 0;    
		public char[] szCharName = new char[21]; 
		public long i64MilitaryPoint = 0;
		public int i32PortraitKind = 0;    
		public int i32GovernmentLevel = 0;
		public short i16JobID =  0;       
		public byte byCountry = 0;
	}

    public class NEWGUILD_VIEWMEMBER_INFO
    {
        public int i32Government_lv;
        /// <summary>
        /// The nested member info is created eagerly, so it is non-null even when i32Government_lv
        /// is still 0.
        /// </summary>
        public NEWGUILDMEMBER_INFO m_NEWGUILDMEMBER_INFO = new NEWGUILDMEMBER_INFO();
    }
}
