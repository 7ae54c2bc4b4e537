using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
	// Token: 0x02000010 RID: 16
	public class GS_COMMON_NOTIFY_ACK
	{
		// Token: 0x04000072 RID: 114
		public byte i8Notify;

		// Token: 0x04000073 RID: 115
		public char[] szName = new char[21];

		// Token: 0x04000074 RID: 116
		public long i64Param1;

		// Token: 0x04000075 RID: 117
		public long i64Param2;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200001C RID: 28
    public class GS_CHARACTER_BATTLEINFO_ACK
    {
        // Token: 0x040000BA RID: 186
        public byte ui8AutoBattle;

        // Token: 0x040000B9 RID: 185
        public byte ui8Difficulty;

        /// <summary>
        /// This is a 32-bit result code that comes after the two single-byte battle settings.
        /// </summary>
        public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200001D RID: 29
    public class GS_CHARACTER_INTROMSG_GET_ACK
	{
		// Token: 0x040000BB RID: 187
		public long i64CharID;

		// Token: 0x040000BC RID: 188
		public char[] szIntroMsg = new char[80];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200001E RID: 30
	public class GS_CHARACTER_INTROMSG_SET_REQ
	{
		// Token: 0x040000BD RID: 189
		public char[] szIntroMsg = new char[80];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200001F RID: 31
	public class GS_CHARACTER_INTROMSG_SET_ACK
	{
		// Token: 0x040000BE RID: 190
		public long i64CharID;

		// Token: 0x040000BF RID: 191
		public int i32Result;

		// Token: 0x040000C0 RID: 192
		public char[] szIntroMsg = new char[80];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000028 RID: 40
	public class MYMILITARYUNITY
	{
		// Token: 0x040000DF RID: 223
		public long m_i64Point;

		// Token: 0x040000E0 RID: 224
		public long m_i64Time;

		// Token: 0x040000E1 RID: 225
		public int m_i32CastleUnique;

		// Token: 0x040000E2 RID: 226
		public long m_i64ConQuestPoint;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000029 RID: 41
	public class GS_CHARACTER_MILITARYUNITY_SET_ACK
	{
		// Token: 0x040000E3 RID: 227
		public short i16MyRank;

		// Token: 0x040000E4 RID: 228
		public MYMILITARYUNITY data = new MYMILITARYUNITY();
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200002A RID: 42
	public class GS_CHARACTER_MILITARYUNITY_GET_ACK
	{
		// Token: 0x040000E5 RID: 229
		public int i32MilitaryUnityCount;

		// Token: 0x040000E6 RID: 230
		public short i16MyRank;

		// Token: 0x040000E7 RID: 231
		public long i64ClearPoint;

		// Token: 0x040000E8 RID: 232
		public int i32Count;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200002B RID: 43
	public class GS_MILITARYUNITY_RANKING_REQ
	{
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200002C RID: 44
	public class MILITARYRANKINGINFO
	{
		// Token: 0x040000E9 RID: 233
		public long i64MilitaryUnityPoint;

		// Token: 0x040000EA RID: 234
		public char[] szCharName = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200002D RID: 45
	public class GS_MILITARYUNITY_RANKING_ACK
	{
		// Token: 0x040000EB RID: 235
		public int i32Count;

		// Token: 0x040000EC RID: 236
		public short i16MyRank;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200002E RID: 46
    public class GS_MILITARYUNITY_CLEAR_NFY
    {
		// Token: 0x040000F2 RID: 242
		public int i32ClearCount;

		// Token: 0x040000F1 RID: 241
		public int i32ItemNum;

		// Token: 0x040000ED RID: 237
		public long i64CID;

		// Token: 0x040000EF RID: 239
		public long i64ItemUnique;

		// Token: 0x040000EE RID: 238
		public char[] szCharName = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000034 RID: 52
	public class GS_ADDROOM_CHAR_INTROMSG_GET_ACK
	{
		// Token: 0x04000112 RID: 274
		public long i64CID;

		// Token: 0x04000113 RID: 275
		public long i64RoomUnique;

		// Token: 0x04000114 RID: 276
		public char[] szIntroMsg = new char[80];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000035 RID: 53
	public class GS_WHISPERROOM_GOONZUBODYSTYLE_REQ
	{
		// Token: 0x04000115 RID: 277
		public long i64CID;

		// Token: 0x04000116 RID: 278
		public long i64Roomunique;

		// Token: 0x04000117 RID: 279
		public char[] szTargetCharName = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000036 RID: 54
	public class GS_WHISPERROOM_GOONZUBODYSTYLE_ACK
	{
		// Token: 0x04000118 RID: 280
		public int i32BodyStyle;

		// Token: 0x04000119 RID: 281
		public long i64CID;

		// Token: 0x0400011A RID: 282
		public long i64Roomunique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000037 RID: 55
	public class GS_WHISPERROOM_USERLEVEL_NFY
	{
		// Token: 0x0400011B RID: 283
		public long i64CID;

		// Token: 0x0400011C RID: 284
		public long i64RoomUnique;

		// Token: 0x0400011D RID: 285
		public int i32Level;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200003C RID: 60
	public class GS_CHARACTER_GETENEMYUSERINTIMACY_NFY
	{
		// Token: 0x04000121 RID: 289
		public int i32Count;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000043 RID: 67
	public class GS_URL_OTP_REQ
	{
		// Token: 0x0400012F RID: 303
		public bool bExternCall;

		// Token: 0x04000131 RID: 305
		public int i32Web_Height;

		// Token: 0x04000130 RID: 304
		public int i32Web_Width;

		// Token: 0x0400012E RID: 302
		public char[] szURL = new char[1025];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000044 RID: 68
	public class GS_URL_OTP_ACK
	{
		// Token: 0x04000132 RID: 306
		public long CID;

		// Token: 0x04000133 RID: 307
		public bool bExternCall;

		// Token: 0x04000135 RID: 309
		public int i32Web_Height;

		// Token: 0x04000134 RID: 308
		public int i32Web_Width;

		// Token: 0x04000136 RID: 310
		public char[] szURL = new char[1025];

		// Token: 0x04000137 RID: 311
		public char[] szURL_OTP = new char[257];
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000045 RID: 69
    public class GS_URL_OTP_NEW_REQ
    {
		// Token: 0x0400013A RID: 314
		public int i32Web_Height;

		// Token: 0x04000139 RID: 313
		public int i32Web_Width;

		// Token: 0x04000138 RID: 312
		public byte ui8ExternCall;

		// Token: 0x0400013B RID: 315
		public char[] szURL = new char[1025];
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000046 RID: 70
    public class GS_URL_OTP_NEW_ACK
    {
		// Token: 0x04000140 RID: 320
		public int i32Web_Height;

		// Token: 0x0400013F RID: 319
		public int i32Web_Width;

		// Token: 0x0400013C RID: 316
		public long CID;

		// Token: 0x0400013D RID: 317
		public byte ui8ExternCall;

		// Token: 0x0400013E RID: 318
		public char[] szURL = new char[1025];

		// Token: 0x04000141 RID: 321
		public char[] szURL_OTP = new char[257];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000048 RID: 72
	public class GS_ENEMYUSERINTIMACY_UPDATE_NFY
	{
		// Token: 0x04000142 RID: 322
		public ENEMY_USER_INTIMACY_INFO EnemyIntimacyInfo = new ENEMY_USER_INTIMACY_INFO();
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200004C RID: 76
	public class GS_CHARACTER_GETUSERCHATBLOCK_NFY
	{
		// Token: 0x04000143 RID: 323
		public int i32Count;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200004D RID: 77
	public class GS_CHARACTER_SETUSERCHATBLOCK_REQ
	{
		// Token: 0x04000144 RID: 324
		public char[] szNAME = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200004E RID: 78
	public class GS_CHARACTER_SETUSERCHATBLOCK_ACK
	{
		// Token: 0x04000145 RID: 325
		public CHAT_USER_BLOCK_INFO UserBlockInfo = new CHAT_USER_BLOCK_INFO();
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200004F RID: 79
	public class GS_CHARACTER_DELUSERCHATBLOCK_REQ
	{
		// Token: 0x04000146 RID: 326
		public long i64CID;

		// Token: 0x04000147 RID: 327
		public char[] m_szNAME = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000050 RID: 80
	public class GS_CHARACTER_DELUSERCHATBLOCK_ACK
	{
		// Token: 0x04000148 RID: 328
		public long i64CID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000051 RID: 81
	public class GS_ADCHAT_REQ
	{
		// Token: 0x04000149 RID: 329
		public char[] szADChatStr = new char[51];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000052 RID: 82
	public class GS_ADCHAT_ACK
	{
		// Token: 0x0400014A RID: 330
		public long i64CID;

		// Token: 0x0400014B RID: 331
		public char[] szADChatStr = new char[51];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000053 RID: 83
	public class GS_NEW_ADCHAT_REQ
	{
		// Token: 0x0400014C RID: 332
		public char[] szADChatStr = new char[100];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000054 RID: 84
	public class GS_NEW_ADCHAT_ACK
	{
		// Token: 0x0400014D RID: 333
		public long i64CID;

		// Token: 0x0400014E RID: 334
		public char[] szADChatStr = new char[100];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000055 RID: 85
	public class GS_MAKECHAT_ADCHAT_REQ
	{
		// Token: 0x0400014F RID: 335
		public long i64ChatID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000056 RID: 86
	public class GS_MAKECHAT_ADCHAT_ACK
	{
		// Token: 0x04000150 RID: 336
		public long i64ChatID;

		// Token: 0x04000151 RID: 337
		public char[] szADChatStr = new char[100];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000057 RID: 87
	public class GS_GOONZUPORTRAIT_EXIST_GET_REQ
	{
		// Token: 0x04000152 RID: 338
		public long i64TargetCID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000058 RID: 88
	public class GS_GOONZUPORTRAIT_EXIST_GET_ACK
	{
		// Token: 0x04000153 RID: 339
		public bool bExist;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200005B RID: 91
	public class GS_GOONZUBODYSTYLE_REQ
	{
		// Token: 0x04000156 RID: 342
		public long i64CID;

		// Token: 0x04000157 RID: 343
		public int i32Type;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200005C RID: 92
	public class GS_GOONZUBODYSTYLE_ACK
	{
		// Token: 0x04000158 RID: 344
		public int i32BodyStyle;

		// Token: 0x04000159 RID: 345
		public long i64CID;

		// Token: 0x0400015A RID: 346
		public int i32Type;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000061 RID: 97
	public class GS_GMCOMMAND_GENERAL_LEVEL_EXP_NFY
	{
		// Token: 0x04000163 RID: 355
		public byte bLevel;

		// Token: 0x0400015F RID: 351
		public long i64CharID;

		// Token: 0x04000161 RID: 353
		public long i64Exp;

		// Token: 0x04000160 RID: 352
		public long i64GeneralID;

		// Token: 0x0400015C RID: 348
		public int i32Result;

		// Token: 0x0400015E RID: 350
		public short i16CharUnique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000062 RID: 98
	public class GS_GAME_EVENT_ADD_NFY
	{
		// Token: 0x04000164 RID: 356
		public short i16EventNum;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000063 RID: 99
	public class GS_GAME_EVENT_REMOVE_NFY
	{
		// Token: 0x04000165 RID: 357
		public int i32EventIndex;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000064 RID: 100
    public class GS_GMCOMMAND_ACCOUNT_USER_NFY
    {
		// Token: 0x04000169 RID: 361
		public int i32CharCnt;

		// Token: 0x04000168 RID: 360
		public char[] szAccount = new char[65];

		/// <summary>
		/// This nested type describes one character row in the account listing. i32CharCnt on the
		/// outer message is the count field that goes with these rows.
		/// </summary>
		public class CHARACTERINFO
		{
			/// <summary>
			/// This holds the world the character belongs to. It is kept per row, so one account
			/// can list characters from different worlds.
			/// </summary>
			public int i32WorldID;

			/// <summary>
			/// This is a 64-bit character identifier, the same width as the CID and i64CID fields
			/// used in the other messages.
			/// </summary>
			public long CID;

			/// <summary>
			/// This holds the character level as a 32-bit value.
			/// </summary>
			public int i32Level;

			/// <summary>
			/// This name buffer has a fixed width of 21 chars, the same as the other character name
			/// fields in this protocol, so names can be copied between them without being cut
			/// short.
			/// </summary>
			public char[] szCharName = new char[21];
		}
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000067 RID: 103
    public class GS_GMCOMMAND_CHARINFO_NFY
    {
		// Token: 0x0400016C RID: 364
		public POS3D pos = new POS3D();

		// Token: 0x0400016B RID: 363
		public char[] szCharName = new char[21];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000068 RID: 104
	public class GS_GMCOMMAND_ANI_NFY
	{
		// Token: 0x0400016D RID: 365
		public int i32CharKind;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000069 RID: 105
	public class GS_GM_CONSOLE_OUTPUT_NFY
	{
		// Token: 0x0400016F RID: 367
		public short i16Type;

		// Token: 0x0400016E RID: 366
		public char[] szOutput = new char[200];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200006E RID: 110
	public class GS_CONGRATULATORY_MESSAGE_NFY
	{
		// Token: 0x0400017E RID: 382
		public long cid;

		// Token: 0x04000180 RID: 384
		public long item_unique;

		// Token: 0x04000179 RID: 377
		public short item_num;

		// Token: 0x04000178 RID: 376
		public short level;

		// Token: 0x0400017A RID: 378
		public short mesg_type;

		// Token: 0x0400017F RID: 383
		public char[] char_name = new char[21];

		// Token: 0x04000181 RID: 385
		public int[] i32params = new int[2];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200006F RID: 111
	public class GS_ENTER_HOSPITAL_GENERAL_NFY
	{
		// Token: 0x04000183 RID: 387
		public long[] GeneralIdx = new long[6];

		// Token: 0x04000184 RID: 388
		public long i64CID;

		// Token: 0x04000182 RID: 386
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000070 RID: 112
    public class GS_RECRUIT_SOLDIER_AFTER_COMBAT_NFY
    {
		// Token: 0x04000186 RID: 390
		public RECRUIT_SOLDIER_INFO_RESULT[] Sol_Info = new RECRUIT_SOLDIER_INFO_RESULT[6];

		// Token: 0x04000187 RID: 391
		public long i64CID;

		// Token: 0x04000185 RID: 389
		public int i32Result;

		// Token: 0x0600079C RID: 1948 RVA: 0x000204E8 File Offset: 0x0001E6E8
		public GS_RECRUIT_SOLDIER_AFTER_COMBAT_NFY()
        {
			// Each slot gets its own RECRUIT_SOLDIER_INFO_RESULT, because a new array of a class
			// type holds only null references. Code that reads or fills Sol_Info by index depends
			// on these instances existing.
			this.Sol_Info[0] = new RECRUIT_SOLDIER_INFO_RESULT();
			this.Sol_Info[1] = new RECRUIT_SOLDIER_INFO_RESULT();
			this.Sol_Info[2] = new RECRUIT_SOLDIER_INFO_RESULT();
			this.Sol_Info[3] = new RECRUIT_SOLDIER_INFO_RESULT();
			this.Sol_Info[4] = new RECRUIT_SOLDIER_INFO_RESULT();
			this.Sol_Info[5] = new RECRUIT_SOLDIER_INFO_RESULT();
        }
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000072 RID: 114
	public class GS_GUILD_3PUMTALKSTATE_NFY
	{
		// Token: 0x04000188 RID: 392
		public byte i83pumTalkState;

		// Token: 0x04000189 RID: 393
		public long i64GuildID;

		// Token: 0x0400018A RID: 394
		public long i64GuildMemberCid;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000073 RID: 115
	public class GS_FRIEND_3PUMTALKSTATE_NFY
	{
		// Token: 0x0400018B RID: 395
		public byte i83pumTalkState;

		// Token: 0x0400018C RID: 396
		public long i64FriendCid;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000074 RID: 116
	public class GS_EVENTITEM_REQ
	{
		// Token: 0x0400018D RID: 397
		public bool bRefreshNotify;

		// Token: 0x0400018E RID: 398
		public short i16EventUnique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000075 RID: 117
	public class GS_EVENTITEM_ACK
	{
		// Token: 0x0400018F RID: 399
		public byte i8Result;

		// Token: 0x04000190 RID: 400
		public byte i8Type;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000076 RID: 118
	public class GS_EVENTGIVE_INFO_ACK
	{
		// Token: 0x04000191 RID: 401
		public bool bShow;

		// Token: 0x04000192 RID: 402
		public short i16EventNum;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000077 RID: 119
	public class GS_CLIENT_LOG
	{
		// Token: 0x04000193 RID: 403
		public char[] clientLog = new char[500];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000078 RID: 120
	public class GS_CLIENT_INIT_END_NFY
	{
		// Token: 0x04000194 RID: 404
		public byte Mode;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000079 RID: 121
	public class GS_CLIENT_REFRESH_REQ
	{
		// Token: 0x04000195 RID: 405
		public long si64CharState;

		// Token: 0x04000196 RID: 406
		public long si64CID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200007A RID: 122
    public class GS_CLIENT_REFRESH_ACK
    {
		// Token: 0x0400019A RID: 410
		public byte i8TerritoryCnt;

		// Token: 0x04000197 RID: 407
		public long si64CharState;

		// Token: 0x04000198 RID: 408
		public int si32DeleteCharAll;

		// Token: 0x04000199 RID: 409
		public int si32QuitBattle;

		// Token: 0x0400019B RID: 411
		public long ServerTime;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200007B RID: 123
	public class GS_CLIENT_REFRESH_END
	{
		// Token: 0x0400019C RID: 412
		public byte bEnd;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200007D RID: 125
	public class GS_CHARACTER_SUBCHARKIND_SET_ACK
	{
		// Token: 0x0400019E RID: 414
		public short i16CharUnique;

		// Token: 0x040001A0 RID: 416
		public byte i8SubCharIndex;

		// Token: 0x040001A1 RID: 417
		public byte i8Type;

		// Token: 0x0400019F RID: 415
		public int i32SubCharKind;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200007E RID: 126
	public class GS_QUEST_COMPLETE_NFY_REQ
	{
		// Token: 0x040001A2 RID: 418
		public byte i8Req;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200007F RID: 127
	public class GS_QUEST_COMPLETE_NFY
	{
		// Token: 0x040001A4 RID: 420
		public char[] QuestUnique = new char[33];

		// Token: 0x040001A3 RID: 419
		public short i16CharUnique;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000080 RID: 128
    public class GS_SYNTHETIC_ITEM_RANK_SET_REQ
    {
		// Token: 0x040001A5 RID: 421
		public byte byMeterialPosType;

		// Token: 0x040001A7 RID: 423
		public short i16MeterialPosItem;

		// Token: 0x040001A6 RID: 422
		public int i32GeneralID;

		// Token: 0x040001A8 RID: 424
		public long i64ItemUnique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000081 RID: 129
	public class GS_SYNTHETIC_ITEM_RANK_SET_ACK
	{
		// Token: 0x040001A9 RID: 425
		public long i64GeneralID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000082 RID: 130
    public class GS_SYNTHETIC_ITEM_RANK_GET_REQ
    {
		// Token: 0x040001AA RID: 426
		public byte byMeterialPosType;

		// Token: 0x040001AC RID: 428
		public short i16MeterialPosItem;

		// Token: 0x040001AB RID: 427
		public int i32GeneralID;

		// Token: 0x040001AD RID: 429
		public long i64ItemUnique;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000083 RID: 131
    public class GS_SYNTHETIC_ITEM_RANK_GET_ACK
    {
		// Token: 0x040001AF RID: 431
		public short i16IncreaseRank;

		// Token: 0x040001AE RID: 430
		public short i16LimitRankValue;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000084 RID: 132
	public class GS_MOBILEEVENT_CHECK_REQ
	{
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000085 RID: 133
	public class GS_MOBILEEVENT_CHECK_ACK
	{
		// Token: 0x040001B0 RID: 432
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000086 RID: 134
	public class GS_MOBILEEVENT_START_REQ
	{
		// Token: 0x040001B1 RID: 433
		public int i32EventIndex;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000087 RID: 135
	public class GS_MOBILEEVENT_END_ACK
	{
		// Token: 0x040001B2 RID: 434
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200008C RID: 140
	public class GS_CASHINVEN_REQ
	{
		// Token: 0x040001B4 RID: 436
		public int i32CurPage;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200008D RID: 141
    public class GS_CASHINVEN_ACK
    {
		// Token: 0x040001B3 RID: 435
		public int i32OrderCount;

		// Token: 0x040001B5 RID: 437
		public int i32PackageCount;

		// Token: 0x040001B6 RID: 438
		public int i32LotteryCount;

		// Token: 0x040001B7 RID: 439
		public int i32TotalCount;

		// Token: 0x040001B8 RID: 440
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000090 RID: 144
	public class GS_CASHINVEN_ITEM_GET_REQ
	{
		// Token: 0x040001BD RID: 445
		public int i32OrderNum;

		// Token: 0x040001BE RID: 446
		public int i32ProductNum;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000091 RID: 145
	public class GS_CASHINVEN_ITEM_GET_ACK
	{
		// Token: 0x040001BF RID: 447
		public int i32OrderNum;

		// Token: 0x040001C0 RID: 448
		public int i32ProductNum;

		// Token: 0x040001BC RID: 444
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000092 RID: 146
	public class GS_CASHINVEN_ITEM_REFUND_REQ
	{
		// Token: 0x040001C1 RID: 449
		public int i32OrderNum;

		// Token: 0x040001C2 RID: 450
		public int i32ProductNum;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000093 RID: 147
	public class GS_CASHINVEN_ITEM_REFUND_ACK
	{
		// Token: 0x040001C3 RID: 451
		public int Result;

		// Token: 0x040001C4 RID: 452
		public int Result_NISMS;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000094 RID: 148
    public class GS_RECOMMENDFRIEND_GET_REQ
    {
		// Token: 0x040001C6 RID: 454
		public char[][] m_SHA_CODE;

		// Token: 0x040001C5 RID: 453
		public int PageInx;

		// Token: 0x060007A2 RID: 1954 RVA: 0x0002056C File Offset: 0x0001E76C
		public GS_RECOMMENDFRIEND_GET_REQ()
        {
			// m_SHA_CODE is a jagged array of 10 separate char buffers. Only the outer array is
			// created here; each row is still null until the loop below allocates it.
			this.m_SHA_CODE = new char[10][];
			// The bound of 10 matches the outer array length set just above. If either number
			// changes without the other, the loop will either leave rows null or throw
			// IndexOutOfRangeException.
			for (int i = 0; i < 10; i++)
            {
				// Every row gets the same fixed length of 129. This is the same width as
				// m_SHA_CODE in GS_RECOMMENDFRIEND_LOGIN_REQ, so one code can be copied between
				// the two messages unchanged. The whole buffer is 10 × 129 = 1290 chars.
				this.m_SHA_CODE[i] = new char[129];
            }
        }
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000095 RID: 149
    public class GS_RECOMMENDFRIEND_GET_ACK
    {
		// Token: 0x040001C7 RID: 455
		public int i32Cnt;

		// Token: 0x040001C8 RID: 456
		public int i32PageIdx;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000096 RID: 150
	public class GS_RECOMMENDFRIEND_LOGIN_REQ
	{
		// Token: 0x040001C9 RID: 457
		public char[] m_SHA_CODE = new char[129];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000097 RID: 151
	public class GS_RECOMMENDFRIEND_LOGIN_ACK
	{
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000099 RID: 153
	public class GS_QUEST_GROUP_UPDATE_GM_NFY
	{
		// Token: 0x040001CA RID: 458
		public USER_QUEST_COMPLETE_INFO info = new USER_QUEST_COMPLETE_INFO();
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200009D RID: 157
	public class GS_PARTY_SCENARIOBATTLE_JOIN_REQ
	{
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000036 RID: 54
    public class PVP_GENERALINFO
    {
        // Token: 0x0400010D RID: 269
        public int m_i32BattleScore;

        // Token: 0x0400010A RID: 266
        public short m_i16Level;

        // Token: 0x04000109 RID: 265
        public int m_i32CharKind;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200009F RID: 159
	public class GS_PCROOM_POINT_NFY
	{
		// Token: 0x040001F7 RID: 503
		public int i32DetailType;

		// Token: 0x040001F8 RID: 504
		public long i64DetailVal;

		// Token: 0x040001F9 RID: 505
		public int i32Point;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x020000A1 RID: 161
    public class GS_COMMON_INFO_ACK
    {
		// Token: 0x04000200 RID: 512
		public long[] i64Param = new long[5];

		// Token: 0x0400020D RID: 525
		public char[] strName_1 = new char[21];

		// Token: 0x0400020E RID: 526
		public char[] strName_2 = new char[21];

		// Token: 0x0400020F RID: 527
		public char[] strNotify = new char[100];

		// Token: 0x04000204 RID: 516
		public int i32Type;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x020000A8 RID: 168
	public class GS_COMMON_INFO_NOTIFY_ACK
	{
		// Token: 0x0400021B RID: 539
		public char[] strNotify = new char[100];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x020000AC RID: 172
	public class GS_COMMON_NOTIFY_NFY
	{
		/// <summary>
		/// What a notice is about (notiType).
		/// </summary>
		public enum eNOTI_TYPE
		{
			Type_Old = 0,
			Item_UseItemGet = 1,
			Guild_SetFortressState = 2,
		}

		// Token: 0x04000224 RID: 548
		public int langIdx;

		// Token: 0x04000222 RID: 546
		public int langType;

		// Token: 0x04000223 RID: 547
		public int notiType;

		// Token: 0x0400022A RID: 554
		public char[] strValue1 = new char[21];

		// Token: 0x0400022B RID: 555
		public char[] strValue2 = new char[21];

		// Token: 0x0400022C RID: 556
		public char[] strValue3 = new char[21];

		// Token: 0x0400022D RID: 557
		public char[] strValue4 = new char[21];

		// Token: 0x04000225 RID: 549
		public long value1;

		// Token: 0x04000226 RID: 550
		public long value2;

		// Token: 0x04000227 RID: 551
		public long value3;

		// Token: 0x04000228 RID: 552
		public long value4;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000081 RID: 129
    public class PVP_BATTLERANKINFO_DATA
    {
        // Token: 0x040003B1 RID: 945
        public int i32Lose;

        // Token: 0x040003B0 RID: 944
        public int i32Point;

        // Token: 0x040003AF RID: 943
        public int i32Win;

        // Token: 0x040003AE RID: 942
        public short i16Rank;

		// Token: 0x040003B2 RID: 946
		public char[] strName = new char[21];
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x020000C2 RID: 194
    public class GS_PLUNDER_WAIT_GUILD_LIST_REQ
    {
		// Token: 0x0400026D RID: 621
		public byte plunder_type;

		// Token: 0x04000263 RID: 611
		public int target_unique;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x020000C3 RID: 195
    public class WAIT_GUILD_INFO
    {
		/// <summary>
		/// This is a read-only string view of the fixed-size name buffer. It keeps callers from
		/// handling the raw char array directly.
		/// </summary>
		public string GUILD_NAME
        {
            get
            {
				// A new string is built from the buffer on every read, and nothing is cached. Code
				// that calls this in a loop pays that cost each time, and later writes to name
				// show up in the next read.
				return TKString.NEWString(this.name);
            }
        }

		// Token: 0x0400026F RID: 623
		public long id;

		// Token: 0x04000270 RID: 624
		public char[] name = new char[21];

		// Token: 0x04000271 RID: 625
		public int world_id;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x020000C5 RID: 197
    public class GS_PLUNDER_WAIT_GUILD_LIST_ACK
    {
		// Token: 0x04000278 RID: 632
		public byte plunder_type;

		// Token: 0x04000273 RID: 627
		public int count;

		// Token: 0x04000272 RID: 626
		public int result;

		// Token: 0x04000277 RID: 631
		public int target_unique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x020000C9 RID: 201
	public class GS_NOTICE_EX_NFY
	{
		// Token: 0x04000281 RID: 641
		public int flag;

		// Token: 0x04000282 RID: 642
		public char[] msg = new char[512];

		// Token: 0x04000283 RID: 643
		public long[] param = new long[10];
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200011B RID: 283
	public class GS_WORK_BUILDING_START_REQ
	{
		// Token: 0x04000376 RID: 886
		public int i32CharKind;

		// Token: 0x04000373 RID: 883
		public int i32ObjectUnique;

		// Token: 0x04000375 RID: 885
		public byte ui8BuildCellPos;

		// Token: 0x04000372 RID: 882
		public byte ui8CommandType;

		// Token: 0x04000370 RID: 880
		public long i64Plunder_TerritoryID;

		// Token: 0x0400036F RID: 879
		public long i64TerritoryID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200011C RID: 284
	public class GS_WORK_BUILDING_START_ACK
	{
		// Token: 0x04000380 RID: 896
		public int i32CharKind;

		// Token: 0x04000377 RID: 887
		public int i32ObjectCnt;

		// Token: 0x0400037D RID: 893
		public int i32ObjectUnique;

		// Token: 0x0400037E RID: 894
		public int i32Result;

		// Token: 0x0400037F RID: 895
		public byte ui8BuildCellPos;

		// Token: 0x0400037A RID: 890
		public byte ui8CommandType;

		// Token: 0x04000381 RID: 897
		public byte ui8GeneralPosType;

		// Token: 0x04000379 RID: 889
		public long i64Plunder_TerritoryID;

		// Token: 0x04000382 RID: 898
		public long i64LeftTime;

		// Token: 0x0400037B RID: 891
		public long i64TerritoryID;

		// Token: 0x04000383 RID: 899
		public short i16ActinoPower;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200011D RID: 285
    public class GS_WORK_EXTENSION_START_REQ
    {
		// Token: 0x04000388 RID: 904
		public int i32CharKind;

		// Token: 0x04000385 RID: 901
		public int i32ObjectUnique;

		// Token: 0x04000387 RID: 903
		public byte ui8BuildCellPos;

		// Token: 0x04000384 RID: 900
		public byte ui8CommandType;

		// Token: 0x04000386 RID: 902
		public long i64Plunder_TerritoryID;

		// Token: 0x04000389 RID: 905
		public long i64TerritoryID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200011E RID: 286
	public class GS_WORK_EXTENSION_START_ACK
	{
		// Token: 0x04000394 RID: 916
		public int i32CharKind;

		// Token: 0x0400038B RID: 907
		public int i32ObjectCnt;

		// Token: 0x04000391 RID: 913
		public int i32ObjectUnique;

		// Token: 0x04000392 RID: 914
		public int i32Result;

		// Token: 0x04000393 RID: 915
		public byte ui8BuildCellPos;

		// Token: 0x0400038E RID: 910
		public byte ui8CommandType;

		// Token: 0x04000395 RID: 917
		public byte ui8GeneralPosType;

		// Token: 0x0400038D RID: 909
		public long i64Plunder_TerritoryID;

		// Token: 0x04000396 RID: 918
		public long i64LeftTime;

		// Token: 0x0400038F RID: 911
		public long i64TerritoryID;

		// Token: 0x04000397 RID: 919
		public short i16ActinoPower;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200011F RID: 287
    public class GS_WORK_TEARDOWN_START_REQ
    {
		// Token: 0x0400039C RID: 924
		public int i32CharKind;

		// Token: 0x04000399 RID: 921
		public int i32ObjectUnique;

		// Token: 0x0400039B RID: 923
		public byte ui8BuildCellPos;

		// Token: 0x04000398 RID: 920
		public byte ui8CommandType;

		// Token: 0x0400039A RID: 922
		public long i64Plunder_TerritoryID;

		// Token: 0x0400039D RID: 925
		public long i64TerritoryID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000120 RID: 288
    public class GS_WORK_TEARDOWN_START_ACK
    {
		// Token: 0x040003A8 RID: 936
		public int i32CharKind;

		// Token: 0x0400039F RID: 927
		public int i32ObjectCnt;

		// Token: 0x040003A5 RID: 933
		public int i32ObjectUnique;

		// Token: 0x040003A6 RID: 934
		public int i32Result;

		// Token: 0x040003A7 RID: 935
		public byte ui8BuildCellPos;

		// Token: 0x040003A2 RID: 930
		public byte ui8CommandType;

		// Token: 0x040003A9 RID: 937
		public byte ui8GeneralPosType;

		// Token: 0x040003A1 RID: 929
		public long i64Plunder_TerritoryID;

		// Token: 0x040003AA RID: 938
		public long i64LeftTime;

		// Token: 0x040003A3 RID: 931
		public long i64TerritoryID;

		// Token: 0x040003AB RID: 939
		public short i16ActinoPower;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000121 RID: 289
	public class GS_WORK_RESTORATION_START_REQ
	{
		// Token: 0x040003B0 RID: 944
		public int i32CharKind;

		// Token: 0x040003AD RID: 941
		public int i32ObjectUnique;

		// Token: 0x040003AF RID: 943
		public byte ui8BuildCellPos;

		// Token: 0x040003AC RID: 940
		public byte ui8CommandType;

		// Token: 0x040003AE RID: 942
		public long i64Plunder_TerritoryID;

		// Token: 0x040003B1 RID: 945
		public long i64TerritoryID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000122 RID: 290
    public class GS_WORK_RESTORATION_START_ACK
    {
		// Token: 0x040003BC RID: 956
		public int i32CharKind;

		// Token: 0x040003B3 RID: 947
		public int i32ObjectCnt;

		// Token: 0x040003B9 RID: 953
		public int i32ObjectUnique;

		// Token: 0x040003BA RID: 954
		public int i32Result;

		// Token: 0x040003BB RID: 955
		public byte ui8BuildCellPos;

		// Token: 0x040003B6 RID: 950
		public byte ui8CommandType;

		// Token: 0x040003BD RID: 957
		public byte ui8GeneralPosType;

		// Token: 0x040003B5 RID: 949
		public long i64Plunder_TerritoryID;

		// Token: 0x040003BE RID: 958
		public long i64LeftTime;

		// Token: 0x040003B7 RID: 951
		public long i64TerritoryID;

		// Token: 0x040003BF RID: 959
		public short i16ActionPower;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000123 RID: 291
	public class GS_TERRITORY_ADD_BUILDING_REQ
	{
		// Token: 0x040003C0 RID: 960
		public int i32Building_Unique;

		// Token: 0x040003C1 RID: 961
		public int i32Cellpos;

		// Token: 0x040003C2 RID: 962
		public byte ui8NowBuild;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000124 RID: 292
    public class GS_TERRITORY_ADD_BUILDING_ACK
    {
		// Token: 0x040003CA RID: 970
		public int i32Building_Unique;

		// Token: 0x040003CC RID: 972
		public int i32Cellpos;

		/// <summary>
		/// This field starts at -1 rather than the default 0. Until a reply fills it, it holds a
		/// value that is not a valid zero-based position, so a fresh message can be told apart from
		/// one that names slot 0.
		/// </summary>
		public int i32WorkPos = -1;

		// Token: 0x040003CD RID: 973
		public int i32Result;

		// Token: 0x040003CB RID: 971
		public Building Building = new Building();

		// Token: 0x040003C7 RID: 967
		public long errorTime;

		// Token: 0x040003C4 RID: 964
		public long i64BuildingID;

		// Token: 0x040003C5 RID: 965
		public long i64CharID;

		// Token: 0x040003C8 RID: 968
		public long i64ItemUnique;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000125 RID: 293
	public class GS_TERRITORY_FREE_COMPLETE_REQ
	{
		// Token: 0x040003CE RID: 974
		public int i32Building_Unique;

		// Token: 0x040003CF RID: 975
		public int i32Cellpos;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000126 RID: 294
	public class GS_TERRITORY_FREE_COMPLETE_ACK
	{
		// Token: 0x040003D5 RID: 981
		public Building Building = new Building();

		// Token: 0x040003D0 RID: 976
		public int i32Result;

		// Token: 0x040003D1 RID: 977
		public int i32WorkPos;

		// Token: 0x040003D3 RID: 979
		public long i64CharID;

		// Token: 0x040003D4 RID: 980
		public long i64Work_GeneralID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000127 RID: 295
	public class GS_TERRITORY_HARVEST_REQ
	{
		// Token: 0x040003D7 RID: 983
		public int i32Building_Unique;

		// Token: 0x040003D8 RID: 984
		public int i32Cellpos;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000128 RID: 296
	public class GS_TERRITORY_HARVEST_ACK
	{
		// Token: 0x040003DA RID: 986
		public Building Building = new Building();

		// Token: 0x040003D9 RID: 985
		public int i32ItemNum;

		// Token: 0x040003D6 RID: 982
		public int i32Result;

		// Token: 0x040003D3 RID: 979
		public long i64ItemUnique;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000129 RID: 297
    public class GS_TERRITORY_BUILDING_UPGRADE_REQ
    {
		// Token: 0x040003DD RID: 989
		public int i32BuildingLevel;

		// Token: 0x040003DE RID: 990
		public int i32Building_Unique;

		// Token: 0x040003E0 RID: 992
		public int i32Cellpos;

		// Token: 0x040003DF RID: 991
		public long i64WorkGeneralID;

		// Token: 0x040003DC RID: 988
		public byte ui8NowUpgrade;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200012A RID: 298
    public class GS_TERRITORY_BUILDING_UPGRADE_ACK
    {
		// Token: 0x040003E5 RID: 997
		public int i32Cellpos;

		// Token: 0x040003E7 RID: 999
		public int i32Result;

		// Token: 0x040003E8 RID: 1000
		public int i32WorkPos;

		// Token: 0x040003E6 RID: 998
		public Building Building = new Building();

		// Token: 0x0400048E RID: 1166
		public long errorTime;

		// Token: 0x04000487 RID: 1159
		public long i64ItemUnique;

		// Token: 0x040003EA RID: 1002
		public long i64WorkGeneralID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200012B RID: 299
    public class GS_TERRITORY_CONSCRIPTION_START_REQ
    {
		// Token: 0x040003F2 RID: 1010
		public int i32Building_Level;

		// Token: 0x040003EB RID: 1003
		public int i32Building_Unique;

		// Token: 0x040003ED RID: 1005
		public int i32Cellpos;

		// Token: 0x040003EE RID: 1006
		public int i32SolKind;

		// Token: 0x040003EF RID: 1007
		public int i32Sol_Num;

		// Token: 0x040003F1 RID: 1009
		public long i64WorkGeneralID;

		// Token: 0x040003F0 RID: 1008
		public byte ui8NowGetSol;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200012C RID: 300
    public class GS_TERRITORY_CONSCRIPTION_START_ACK
    {
		// Token: 0x040003F2 RID: 1010
		public Building Building = new Building();

		// Token: 0x040003F6 RID: 1014
		public int i32Result;

		// Token: 0x040003F5 RID: 1013
		public int i32SolKind;

		// Token: 0x040003F7 RID: 1015
		public int i32Sol_Num;

		// Token: 0x040003F9 RID: 1017
		public long i64ItemUnique;

		// Token: 0x040003FA RID: 1018
		public long i64WorkGeneralID;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200012D RID: 301
	public class GS_TERRITORY_GET_SOLDIER_REQ
	{
		// Token: 0x040003FC RID: 1020
		public int i32Building_Unique;

		// Token: 0x040003FD RID: 1021
		public int i32Cellpos;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200012E RID: 302
    public class GS_TERRITORY_GET_SOLDIER_ACK
    {
		// Token: 0x04000400 RID: 1024
		public Building Building = new Building();

		// Token: 0x040003FE RID: 1022
		public int i32Result;

		// Token: 0x04000401 RID: 1025
		public int i32SolKind;

		// Token: 0x04000402 RID: 1026
		public int i32Sol_Num;

		// Token: 0x04000404 RID: 1028
		public long i64WorkGeneralID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x0200012F RID: 303
    public class GS_TERRITORY_BUILDING_GENERAL_SET_REQ
    {
		// Token: 0x04000405 RID: 1029
		public int i32Building_Unique;

		// Token: 0x04000406 RID: 1030
		public int i32CellPos;

		// Token: 0x04000408 RID: 1032
		public long i64GeneralID_After;

		// Token: 0x04000407 RID: 1031
		public long i64GeneralID_Before;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000130 RID: 304
    public class GS_TERRITORY_BUILDING_GENERAL_SET_ACK
    {
		// Token: 0x0400040B RID: 1035
		public Building Building = new Building();

		// Token: 0x0400040A RID: 1034
		public long i64GeneralID;

		// Token: 0x04000409 RID: 1033
		public int i32Result;

		// Token: 0x0400040C RID: 1036
		public int i32CellPos;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000131 RID: 305
    public class GS_TERRITORY_USE_GOLD_REQ
    {
		// Token: 0x0400040E RID: 1038
		public int i32Cellpos;

		// Token: 0x0400040F RID: 1039
		public byte ui8UstType;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000132 RID: 306
    public class GS_TERRITORY_USE_GOLD_ACK
    {
		// Token: 0x04000415 RID: 1045
		public Building Building = new Building();

		// Token: 0x04000413 RID: 1043
		public int i32Work_Type;

		// Token: 0x04000414 RID: 1044
		public int i32Work_Value;

		// Token: 0x04000411 RID: 1041
		public long i64CharID;

		// Token: 0x04000412 RID: 1042
		public long i64Work_GeneralID;

		// Token: 0x04000410 RID: 1040
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000133 RID: 307
	public class GS_BUILDING_STATUS_UPDATE_NFY
	{
		// Token: 0x0400041A RID: 1050
		public byte ui8BuildingStatus;

		// Token: 0x04000418 RID: 1048
		public long i64BuildingID;

		// Token: 0x04000416 RID: 1046
		public long i64CharID;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000134 RID: 308
    public class GS_TERRITORY_BUILDING_DELETE_REQ
    {
		// Token: 0x0400041E RID: 1054
		public int i32Building_Unique;

		// Token: 0x0400041F RID: 1055
		public int i32Cellpos;

		// Token: 0x0400041B RID: 1051
		public long i64BuildingID;

		// Token: 0x04000421 RID: 1057
		public byte ui8NowDelete;
	}
}

namespace PROTOCOL.GAME
{
    // Token: 0x02000135 RID: 309
    public class GS_TERRITORY_BUILDING_DELETE_ACK
    {
		// Token: 0x04000424 RID: 1060
		public Building Building = new Building();

		// Token: 0x04000422 RID: 1058
		public int i32Result;

		// Token: 0x04000425 RID: 1061
		public int i32Work_Type;

		// Token: 0x04000426 RID: 1062
		public long errorTime;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000137 RID: 311
	public class GS_BUILDING_DELETE_NFY
	{
		// Token: 0x04000427 RID: 1063
		public int i32BuildingUnique;

		// Token: 0x04000429 RID: 1065
		public int i32Cellpos;

		// Token: 0x0400042A RID: 1066
		public int i32Level;

		// Token: 0x0400042D RID: 1069
		public long i64BuildingID;

		// Token: 0x0400042E RID: 1070
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000138 RID: 312
	public class GS_BUILDING_DATA_NFY
	{
		// Token: 0x0400042F RID: 1071
		public Building Building = new Building();

		// Token: 0x04000430 RID: 1072
		public byte ui8BeforStatus;

		// Token: 0x04000433 RID: 1075
		public int i32Result;

		// Token: 0x04000434 RID: 1076
		public int i32Type;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x02000139 RID: 313
	public class GS_TERRITORY_WORKCELL_DATA_NFY
	{
		// Token: 0x04000437 RID: 1079
		public int i32WorkCell;

		// Token: 0x04000436 RID: 1078
		public int i32WorkType;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200013A RID: 314
	public class GS_BUILDING_DATA_USEITEM_NFY
	{
		// Token: 0x04000438 RID: 1080
		public Building Building = new Building();

		// Token: 0x04000439 RID: 1081
		public byte ui8BeforStatus;

		// Token: 0x0400043A RID: 1082
		public long useItemKind;

		// Token: 0x0400043C RID: 1084
		public int useItemNum;

		// Token: 0x0400043D RID: 1085
		public int i32Result;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200013C RID: 316
	public class GS_TERRITORY_RESOURCE_EXPANSION_REQ
	{
		// Token: 0x0400043F RID: 1087
		public int i32SealIndex;
	}
}

namespace PROTOCOL.GAME
{
	// Token: 0x0200013D RID: 317
	public class GS_TERRITORY_RESOURCE_EXPANSION_ACK
	{
		// Token: 0x04000440 RID: 1088
		public int i32Expansion_Index;

		// Token: 0x04000442 RID: 1090
		public int i32Result;

		// Token: 0x04000441 RID: 1089
		public long lItemUnique;
	}
}
