namespace Protocol.Plugin.Define
{
	/// <summary>
	/// One casualty row for a single soldier kind within one war history entry. WoundCnt and
	/// DeadCnt are kept separately so the hospital view can show wounded and dead apart.
	/// </summary>
	public class HOSPITAL_FULL_HISTORY_SOLDIER
	{
		public long	WarHistoryID	;
		public int	SolKind			;
		public int	WoundCnt		;
		public int	DeadCnt			;
		public int	LoseBP			;
	};

	/// <summary>
	/// Scout report. The fields after ServerTime hold what was seen at the target: general, total
	/// soldiers and resources.
	/// </summary>
	public class SCOUT_HISTORY_INFO
	{
		public long	WarHistoryID			;

		public byte	HistoryType				;
		public long	ScouterCharID			;
		public long	CharID					;

		public long GuildID					;
		/// <summary>
		/// Name buffers are fixed-length char arrays allocated at construction. A name replacing
		/// one of them must not exceed the length given here: 21 for character names, 11 for guild
		/// names and 4 for guild sub names.
		/// </summary>
		public char[]	CharName		= new char[21]	;
		public char[]	GuildName		= new char[11]	;
		public char[]	GuildSubName	= new char[4]	;

		public int	Pos_X					;
		public int	Pos_Y					;

		public long	ServerTime				;

		public int	GeneralKind				;
		public int	GeneralLevel			;
		public int	GeneralGrade			;
		public long	GeneralBP				;
		public long	GeneralExp				;

		public int	GeneralPOL				;
		public int	GeneralINT				;
		public int	GeneralSTR				;
		public int	GeneralCMD				;

		public int	GeneralNum				;
		public char[]	GeneralName		=  new char[21]	;

		public long	TotalSolNum				;


		public long	ResourceID				;

		public byte	ResourceType			;
		public int	ResourceNum_Collect		;
		public int	ResourceNum_Max			;
		/// <summary>
		/// Eight resource slots. The index is the resource slot, so consumers must not assume any
		/// slot beyond index 7.
		/// </summary>
		public int[]	ResourceNum		= new int[8];
	};

	/// <summary>
	/// Record of a scout attempt made against this character, as seen by the scouted side. It
	/// carries the scouter's identity instead of the scouted results.
	/// </summary>
	public class SCOUT_TRY_HISTORY_INFO
	{
		public long	WarHistoryID			;

		public byte	HistoryType				;
		public long	CharID					;

		public long	ScouterCharID			;
		public char[]	ScouterCharName		= new char[21];

		public long ScouterGuildID			;
		public char[]	ScouterGuildName	= new char[11];
		public char[]	ScouterGuildSubName	= new char[4];

		public int	Pos_X					;
		public int	Pos_Y					;

		public long	ServerTime				;

		public int	BuildingKind			;
	};

	public class USER_RESTRICTION
	{
		public int			Kind					;		//Idx
		public long			BlockDate				;		//시작시간
		public long			UnBlockDate				;		//종료시간
		public byte			IsShow					;		//표시여부
	};

	public class CHARACTER_NOTIFY
	{
		public long			notiID					;		//내부 아이디 
		public long			expireTime				;		//만료시간
		public int			notiType				;		//타입 (자금 등등)
		public int			langType				;		//랭귀지로 조합을 어떻게 할지
		public int			langIdx					;		//text_langidx
		public long			value1					;		//인자로 넘겨줄값들
		public long			value2					;
		public long			value3					;
		public long			value4					;
	};

	public class GENRAL_STAT
	{
		public long generalId; //장군 아이디
		public float generalStr; //장군 무력
		public float generalCmd; //장군 통솔
		public float generalInt; //장군 지력
		public float generalPol; //장군 정외
		public float itemOptionPower; //파생옵션 전투력
	};  

	/// <summary>
	/// Summary of one alliance battle gathering. The Attack* fields describe the leader who opened
	/// it and the Target* fields describe what is attacked.
	/// </summary>
	public class ALLYBATTLE_GATHER_GS
	{
		public long		AllyBattleID				;

		public int		AllyBattleState				;

		public long		AttackCharID				;
		public int		AttackCountry				;
		public char[]	AttackName				= new char[21];
		public char[]	AttackGuildSubName		= new char[4];
		public char[]	AttackGuildName			= new char[11];
		public int		AttackPosX					;
		public int		AttackPosY					;
		public long		AttackUserNum				;
		public long		AttackSolNum				;

