namespace NEWGUILD
{
    /// <summary>
    /// 길드용 공통 정의
    /// 클라이언트에서도 동일 정의를 설정.
    /// </summary>
    public static class NewGuildDefine
    {
        #region 패킷 크기 제한
        public const int PACKET_SIZE_LIMIT = 20000;
        #endregion

        // 길드명 최대 길이
        public const short NEWGUILD_NAME_LEN = 10;
        /// <summary>
        /// One more than the maximum length: 10 + 1 = 11. The other _NULL sizes follow the same
        /// rule (3 + 1 = 4, 20 + 1 = 21, 50 + 1 = 51, 127 + 1 = 128, 5 + 1 = 6).
        /// </summary>
        public const short NEWGUILD_NAME_LEN_NULL = NEWGUILD_NAME_LEN + 1;
        // 길드 단축명 최소 길이
        public const short NEWGUILD_SHORT_NAME_MIN_LEN = 2;
        // 길드 단축명 최대 길이
        public const short NEWGUILD_SHORT_NAME_LEN = 3;
        public const short NEWGUILD_SHORT_NAME_LEN_NULL = NEWGUILD_SHORT_NAME_LEN + 1;

        // 길드원명 최대 길이
        public const short NEWGUILDMEMBER_NAME_LEN = 20;
        public const short NEWGUILDMEMBER_NAME_LEN_NULL = NEWGUILDMEMBER_NAME_LEN + 1;

        // 길드 안내 메시지
        public const short NEWGUILD_INFOMATION_MESSAGE = 50;
        public const short NEWGUILD_INFOMATION_MESSAGE_NULL = NEWGUILD_INFOMATION_MESSAGE + 1;

        // 길드 모집 안내 메시지
        public const short NEWGUILD_RECRUIT_MESASGE = 50;

        //길드원 자기한마디
        public const int NEWGUILD_MEMBER_NEWS_LEN = 127;
        public const int NEWGUILD_MEMBER_NEWS_LEN_NULL = NEWGUILD_MEMBER_NEWS_LEN + 1;

        // 길드 보상 최대
        public const int NEWGUILD_NEWS_REWARD_MAX = 100;
        // 길드 보상 초기화 시간
        public const int NEWGUILD_NEWS_REWARD_RESET_HOUR = 6;

        // push 일일 허용 횟수
        public const int NEWGUILD_SENDPUSH_DAY_COUNT = 10;
        public const int NEWGUILD_SENDPUSH_RESET_TIME = 6;

        public const int NEWGUILD_MAGIC_PARAM_MAX = 3;
        /// <summary>
        /// Implicit values run from NONE 0 to NEWGUILD_CONSTANT_OUT_CHECK_HOUR 10, so
        /// eNEWGUILD_CONSTANT_MAX is 11 and can size a table indexed by these members. New members
        /// go before MAX.
        /// </summary>
        public enum eNEWGUILD_CONSTANT
        {
            eNEWGUILD_CONSTANT_NONE,
            // 길드 생성에 필요한 화폐
            eNEWGUILD_CONSTANT_CREATE_MONEY,
            // 길드 생성에 필요한 레벨
            eNEWGUILD_CONSTANT_LEVEL_FOR_CREATE,

            // 길드 개수 최대
            eNEWGUILD_CONSTANT_MAX_NUM,

            // 길드원 인원 최대
            eNEWGUILD_CONSTANT_MAX_MEMBER_NUM,
            // 길드 가입 신청 인원 최대
            eNEWGUILD_CONSTANT_MAX_APPLICANTS_NUM,

            // 길드마스터 이양 체크 기준일( 이 날짜 이후에 로그인 한 경우 )
            eNEWGUILD_CONSTANT_NEWMASTER_CHECK_DAY,

            // 길드가입 후 신입생으로 게시시간
            eNEWGUILD_CONSTANT_NEWBIE_LIMIT_TIME,

            // 길드장과 부길드장 제외 운영진 생성가능 수
            eNEWGUILD_CONSTANT_ADMIN_NUM,

            // 부길드장 생성 가능해지는 길드의 등급
            eNEWGUILD_CONSTANT_SUBMASTER_NUM,

            // 탈퇴 후 재가입까지의 시간
            NEWGUILD_CONSTANT_OUT_CHECK_HOUR,

            eNEWGUILD_CONSTANT_MAX,
        }

        //-------------
        // 길드 등급 //
        //-------------
        public enum eNEWGUILD_GRADE_TYPE
        {
            eNEWGUILD_GRADE_NONE = 0,
            eNEWGUILD_GRADE_ONE,
            eNEWGUILD_GRADE_TWO,
            eNEWGUILD_GRADE_THREE,
            eNEWGUILD_GRADE_FOUR,

            eNEWGUILD_GRADE_MAX,
        }

