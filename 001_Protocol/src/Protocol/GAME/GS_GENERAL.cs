using System;
namespace PROTOCOL.GAME
{
    #region Stucture
    /// <summary>
    /// 장성데이터 구조체
    /// </summary>
    public class GENERAL_SUBDATA
    {
        public long gid;
        public int type;
        public long value;
    }
    /// <summary>
    /// 장성 서브데이터
    /// </summary>
    public class GS_GENERAL_SUBDATA_NFY
    {
        public int count;
    }
    #endregion

    #region RepresentChar
    /// <summary>
    /// GS_REPRESENT_CHAR_CHANGE_REQ
    /// </summary>
    public class GS_REPRESENT_CHAR_CHANGE_REQ
    {
        public long n64CID;
        public int n32RepresentCharKind;
    }
    /// <summary>
    /// GS_REPRESENT_CHAR_CHANGE_ACK
    /// </summary>
    public class GS_REPRESENT_CHAR_CHANGE_ACK
    {
        public long n64CID;
        public int n32RepresentCharKind;
        public int n32Result;
    }
    #endregion

    #region Reincarnation
    /// <summary>
    /// 장성환생 및 각성
    /// </summary>
    /// GS_GENERAL_EVOLUTION_DRAGONBALL_REQ
    public class GS_GENERAL_EVOLUTION_DRAGONBALL_REQ
    {
        public long GeneralId;
        public int UseEvolutionCount;
    }

    /// GS_GENERAL_EVOLUTION_DRAGONBALL_ACK
    public class GS_GENERAL_EVOLUTION_DRAGONBALL_ACK
    {
        public int ResultCode;
        /// <summary>
        /// Carries GeneralId and UseEvolutionCount with the same types as the request, so a reply
        /// can be matched to the general it was sent for.
        /// </summary>
        public long GeneralId;
        public int UseEvolutionCount;
        public int EvolutionCount;
        public long ItemUnique;
        public int AddDragonballNum;
        public int DragonballNum;
    }

    public class C2GS_GENERAL_MOOHON_EXCHANGE_REQ
    {
        public long i64GeneralID;
        public int i32UseMoohonCnt;
    }
    //무혼강화
    //무혼발동
    public class GS2C_GENERAL_MOOHON_EXCHANGE_ACK
    {
        public int i32Result; //요청 결과
        /// <summary>
        /// Int64 and long name the same C# type, so the mixed spellings across these messages do
        /// not change any field's width.
        /// </summary>
        public Int64 i64GeneralID; //변경할 무혼 변경요청 장수ID
        public int i32UseMoohonCnt; //사용한 무혼석 카운트
        public int i32ResultMoohonExp; //무혼강화 요청으로 증가한 무혼 카운트 Total
        public long i64MoohonstoneIdx; //무혼발동 요청으로 증감한 무혼석ID
        public int i32AddMoohonstoneCnt; //무혼석을 얻거나, 소비한 갯수
        public int i32ResultMoohonstoneCnt; //무혼석의 카운트
    }
    //장수진화

    /// <summary>
    /// GS_GENERAL_EVOLUTION_SKILL_REQ
    /// </summary>
    public class GS_GENERAL_EVOLUTION_SKILL_REQ
    {
        public Int64 GeneralId;		//변경할 진화스킬 변경요청 General UID.
        /// <summary>
        /// Index and level are short while the skill ID is int. The ACK uses the same three types,
        /// so values can be copied back without casts.
        /// </summary>
        public short EvolutionSkillIndex;	//진화스킬 인덱스
        public int EvolutionSkillId;		//변경할 진화스킬의 아이디(Index)
        public short EvolutionSkillLevel;		//진화스킬 레벨	
    }
    /// <summary>
    /// GS_GENERAL_EVOLUTION_SKILL_ACK
    /// </summary>
    public class GS_GENERAL_EVOLUTION_SKILL_ACK
    {
        public int ResultCode;		//요청 결과
        public Int64 GeneralId;		//변경할 진화스킬 요청 General UID.	
        public short EvolutionSkillIndex;            //진화스킬 인덱스
        public int EvolutionSkillId;              //변경할 진화스킬의 아이디(Index)
        public short EvolutionSkillLevel;            //변경된 진화스킬의 레벨
        public int UseEvolutionCount;	//사용한 진화재료의 갯수
        public int EvolutionCount;		//변경된 Evolution Count
    }