		public int		AttackGovernMentLv			; // 공격대 성주의 치안도

		public byte		TargetType					;
		public long		TargetID					;
		public long		TargetUnique				;
		public int		TargetCountry				;
		public char[]	TargetName				= new char[21];
		public char[]	TargetGuildSubName		= new char[4];
		public char[]	TargetGuildName			= new char[11];
		public long		TargetGuildID				;
		public int		TargetPos_X					;
		public int		TargetPos_Y					;
		public int		TargetSupportUserNum		;

		public int		TargetGovernMentLv			; // 분대장 성주의 치안도
		public int		GatherMinute				; // 모집 시간
		public long		GatherEndTime				; // 모집 종료 Time

		/// <summary>
		/// GatherSolNum and CurHaveSolNum are separate counts, so a view can show how far the
		/// gathering has filled.
		/// </summary>
		public int		GatherSolNum				;

		public int		CurHaveSolNum				;

		public int		PortraitCharKind			;

	}

	/// <summary>
	/// One participant row of a gathering. is_leader is a byte flag, not a bool, to match the wire
	/// layout.
	/// </summary>
	public class ALLYBATTLE_GATHER_MEMBER
	{
		public long		war_id				;
		public int		war_type			;
		public byte		war_state			;
		public long		charid				;
		public char[]	name				= new char[21];
		public int		general_kind		;
		public int		general_level		;
		public int		general_grade		;
		public int		total_sol_num		;
		public byte		is_leader			;						// 지휘관 이다.
	}

	public  class RANK_USER_DATA
	{
		public long				charID					;				//character id

		public long				userID					;				//유저 
		public long				guildID					;				//character guild id

		public long				militaryPoint			;				//군 전투력
		public long				killPoint				;

		public int				castleLevel				;			//성 레벨
		/// <summary>
		/// Per the existing note, buildTime is in ticks, not seconds, so convert before comparing
		/// with other time fields.
		/// </summary>
		public long				buildTime				;			//건설 시간은 tick

		public int				charLevel				;			//캐릭터의 레벨
		public long				charExp					;			//캐릭터의 경험치

		public char[]			nick					= new char[21];
		public long				userPortrait			;				//유저 캐릭터이미지
	};

	public  class RANK_GUILD_DATA
	{
		public long				guildID					;				//길드 id

		public long				charID					;				//길드 마스터 캐릭터 ID

		public long				militaryPoint			;				//군 전투력
		public long				killPoint				;

		public char[]			guildSubName			= new char[4];
		public char[]			guildName				= new char[11];
		public char[]			guildMaster				= new char[21];
		public long				guildPortrait			;				//길드 이미지
	};

	/// 유저 군 전투력 랭크 정보구조체
	public class RANK_USER_MILITARY {
		public int				rank					; //랭크
		public long				charID					;
		public long				guildID					;
		public char[]			nick					= new char[21];
		public char[]			guildSubName			= new char[4];
		public char[]			guildName				= new char[11];
		public long				userPortrait			; //유저 프로포트
		public long				militaryPoint			; //군전투력
		public int				jobID					; ///직업
		public int				enthroneBuildingKind	; //옥좌 빌딩(직업결정에 쓰임)
	};  

	/// 유저 자국x힘 랭크 정보 구조체
	public class RANK_USER_KILLPOINT {
		public int				rank					; //랭크
		public long				charID					;
		public long				guildID					;
		public char[]			nick					= new char[21];
		public char[]			guildSubName			= new char[4];
		public char[]			guildName				= new char[11];
		public long				userPortrait			; //유저 프로포트
		public long				killPoint				; //자국 x 힘
		public int				jobID					; ///직업
		public int				enthroneBuildingKind	; //옥좌 빌딩(직업결정에 쓰임)
	};  

	/// 성 레벨 랭크 구조체
	public class RANK_USER_CASTLE_LV {
		public int				rank					; //랭크
		public long				charID					;
		public long				guildID					;
		public char[]			nick					= new char[21];//캐릭터 이름
		public char[]			guildSubName			= new char[4];
		public char[]			guildName				= new char[11];
		public long				userPortrait			; // 유저 사진
		public int				castleLv				; //성레벨	
		public long				buildTime				; //건설시간
		public int				jobID					; ///직업
		public int				enthroneBuildingKind	; //옥좌 빌딩(직업결정에 쓰임)
	};