        public const int NEWGUILD_GRADE_SKILL_MAX = 8;
        /// <summary>
        /// 4 equals eNEWGUILD_GRADE_FOUR, the highest grade. eNEWGUILD_GRADE_MAX is 5 because it
        /// also counts NONE. Keep the two in step if grades are added.
        /// </summary>
        public const int NEWGUILD_GRADE_MAX = 4;

        /// <summary>
        /// 5 equals eNEWGUILD_MEMBER_RANK_MASTER. The enum's MAX is 6 because NONE takes 0.
        /// </summary>
        public const int NEWGUILD_RANK_MAX = 5;
        public const int NEWGUILD_RANK_NAME_LEN = 5;
        public const int NEWGUILD_RANK_NAME_LEN_NULL = NEWGUILD_RANK_NAME_LEN + 1;

        // 길드원등급
        public enum eNEWGUILD_MEMBER_RANK
        {
            eNEWGUILD_MEMBER_RANK_NONE = 0,
            eNEWGUILD_MEMBER_RANK_INITIATE,
            eNEWGUILD_MEMBER_RANK_REGULAR,
            eNEWGUILD_MEMBER_RANK_OFFICER,
            eNEWGUILD_MEMBER_RANK_SUB_MASTER,
            eNEWGUILD_MEMBER_RANK_MASTER,
            eNEWGUILD_MEMBER_RANK_MAX
        }

        // 길드스킬타입
        public enum eNEWGUILD_SKILL_TYPE
        {
            // 없음
            eNEWGUILD_SKILL_NONE = 0,

            // 길드 인원 증가
            eNEWGUILD_SKILL_ADD_MEMBER = 1,

            // 길드 건설 속도 증가 (%)
            eNEWGUILD_SKILL_BUILDTIME_PER,

            // 장수 경험치 증가 (%)
            eNEWGUILD_SKILL_ADD_GENERALEXP_PER,

            // 연구 속도 증가 (%)
            eNEWGUILD_SKILL_SCIENCETIME_PER,

            // 식량 생산 증가 (%)
            eNEWGUILD_SKILL_ADD_RICE_PER = 10,

            // 목재 생산 증가 (%)
            eNEWGUILD_SKILL_ADD_WOOD_PER = 11,

            // 동 생산 증가 (%)
            eNEWGUILD_SKILL_ADD_COOPPER_PER = 12,

            // 철 생산 증가 (%)
            eNEWGUILD_SKILL_ADD_IRON_PER = 13,

            // 창병 공격력 증가 (%)
            eNEWGUILD_SKILL_ADD_PIKE_ATT_PER = 21,

            // 기병 공격력 증가 (%)
            eNEWGUILD_SKILL_ADD_HORSE_ATT_PER = 22,

            // 궁병 공격력 증가 (%)
            eNEWGUILD_SKILL_ADD_ARCHER_ATT_PER = 23,

            // 공성기 공격력 증가 (%)
            eNEWGUILD_SKILL_ADD_SIEGE_ATT_PER = 24,

            // 창병 공격력 감소 (%)
            eNEWGUILD_SKILL_DEBUFF_PIKE_ATT_PER = 30,

            // 기병 공격력 감소 (%)
            eNEWGUILD_SKILL_DEBUFF_HORSE_ATT_PER = 31,

            // 궁병 공격력 감소 (%)
            eNEWGUILD_SKILL_DEBUFF_ARCHER_ATT_PER = 32,

            // 공성기 공격력 감소 (%)
            eNEWGUILD_SKILL_DEBUFF_SIEGE_ATT_PER = 33,

            // 식량 생산 증가 (값)
            eNEWGUILD_SKILL_ADD_RICE_ADD = 34,

            // 목재 생산 증가 (값)
            eNEWGUILD_SKILL_ADD_WOOD_ADD = 35,

            // 동 생산 증가 (값)
            eNEWGUILD_SKILL_ADD_COOPPER_ADD = 36,

            // 철 생산 증가 (값)
            eNEWGUILD_SKILL_ADD_IRON_ADD = 37,

            // 창병 공격력 증가 (값)
            eNEWGUILD_SKILL_ADD_PIKE_ATT_ADD = 38,

            // 기병 공격력 증가 (값)
            eNEWGUILD_SKILL_ADD_HORSE_ATT_ADD = 39,

            // 궁병 공격력 증가 (값)
            eNEWGUILD_SKILL_ADD_ARCHER_ATT_ADD = 40,

            // 공성기 공격력 증가 (값)
            eNEWGUILD_SKILL_ADD_SIEGE_ATT_ADD = 41,

            // 창병 공격력 감소 (값)
            eNEWGUILD_SKILL_DEBUFF_PIKE_ATT_ADD = 42,

            // 기병 공격력 감소 (값)
            eNEWGUILD_SKILL_DEBUFF_HORSE_ATT_ADD = 43,