    /// GS_GENERAL_MOOHON_SKILL_LV_UP_REQ
    public class GS_GENERAL_MOOHON_SKILL_LV_UP_REQ
    {
        public Int64 i64GeneralID;//변경할 진화스킬 변경요청 General UID.
        public short sMoohonSkillIndex;//무혼스킬 인덱스
        public int i32MoohonSkillID;//변경할 무혼스킬의 아이디(Index)
        /// <summary>
        /// Declared short in both this request and its ACK, so a level must fit in -32768 to 32767.
        /// The matching ACK field must keep the same type.
        /// </summary>
        public short i32MoohonSkillIDLevel;//Level
    }
    /// GS_GENERAL_MOOHON_SKILL_LV_UP_ACK
    public class GS_GENERAL_MOOHON_SKILL_LV_UP_ACK
    {
        public int i32Result;//요청 결과
        public Int64 i64GeneralID;//변경할 진화스킬 요청 General UID.	
        public short sMoohonSkillIndex;//무혼스킬 인덱스		
        public int i32MoohonSkillID;//변경할 무혼스킬의 아이디(Index)
        public short i32MoohonSkillIDLevel;//변경된 무혼스킬의 레벨
        public int i32ResultMoohonStoneCnt;//남은 무혼석 개수
    }

    /// GS_GENERAL_EVOLUTION_SKILL_INFO_REQ
    public class GS_GENERAL_EVOLUTION_SKILL_INFO_REQ
    {
        public Int64 GeneralId;		//진화스킬 정보요청 General UID.
    }
    /// GS_GENERAL_EVOLUTION_SKILL_INFO_ACK
    public class GS_GENERAL_EVOLUTION_SKILL_INFO_ACK
    {
        public int ResultCode;		//요청 결과
        public Int64 GeneralId;		//변경할 진화스킬 요청 General UID.		
        public int MoohonstoneCnt;
        /// <summary>
        /// The array gets its 8 slots here, but none of its elements are created, so each entry is
        /// null until the message is filled. Unlike the fixed arrays in the lobby messages, no
        /// constructor populates it.
        /// </summary>
        public GeneralEvolutionSKill[] EvolutionSKills = new GeneralEvolutionSKill[8]; // 총 8개 칸중에 장수가 가진 장수진화스킬 목록을 채워서 내려준다. 0번은 0 값( Idx 0번은 Sol Kind That is 0)
    }

    /// GS_GENERAL_EVOLUTION_INIT_REQ
    public class GS_GENERAL_EVOLUTION_INIT_REQ
    {
        public Int64 GeneralId;		//변경할 진화스킬 변경요청 General UID.	
        public Int64 ItemUnique;		//초기화 할 진환스킬
    }
    /// GS_GENERAL_EVOLUTION_INIT_ACK
    public class GS_GENERAL_EVOLUTION_INIT_ACK
    {
        public int ResultCode;		//요청 결과
        public Int64 GeneralId;		//변경할 진화스킬 요청 General UID.	
        public int EvolutionCount;		//변경된 Evolution Count	
    }

    public class GS_GENERAL_MOOHON_CNT_REQ
    {
        public long i64GeneralID;          //무혼 요청장수.
    }

    public class GS_GENERAL_MOOHON_CNT_ACK
    {
        public int i32Result;                    //요청 결과
        public long i64GeneralID;         //무혼 요청장수.
        public int i32MoohonCnt;                //무혼보유갯수	
    }

    #endregion Reincarnation

    #region 털기
    /// GS_PLUNDER_MATCH_PLAYER_INFO_ACK
    public class GS_PLUNDER_MATCH_PLAYER_INFO_ACK
    {
        public long match_player_cid;	//전투상대 CID
        public int match_player_level;	//전투상대 레벨	
        public long pocket_money;	//용돈
        public long sell_money;	//매각
        public long support_gold;	//원군 사용 골드
        public int general_count;	//가진 장성 수				
        /// <summary>
        /// Sized 21 like every other character-name buffer in these protocol messages. Keep the
        /// lengths in step when changing one.
        /// </summary>
        public char[] match_player_name = new char[21];	//전투상대 명
    }
    #endregion