	/// 캐릭터 레벨 랭크 정보 구조체
	public class RANK_USER_CHAR_LV {
		public int				rank					; //랭크
		public long				charID					;
		public long				guildID					;
		public char[]			nick					= new char[21];
		public char[]			guildSubName			= new char[4];
		public char[]			guildName				= new char[11];
		public long				userPortrait			;
		public int				charLv					;
		public long				charExp					;
		public int				jobID					; ///직업
		public int				enthroneBuildingKind	; //옥좌 빌딩(직업결정에 쓰임)
	};

	/// 길드 군 전투력
	public class RANK_GUILD_MILITARY {
		public int						rank					; //랭크
		public long						guildID					; 
		public char[]					guildName				= new char[11];
		public char[]					guildSubName			= new char[4];
		public long						guildPortrait			;
		public long						militaryPoint			; //군전투력
		public char[]					guildMaster				= new char[21]; //길드마스터 이름
		/// <summary>
		/// flag_info is allocated up front so a reader can fill it in place without a null check.
		/// </summary>
		public GUILD_FLAG_INFO			flag_info				= new GUILD_FLAG_INFO();
		public int						masterJobID				; ///길드 마스터 직업정보
		public long						masterCharID			; ///길드 마스터 캐릭터 아이디
	}; 


	/// 길드 killPoint rank
	public class RANK_GUILD_KILLPOINT {
		public int						rank					; //랭크
		public long						guildID					;
		public char[]					guildName				= new char[11];
		public char[]					guildSubName			= new char[4];
		public long						guildPortrait			;
		public long						killPoint				;
		public char[]					guildMaster				= new char[21]; //길드마스터 이름
		public GUILD_FLAG_INFO			flag_info				= new GUILD_FLAG_INFO();
		public int						masterJobID				; ///길드 마스터 직업정보
		public long						masterCharID			; ///길드 마스터 캐릭터 아이디
	}; 


	public class RANK_USER_COLOSSEUM
	{
		public long						i64CID					;
		public int						i32Rank					;
		public long						i64GuildID				;
		public int						i32PortraitKind			;
		/// <summary>
		/// i32GeneralBP is an int here, while the other power fields in this file are long.
		/// </summary>
		public int						i32GeneralBP			;
		public int						jobID					; ///유저 직업 정보

		public char[]					szCharName				= new char[21];			
		public char[]					guildSubName			= new char[4];
		public char[]					szGuildName				= new char[11];
		public GUILD_FLAG_INFO			flag_info				= new GUILD_FLAG_INFO();
	}; 
	public class USER_BOOKMARK
	{
		/// <summary>
		/// Per the existing note, a bookMarkType of 0 means the slot is empty, so posX and posY
		/// should be ignored then.
		/// </summary>
		public byte						bookMarkType			; // 0 : None
		public int						posX					; // == 1 -> X
		public int						posY					; // == 1 -> Y
		public byte						unitType				;
		public int						resourceType			;
		public char[]					bookMarkName	= new char[21];
	}; 

	public class USER_GMLEVEL
	{
		public long						userID					;
		/// <summary>
		/// Levels are ordered, so a higher gmLv means more rights. 0 means none.
		/// </summary>
		public int						gmLv					;	// 0 : None,	1 : ?,	2 : operator	3 : gamemaster
	};

	public class VALDATEC_MAIL
	{
		public int						funcID					;
		public int						cnt						;
		public long						lastCheckTime			;
	};

	public class MONSTER_INVADE
	{
		public long				charID					;								// 유저 ID
		public long				NextInvadeTime			;								// 다음 침공 시간
		/// <summary>
		/// lastBattleResult is a byte code: 0 not fought, 1 win, 2 loss, 3 no battle. Add any new
		/// value to this list.
		/// </summary>
		public byte				lastBattleResult		;								// 마지막 전투 결과 (미수행 0, 승리 1, 패배 2, 무전투 3)
		public int				lastBattleLv			;								// 마지막 전투한 몬스터 레벨
	};

	/// <summary>
	/// The mail pairs each player statistic with a matching *Mon field for the monster side. Keep
	/// both halves in the same order when adding fields.
	/// </summary>
	public class MONSTER_INVADE_MAIL
	{
		public int 					monsterKind				;								// 몬스터 ID				
		public int					posX					;								// 전투 위치 X
		public int					posY					;								// 전투 위치 Y
		public long					warPower				;								// 전투력
		public int					enemyKill				;								// 적 처치
		public int					useTrap					;								// 함정 발동
		public int					dieSol					;								// 병사 사망		
		public int					woundSol				;								// 병사 부상		
		public int					liveSol					;								// 생존 병사	