            // 궁병 공격력 감소 (값)
            eNEWGUILD_SKILL_DEBUFF_ARCHER_ATT_ADD = 44,

            // 공성기 공격력 감소 (값)
            eNEWGUILD_SKILL_DEBUFF_SIEGE_ATT_ADD = 45,
        }

        // 지원타입
        public enum eNEWGUILD_SUPPORT_TYPE
        {
            // 없음
            eNEWGUILD_ST_NONE = 0,

            // 건설 
            eNEWGUILD_ST_BUILDING_UPGRADE,

            // 군무기 제조
            eNEWGUILD_ST_FORGE_PRODUCE,

            // 치료소 회복 
            eNEWGUILD_ST_HEAL_SOLDIER,

            // 학당 연구
            eNEWGUILD_ST_STAFFOFFICE_RESEARCH,

            // 대장간 강화
            eNEWGUILD_ST_FORGE_REINFORCE,

            /// <summary>
            /// eNEWGUILD_ST_MAX is 6: NONE 0 plus the five support types 1 to 5.
            /// </summary>
            eNEWGUILD_ST_MAX,
        }

        /// <summary>
        /// Every code is explicit and grouped in tens per feature, so adding one never renumbers
        /// the others. Only 0 means success. MAX is 119, one past INVITE_FAIL, and is not a count of
        /// codes because of the gaps.
        /// </summary>
        public enum eNEWGUILD_RESULT
        {
            eNEWGUILD_RESULT_DONE = 0,				// 성공
            eNEWGUILD_RESULT_DBLOADING = 1,			// DB 로딩중

            // 요청처리 실패
            eNEWGUILD_RESULT_NOTEXIST = 2,			// 요청된 Guild가 없음
            eNEWGUILD_RESULT_NOTEXIST_VALDATEC = 3,		// 해당 길으로의 연결정보가 없음
            eNEWGUILD_RESULT_NOTEXIST_DATA = 4,		// 불완전한 패킷
            eNEWGUILD_RESULT_ALREADY_PACKET = 5,	// 이미 전달된 패킷
            eNEWGUILD_RESULT_NOTAUTHORITY = 6,		// 길드 처리권한 없음
            eNEWGUILD_RESULT_OUT_CHECK_HOUR = 7,	// 탈퇴 후 일정 시간 경과전

            eNEWGUILD_RESULT_CREATE_ISNULL_GUILDNAME = 10,			// [길드생성] 길드명 누락
            eNEWGUILD_RESULT_CREATE_ISNULL_SHORTGUILDNAME = 11,		// [길드생성] 길드단축명 누락
            eNEWGUILD_RESULT_CREATE_ISNULL_CHARNAME = 12,			// [길드생성] 게임케릭터명 누락
            eNEWGUILD_RESULT_CREATE_LENGTHOVER_GUILDNAME = 13,		// [길드생성] 길드명 초과
            eNEWGUILD_RESULT_CREATE_LENGTHOVER_SHORTGUILDNAME = 14,	// [길드생성] 길드단축명 초과
            eNEWGUILD_RESULT_CREATE_MINLENGTH_SHORTGUILDNAME = 15,	// [길드생성] 길드단축명 미만
            eNEWGUILD_RESULT_CREATE_ALREADY_GUILDMEMBER = 16,		// [길드생성] 캐릭터명의 길드가한개라도 존재
            eNEWGUILD_RESULT_CREATE_NOGOLD = 17,					// [길드생성] 골드 부족
            eNEWGUILD_RESULT_CREATE_NOLEVEL = 18,					// [길드생성] 레벨 부족
            eNEWGUILD_RESULT_CREATE_MAX = 19,						// [길드생성] 길드 최대개수초과
            eNEWGUILD_RESULT_CREATE_OVERLAP = 20,					// [길드생성] 길드명 존재
            eNEWGUILD_RESULT_CREATE_SHORTGUILDNAME_OVERLAP = 21,	// [길드생성] 길드단축명 존재
            eNEWGUILD_RESULT_CREATE_NAME_FAILED = 22,				// [길드생성] 길드명 금칙어, 특수문자만 가능 등의  정책에 실패.
            eNEWGUILD_RESULT_CREATE_SHORTGUILDNAME_FAILED = 23,		// [길드생성] 길드단축명 금칙어, 숫자만 가능 등의 정책에 실패.

            eNEWGUILD_RESULT_APPLICANT_FULL = 30,					// [길드신청] 리스트가득참
            eNEWGUILD_RESULT_APPLICANT_ALREADY = 31,				// [길드신청] 이미 요청 되어있음
            eNEWGUILD_RESULT_APPLICANT_LIMIT_LEVEL = 32,			// [길드신청] 레벨 제한
            eNEWGUILD_RESULT_APPLICANT_LIMIT_MP = 33,				// [길드신청] 마력 제한