    #region 대전
    /// <summary>
    /// GS_GENERAL_VS_EANBLE_NFY
    /// </summary>
    public class GS_GENERAL_VS_EANBLE_NFY
    {
        public bool bEnable;
        /// <summary>
        /// The attack and defence IDs are Int16 here and in GS_GENERAL_VS_INFO_NFY, and
        /// GS_GENERAL_VS_TALK uses the same width for the speaker.
        /// </summary>
        public Int16 n16AttackBUID;
        public Int16 n16DefenceBUID;
    }

    /// <summary>
    /// GS_GENERAL_VS_SET_REQ
    /// </summary>
    public class GS_GENERAL_VS_SET_REQ
    {
        public bool bSet;
    }

    /// <summary>
    /// GS_GENERAL_VS_INFO_NFY
    /// </summary>
    public class GS_GENERAL_VS_INFO_NFY
    {
        public Int16 n16AttackBUID;
        public Int16 n16DefenceBUID;
        /// <summary>
        /// Round counts and the current-round fields in the messages below are all bytes, so a
        /// round number can be at most 255.
        /// </summary>
        public byte n8RoundMax;
        public float fMaxBossHP;
        public float fMaxTime;
    }

    /// <summary>
    /// GS_GENERAL_VS_REDY_NFY
    /// </summary>
    public class GS_GENERAL_VS_REDY_NFY
    {
        public bool bStatus;
    }

    /// <summary>
    /// GS_GENERAL_VS_START_NFY
    /// </summary>
    public class GS_GENERAL_VS_START_NFY
    {
        public bool bStart;
    }

    /// <summary>
    /// GS_GENERAL_VS_COMMAND_NFY
    /// </summary>
    public class GS_GENERAL_VS_COMMAND_NFY
    {
        public float fServerTime;
        public byte n8CurRound;
        public byte n8CurAttackMode;  //COMMAND_ATTACK_MODE
    }

    /// <summary>
    /// GS_GENERAL_VS_DEFENCE_COMMAND_NFY
    /// </summary>
    public class GS_GENERAL_VS_DEFENCE_COMMAND_NFY
    {
        public byte n8CurRound;
        public bool bSetDefence;
    }

    /// <summary>
    /// GS_GENERAL_VS_ATTACK_REQ
    /// </summary>
    public class GS_GENERAL_VS_ATTACK_REQ
    {
        public byte n8CurRound;
        public bool bCommandSuccess;
        public bool bComboSuccess;
    }

    /// <summary>
    /// GS_GENERAL_VS_ATTACK_ACK
    /// </summary>
    public class GS_GENERAL_VS_ATTACK_ACK
    {
        public byte n8CurRound;
        public float fCurDamage;
        public byte n8ComboCnt;
    }

    /// <summary>
    /// GS_GENERAL_VS_FEVER_NFY
    /// </summary>
    public class GS_GENERAL_VS_FEVER_NFY
    {
        public byte n8CurRound;
        public bool bIsFeverMode;
    }

    /// <summary>
    /// GS_GENERAL_VS_RESULT_END_REQ
    /// </summary>
    public class GS_GENERAL_VS_RESULT_END_REQ
    {
        public bool bEnd;

    }

    /// <summary>
    /// GS_GENERAL_VS_FINAL_RESULT_NFY
    /// </summary>
    public class GS_GENERAL_VS_FINAL_RESULT_NFY
    {
        public float fBossHPRate;
        public byte n8RoundMax;
        public bool bIsBossDead;
    }

    /// <summary>
    /// GS_GENERAL_VS_TALK
    /// </summary>
    public class GS_GENERAL_VS_TALK
    {
        public Int16 n16TalkBUID;
        public Int32 n32Talk;
        public float fTalkTime;
    }
    #endregion
}