		public long					warPowerMon				;								// 전투력(몹)
		public int					enemyKillMon			;								// 적 처치(몹)
		public int					useTrapMon				;								// 함정 발동(몹)
		public int					dieSolMon				;								// 병사 사망(몹)		
		public int					woundSolMon				;								// 병사 부상(몹)		
		public int					liveSolMon				;								// 생존 병사(몹)	
		public int					monsterLv;

		public long					WarHistoryID			;
	};

	public class KINGEVENT_RANK
	{
		public long				charID					;
		public long				score					;
		public int				nowRank					;
		public int				beforeRank				;
	};

	public class KINGEVENT_USER_RANK		//유저의 점수
	{
		public int				rank					;
		public int				beforeRank				;
		public long				charID					;
		public char[]			nick					=new char[21];
		public char[]			guildName				=new char[11];
		public long				guildID					;
		public long				userPortrait			;
		public long				score					;
	};

	public class KINGEVNET_RANKREWARD	//유저 우편으로 보낼 랭크 보상
	{
		public long				rewardID				;
		public int				rewardKind				;
		public long				sendTime				;
		public int				rank					;
		public int				rankType				;
	};

	public class KINGEVENT_HISTORY_DAILY
	{
		public long				dateTime				;								// 시간타입
		public long				eventID					;
	};

	public class KINGEVENT_HISTORY_RANK
	{
		public int				rank					;
		public char[]			nickName				=	 new char[21];
		public char[]			guildName				=	 new char[11];
		public long				userPortrait			;
		public long				score					;
	};

	public class ENTHRONE_BUFF
	{
		public int				buffIdx					;						//NrTable->BUFF_INFO의 인덱스
		public long				targetCharID			;						//타겟 캐릭터 ID
		public char[]			targetName				= new char[21];			//타겟 캐릭터 이름
		public long				targetGuildID			;						//타겟 길드 ID
		public char[]			guildName				= new char[11];			//길드 이름		
		public int				targetPortrait			;						//타겟 캐릭터 프로필 사진
		public long				changeCoolTime			;						//변경 쿨타임
		public long				endTime					;						//종료시간
		public int				buildingKind			;						//빌딩 종류		
	};

	public class ENTHRONE_REWARD
	{
		public int				rewardIdx				;						//NrTable->BUFF_TIME_REWARD
		public int				rewardNum				;						//보상된 횟수
		/// <summary>
		/// A rewardMax of 0 means unlimited, so a limit check must treat 0 as "no cap", not as
		/// "already reached".
		/// </summary>
		public int				rewardMax				;						//최대 보상 횟수(무한이라면 0)
		public long				dateTime				;						//실제 보상을 받은 시간
	};

	public class ENTHRONE_REWARD_TARGET
	{
		public long				charID					;						//유저 ID
		public int				rewardIdx				;						//NrTable->BUFF_TIME_REWARD
		public long				dateTime				;						//실제 보상을 받은 시간
	};

	public class CUSTOM_EVENTDATA_USER
	{
		//////////////////////// [ INFO ]
		public int		IDX						;												//CustomEvent_Info Table IDX
		public long		startDate				;												//현재 진행중인 동적이벤트의 시작시간
		public long		endDate					;												//현재 진행중인 동적이벤트의 종료시간

		//////////////////////// [ REWARD ]
		public long		gameTime				;												//전투시간( 초 단위 )
		/// <summary>
		/// Per the existing note, data counts colosseum wins for the event window bounded by
		/// startDate and endDate.
		/// </summary>
		public long		data					;												//콜로세움 승리 횟수
	}

	public class GUILD_FLAG_BUYINFO
	{
		public long GuildID;
		/// <summary>
		/// IDX is the flag number bought by the guild, so one row exists per purchased flag.
		/// </summary>
		public int IDX;	//국기 툴번호(이 숫자에 해당하는 국기를 구입했음을 나타낸다)
	}

	public class FIRST_ACTING_GENERAL_INFO
	{
		public long buildingID;		//건물이름
		public long generalID;		//장군1 아이디
		public long generalID2;		//장군2 아이디
	}

	public class PICKUP_GACHA_INFO
	{
		public int i32SlotIdx;		// 픽업 슬롯
		public int i32GeneralIdx;	// 장군인덱스
	}
}