            eNEWGUILD_RESULT_JOIN_NOTAUTHORITY = 40,				// [길드가입] 가입 권한 없음
            eNEWGUILD_RESULT_JOIN_NOTADDMEMBER = 41,				// [길드가입] 가입 가능 인원 부족
            eNEWGUILD_RESULT_JOIN_OVERMEMBER = 42,					// [길드가입] 정원 초과
            eNEWGUILD_RESULT_JOIN_NOTEXIST = 43,					// [길드가입] 길드가 존재하지 않음

            eNEWGUILD_RESULT_DELETE_NOTALONE = 50,					// [길드해산] 길드멤버가 2명이상

            eNEWGUILD_RESULT_DELETE_NOTMASTER = 51,					// [길드해산] 길드장이 아님
            eNEWGUILD_RESULT_DELETE_JOIN_ALLYBATTLE = 52,			// [길드해산] 동맹참여중

            /// <summary>
            /// Leave codes continue the dissolve decade at 53 and 54 instead of starting their own.
            /// </summary>
            eNEWGUILD_RESULT_LEAVE_MASTER = 53,						// [길드탈퇴] 길드장은 길드탈퇴 불가능
            eNEWGUILD_RESULT_LEAVE_JOIN_ALLYBATTLE = 54,			// [길드탈퇴] 동맹참여중

            eNEWGUILD_RESULT_SKILL_TIME_OVERFLOW = 60,				// [길드스킬] 초과시도
            eNEWGUILD_RESULT_SKILL_TIME_ALREADY = 61,				// [길드스킬] 이미사용중
            eNEWGUILD_RESULT_SKILL_TIME_NOTLIMIT = 62,				// [길드스킬] 사용한도 초과
            eNEWGUILD_RESULT_SKILL_NOT_OPEN = 63,					// [길드스킬] 오픈되지 않은 스킬

            eNEWGUILD_RESULT_CHANGENAME_EMPTY = 70,					// [길드관리] 길드명 없음
            eNEWGUILD_RESULT_CHANGESUBNAME_EMPTY = 71,				// [길드관리] 길드명 단축 없음
            eNEWGUILD_RESULT_CHANGENOTICE_LANGTHOVER = 72,			// [길드관리] 공지 길이 초과

            eNEWGUILD_RESULT_SUPPORT_TIMEOVER = 80,					// [길드지원] 지원 시간 부족
            eNEWGUILD_RESULT_SUPPORT_COUNTOVER = 81,				// [길드지원] 지원 가능 수 초과

            eNEWGUILD_RESULT_CHANGERANK_MAX_ADMIN = 90,				// [길드관리] 운영진 생성가능 수 초과
            eNEWGUILD_RESULT_CHANGERANK_MAX_SUBMASTER = 91,			// [길드관리] 부길드장 생성가능 수 초과
            eNEWGUILD_RESULT_CHANGERANK_NEWBIE_LIMITTIME = 92,		// [길드관리] 신입생 출석 기간
            eNEWGUILD_RESULT_CHANGERANK_ETC = 93,					// [길드관리] 랭크 얻을 자격이 없음

            eNEWGUILD_RESULT_STORE_LACK_GUILDPOINT = 100,			// [길드교관상점] GuildPoint 부족
            eNEWGUILD_RESULT_STORE_LACK_CONTRIBUTE = 101,			// [길드교관상점] Contribte 부족
            eNEWGUILD_RESULT_STORE_LACK_ITEMNUM = 102,				// [길드교관상점] 아이템 갯수 부족
            eNEWGUILD_RESULT_STORE_INVENTORY_OVER = 103,			// [길드교관상점] 빈 인벤토리 부족
            eNEWGUILD_RESULT_STORE_ITEMCOUNT_OVER = 104,			// [길드교관상점] 아이템 보유 갯수 초과

            /// <summary>
            /// Results the client has a message for but the server's codes above don't name.
            /// </summary>
            eNEWGUILD_RESULT_MEMBER_NOT_FOUND = 110,
            eNEWGUILD_RESULT_NOT_APPLICANT = 111,
            eNEWGUILD_RESULT_NOT_MEMBER = 112,
            eNEWGUILD_RESULT_NOT_ENOUGH_FUND = 113,
            eNEWGUILD_RESULT_APPLY_CANCEL = 114,
            eNEWGUILD_RESULT_SKILL_NOT_ENOUGH_FUND = 115,
            eNEWGUILD_RESULT_SUPPORT_NOT_EXIST = 116,
            eNEWGUILD_RESULT_SUPPORT_SELF = 117,
            eNEWGUILD_RESULT_INVITE_FAIL = 118,

            eNEWGUILD_RESULT_MAX,
        }
    }
}
