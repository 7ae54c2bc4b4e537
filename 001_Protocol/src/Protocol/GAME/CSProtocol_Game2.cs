/*
 * Declares plain message classes for a game server's plunder, territory, military, buff,
 * collection, chat and account flows, holding only public fields with no methods. Most come in
 * request, reply and notify groups whose shared fields (packet keys, territory and character IDs)
 * let one message be matched against another. Array fields are allocated at fixed lengths when an
 * instance is built, so each object owns its own zero-filled buffers from the start. A few fields
 * start at non-zero defaults such as -1 or 128 rather than the type's zero. The one nested enum
 * gives names to the values of a byte field.
 */
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
    #region 2byte

    public class GS_CURRENT_MONEY_NFY
    {
        public int i32Result;
        /// <summary>
        /// A long is used, so the amount can exceed int's ceiling of 2,147,483,647.
        /// </summary>
        public long i64CurrnetMoney;
        /// <summary>
        /// Being a byte, this holds only 0 to 255.
        /// </summary>
        public byte i8CreateType;
    }

    #endregion

    #region 4byte

    /// <summary>
    /// The matching reply below repeats i64PacketKey, i8Type, i64TID_Plunder, i32ResourceID and
    /// i8MilitaryUniq from this request, and adds a result, position and timing fields.
    /// </summary>
    public class GS_PLUNDER_ACCEPT_REQ
    {
        public long i64PacketKey;		// Key
        public byte i8Type;				// 약탈행위 종류
        public long i64CID_AttackUsr;	// 공격하는 유져 CID
        public long i64TID_Plunder;		// 약탈하려는 TID
        public int i32ResourceID;		// 약탈하려는 요새의 자원아이디
        public byte i8MilitaryUniq;     // 약탈하려는 무벌단 유니크
        /// <summary>
        /// An int level, unlike the byte-sized type and unit fields beside it.
        /// </summary>
        public int i32TerritoryUserLevel; // 점령주인 캐릭터 레벨
    }

    public class GS_PLUNDER_ACCEPT_ACK
    {
        public long i64PacketKey;		    // Key
        public int i32Result;
        public byte i8Type;				    // 약탈행위 종류
        public long i64TID_Plunder;		    // 약탈하려는 TID
        public int i32ResourceID;		    // 약탈하려는 요새의 자원아이디
        public byte i8MilitaryUniq;         // 약탈하려는 무벌단 유니크
        public byte i8PosType;              // 약탈하려는 무벌단 포지션
        public long i64LeftTime;		    // 남은 시간
        public long i64StartTime;		    // 시작시간
        public long i64FinishTime;		    // 종료시간
        public int i32CastleID;
        /// <summary>
        /// Allocated with 31 slots, wider than the 21 used for names elsewhere here; slots past the
        /// written text stay '\0', since a new char array starts zero-filled.
        /// </summary>
        public char[] szPosName = new char[31];  // 약탈하려는 무벌단 포지션
    }

    public class GS_PLUNDER_USER_INFO_REQ
    {
        public long i64PacketKey;
        public long i64TID_Plunder;		    // 약탈하려는 TID(점령지 고유아이디)
        public int i32Mode;				    // 0:공격 가능한 정보 1:진행 가능 여부
    }

    /// <summary>
    /// Echoes the request's packet key and i32Mode, so a reply can be set against the request and
    /// mode it answers.
    /// </summary>
    public class GS_PLUNDER_USER_INFO_ACK
    {
        public long i64PacketKey;
        public int i32Result;
        public int i32Mode;
        public int type;
        public long TerritoryID;		        // 약탈하려는 TID(점령지 고유아이디)
        public long MoveTime;
        /// <summary>
        /// A byte, so the count is capped at 255.
        /// </summary>
        public byte i8PlunderSendUserCnt;       // 공격하고 있는 주인장 캐릭터수
        public int i32UnityPoint;               // 약탈 통합 포인트
        public int i32GainGuildExpResult;       //길드경험치 획득
        /// <summary>
        /// A short, limited to -32,768 through 32,767.
        /// </summary>
        public short i16SubtractActionPow;
        public int i32DefenseUserLevel;	        // 방어군의 레벨
        /// <summary>
        /// Fixed at 21 characters; a shorter name leaves the trailing slots as '\0'.
        /// </summary>
        public char[] FirstSendCharName = new char[21];
    }

    public class GS_PLUNDER_STATUS_NFY
    {
        public long i64PacketKey;
        public byte i8Status;			       // 0:약탈성공, 1:약탈포위성공, 2:약탈결과기다림
        public byte i8MilitaryUniq;             // 약탈하려는 무벌단 유니크
        public byte i8PosType;                  // 약탈하려는 무벌단 포지션
        public long i64LeftTime;		       // 남은 시간
        public long i64StartTime;		       // 시작시간
        public long i64FinishTime;		       // 종료시간
        /// <summary>
        /// This notify carries the same unit, position and timing fields as the accept reply, plus
        /// the plunder TID and gained experience.
        /// </summary>
        public long i64PlunderTID;             // 약탈TID
        public int i32Exp;                     // 획득된 경험치
    }

    public class GS_BROADCAST_OBJERVER_REQ
    {
        public byte i8PlunderType;	//  (EnumDefine.ePLUNDER_TYPE)	0:Plunder(약탈), 1:Territory(영지)
        public long i64TerritoryID;	//	TerritoryID(약탈하려는 영지의 ID)
        public bool bObject;	//	true: Regist, false: UnRegist
    }

    /// <summary>
    /// The reply names its flag bObjerver, while the request names the matching flag bObject.
    /// </summary>
    public class GS_BROADCAST_OBJERVER_ACK
    {
        public byte i8PlunderType;
        public bool bObjerver;
        public bool bSuccess;
    }

    /// <summary>
    /// Identifies the removed plunder entry by index, attacker, unit, general position, resource,
    /// territory and castle, so a receiver can find it by any of these.
    /// </summary>
    public class GS_PLUNDER_DELETE_NFY
    {
        public long i64PlunderIDX;			//	약탈메시지의 인덱스
        public long i64CID_AttackUsr;	    // 공격하는 유져 CID
        public byte i8MilitaryUniq;
        public byte i8GeneralPosType;
        public int i32ResourceID;		// 약탈하려는 요새의 자원아이디
        public long i64TerritoryID;	// TerritoryID(약탈하려는 영지의 ID)
        public int i32CastleUniq;
        /// <summary>
        /// Holds up to 21 characters of the territory user's name, zero-filled past the text.
        /// </summary>
        public char[] TerritoryUsername = new char[21];
    }

    public class GS_PLUNDER_BUILD_LEVELDOWN_NFY
    {
        public long i64TID;	        //	약탈메시지의 인덱스
        public byte i8BuildCellPos; 	//	건물의 위치
    }

    /// <summary>
    /// Starts with the same two fields as GS_PLUNDER_BUILD_LEVELDOWN_NFY, then adds the old and new
    /// build indices and a status byte.
    /// </summary>
    public class NO_CH2_IOS_GS_PLUNDER_BUILD_LEVELDOWN_NFY
    {
        public long i64TID;	        //	약탈메시지의 인덱스
        public byte i8BuildCellPos; 	//	건물의 위치
        public short OldBuildIdx;
        public short NewBuildIdx;
        public byte Status;
    }

    /// <summary>
    /// Holds only a packet key for pairing with the reply.
    /// </summary>
    public class GS_MILITARY_ACTIONINFO_GET_REQ
    {
        public long i64PacketKey;
    }

    public class GS_MILITARY_ACTIONINFO_GET_ACK
    {
        public long i64PacketKey;
        public int i32MilitaryActionCount;
        public int i32MilitaryAction2Count;
        public int i32MilitaryAction3Count;
    }

    /// <summary>
    /// Same fields as GS_MILITARY_ACTIONINFO_GET_ACK plus a fourth counter,
    /// i32MilitaryAction5Count.
    /// </summary>
    public class NO_IOS_GS_MILITARY_ACTIONINFO_GET_ACK
    {
        public long i64PacketKey;
        public int i32MilitaryActionCount;
        public int i32MilitaryAction2Count;
        public int i32MilitaryAction3Count;
        public int i32MilitaryAction5Count;
    }

    public class GS_PLUNDER_CANCEL_REQ
    {
        public long i64PacketKey;
        public long TargetCID;
        public byte i8MilitaryUniq;         //플레이어(INTERFACE)
        public byte i8MilitaryType;         //0 is plunder, 1 is territory
        public long i64TerritoryID;         //attack tid
    }

    /// <summary>
    /// Answers with a bool and the echoed packet key.
    /// </summary>
    public class GS_PLUNDER_CANCEL_ACK
    {
        public long i64PacketKey;
        public bool bCanPlunderCancel;
    }


    /// <summary>
    /// Unlike GS_PLUNDER_CANCEL_ACK, this reply has no packet key and reports an int Result instead
    /// of a bool.
    /// </summary>
    public class NO_IOS_GS_PLUNDER_CANCEL_ACK
    {
        public int Result;
    }

    public class GS_TERRITORYALLIANCE_CANCEL_NFY
    {
        public long i64CancelCID;           // 공격하는 유져 CID
        public byte i8CancelMilitaryUniq;
        public long i64TerritoryID;         //attack tid
        /// <summary>
        /// Experience here is a long, whereas GS_PLUNDER_STATUS_NFY holds its experience as an int.
        /// </summary>
        public long i64Exp;
    }

    #endregion

    #region 8byte

    public class GS_ECO_OBJECT_MAKECHAR_ACK
    {
        public short i16ObjCharUnique;
    }

    /// <summary>
    /// Two positions for a sitting character.
    /// </summary>
    public class GS_ECO_CHAR_SIT_ACK
    {
        public short i16CharUnique;

        /// <summary>
        /// Each instance builds its own POS3D objects, so two messages never share a position
        /// object.
        /// </summary>
        public POS3D PosSit = new POS3D();
        public POS3D PosLookAt = new POS3D();
    }

    /// <summary>
    /// The request and the reply below have the same three fields.
    /// </summary>
    public class GS_TALK_NUMBER_REQ
    {
        public short i16CharUnique;
        public short i16TextNumber;
        public char[] Name = new char[21];
    }

    public class GS_TALK_NUMBER_ACK
    {
        public short i16CharUnique;
        public short i16TextNumber;
        public char[] Name = new char[21];
    }

    /// <summary>
    /// A state byte with three untyped int parameters; what each parameter means depends on the
    /// state value.
    /// </summary>
    public class GS_ECO_STATE_ACK
    {
        public short i16CharUnique;
        public byte i8State;
        public int i32Param1;
        public int i32Param2;
        public int i32Param3;
    }

    /// <summary>
    /// Names the character to look up, up to 21 characters.
    /// </summary>
    public class GS_OTHERCHAR_INFO_PERMIT_REQ
    {
        public char[] Name = new char[21];
    }

    /// <summary>
    /// The reply returns the target's CID as well as the name, along with appearance, weapon,
    /// rating and PvP fields.
    /// </summary>
    public class GS_OTHERCHAR_INFO_PERMIT_ACK
    {
        public int Result;
        public long i64TargetCID;
        public int si32BodyStyle;
        public byte i08WEAPON;
        public int i32RatingPoint;
        public int i32PVPBattlePoint;
        public char[] Name = new char[21];
        /// <summary>
        /// Intro text has 80 slots, the longest text buffer in this reply.
        /// </summary>
        public char[] szIntroMsg = new char[80];
        public char[] szGuildName = new char[21];
    }

    public class GS_LOAD_OTHERCHAR_GENERAL_BASEINFO_REQ
    {
        public long i64CID;
    }

    /// <summary>
    /// The reply holds only a result, the CID and a count; this class has no field for the general
    /// entries themselves.
    /// </summary>
    public class GS_LOAD_OTHERCHAR_GENERAL_BASEINFO_ACK
    {
        public int Result;
        public long i64CID;
        public short i16GeneralCnt;
    }

    public class GS_LOAD_OTHERCHAR_TERRITORY_REQ
    {
        public long i64CID;
    }

    /// <summary>
    /// As with the general info reply, only a count is held; there is no field for the territory
    /// entries.
    /// </summary>
    public class GS_LOAD_OTHERCHAR_TERRITORY_ACK
    {
        public int Result;
        public long i64CID;
        public short i16TerritoryCnt;
    }

    /// <summary>
    /// Unlike the two loads above, this one is keyed by a 21-character name, not a CID.
    /// </summary>
    public class GS_LOAD_OTHERCHAR_PERSONALCONNECTIONS_REQ
    {
        public char[] TargetName = new char[21];
    }

    public class GS_LOAD_OTHERCHAR_PERSONALCONNECTIONS_ACK
    {
        /// <summary>
        /// The reply has only a count, with no fields for the entries.
        /// </summary>
        public short i16Cnt;
    }

    public class GS_LOAD_MONSTER_GENERAL_BASEINFO_REQ
    {
        public short i16CharUnique;
    }

    /// <summary>
    /// Keyed by a short character unique, unlike the CID-keyed loads above.
    /// </summary>
    public class GS_LOAD_MONSTER_GENERAL_BASEINFO_ACK
    {
        public int Result;
        public short i16CharUnique;
        public short i16GeneralCnt;
    }

    public class GS_UPDATE_REGISTER_TERRITORY_REQ
    {
        public long i64OwnerCID;        // 영지소유CID
        public long i64OwnerTID;        // 영지TID
    }

    /// <summary>
    /// The reply swaps the owner CID for a target unique held as an int, and returns the TID.
    /// </summary>
    public class GS_UPDATE_REGISTER_TERRITORY_ACK
    {
        public int i32Result;
        public int i32TargetCharUnique;
        public long i64TID;
    }

    #endregion

    #region 16byte

    public class GS_PLUNDER_LIMITTIME_GET_REQ
    {
        public long i64CID;
    }

    /// <summary>
    /// Returns a current time beside a count.
    /// </summary>
    public class GS_PLUNDER_LIMITTIME_GET_ACK
    {
        public long CurrentTime;
        public int LimitTimeCount;
    }

    public class GS_PLUNDER_LIMITTIME_SET_REQ
    {
        public long LimitStartTime;
        public long LimitFinishTime;
    }

    /// <summary>
    /// Echoes the start and finish times that were sent in the set request, alongside a result.
    /// </summary>
    public class GS_PLUNDER_LIMITTIME_SET_ACK
    {
        public int Result;
        public long LimitStartTime;
        public long LimitFinishTime;
    }
    #endregion

    #region 22byte

    /// <summary>
    /// A short item position is sent along with the destination TID and castle.
    /// </summary>
    public class GS_TERRITORY_MOVE_REQ
    {                
        public long i64TID;
        public int i32Castle_ID;
        public short i16ItemPos; 
    }

    /// <summary>
    /// The reply reports a result, the moved TID and castle, and the money and action-power values
    /// as long and short.
    /// </summary>
    public class GS_TERRITORY_MOVE_ACK
    {
        public int i32Result;
        public long i64TID;
        public int i32CastleID;
        public long i64Moeny;
        public short i16ActionPower;
        public int Cnt;
    }


    #endregion

    #region Legacy


    /// <summary>
    /// No fields; an instance carries nothing but its type.
    /// </summary>
    public class GS_MILITARY_DUNGEONLIST_REQ
    {
    }

    public class GS_MILITARY_DUNGEONLIST_ACK
    {
        public int i32MapCount;
    }

    public class GS_ACCOUNT_WORLD_MOVE_REQ
    {
        public int nMoveChannelID;
        public long m_nCHMoveTargetPersonID; //채널이동 대상 유저의 CID
        public byte m_nCHMoveType;    //0:서버이동 , 1: 서버이동(길드대전)
    }

    /// <summary>
    /// Besides the result, carries a world ID, a moving key, match and team uniques, and a state
    /// attribute for the destination.
    /// </summary>
    public class GS_ACCOUNT_WORLD_MOVE_ACK
    {
        public int Result;
        public bool bMoveToUnionWorld;	// 적대 월드 이동
        public int i32WorldID;
        public long i64MovingWorld_KEY;
        public int i32MatchUnique;			//	길드대전 리그 우승시즌 고유번호
        public int i32TeamUnique;			//	길드대전 리그 우승시즌 고유번호
        public long i64StateAtb;			//	상태를 나타내는 속성
        /// <summary>
        /// Starts at 128, not 0, so a fresh instance reports 128 until it is set.
        /// </summary>
        public byte i8LeagueApply = 128;    // 유파 해국시 리스트 제공 결과값
        /// <summary>
        /// Holds up to 51 characters of address text, zero-filled beyond it.
        /// </summary>
        public char[] szIP_UnionWorldServer = new char[51];
    }

    public class GS_ACCOUNT_CHANNEL_MOVE_REQ
    {
        public int i32ChannelID_DEST;
    }

    public class GS_ACCOUNT_CHANNEL_MOVE_ACK
    {
        public int Result;
    }

    public class GS_ACCOUNT_INTEGRATION_REQ
    {
        /// <summary>
        /// A 1024-slot buffer, far wider than any other text field here.
        /// </summary>
        public char[] szAccessToken = new char[1024];
    }

    public class GS_ACCOUNT_INTEGRATION_ACK
    {
        public int Result;
    }



    /// <summary>
    /// A byte count, 0 to 255.
    /// </summary>
    public class GS_HOSPTAL_HISTORY_NFY
    {
        public byte i8HistoryCNT;
    }

    public class GS_CREATE_TERRITORY_NFY
    {
        public long TID;
        public int CastleID;
        public int BackgroundID;
    }

    /// <summary>
    /// Identifies a building by territory TID and cell position, with its build index and level.
    /// </summary>
    public class GS_SET_BUILD_NFY
    {
        public long TID;
        public short BuildIdx;
        public byte Level;
        public byte BuildCellPos;
    }


    /// <summary>
    /// Deletion needs only the TID and cell position.
    /// </summary>
    public class GS_DEL_BUILD_NFY
    {
        public long TID;
        public byte BuildCellPos;
    }


    /// <summary>
    /// Here the character unique is an int, while several other classes hold it as a short.
    /// </summary>
    public class GS_DEL_SOLDIER_NFY
    {
        public int i32CharUnique;
        public short i16SolKind;
        public byte i8PosType;
    }



    /// <summary>
    /// The castle ID here is a short, while other classes hold castle IDs as ints.
    /// </summary>
    public class GS_UPDATE_PEOPLE_NFY
    {
        public short i16CastleID;
        public int i32People;
        public int i32MaxPeople;
    }



    /// <summary>
    /// Starts a collection at an integer X/Y position; the reply echoes the position and adds the
    /// character kind and a result.
    /// </summary>
    public class GS_COLLECT_START_REQ
    {
        public int i32CharUnique;
        public int i32PosX;
        public int i32PosY;
    }

    public class GS_COLLECT_START_ACK
    {
        public int i32CharUnique;
        public int i32CharKind;
        public int i32PosX;
        public int i32PosY;
        public int i32Result;
    }


    /// <summary>
    /// Cancel and finish requests carry only the character unique.
    /// </summary>
    public class GS_COLLECT_CANCEL_REQ
    {
        public int i32CharUnique;
    }

    public class GS_COLLECT_CANCEL_ACK
    {
        public int i32CharUnique;
    }

    public class GS_COLLECT_FINISH_REQ
    {
        public int i32CharUnique;
    }

    /// <summary>
    /// The finish reply reports the collected object kind, item unique, item count and a result.
    /// </summary>
    public class GS_COLLECT_FINISH_ACK
    {
        /// <summary>
        /// Nested byte enum; with no explicit values, LSNORMAL is 0, LSDAYRESTRICT is 1 and JACKPOT
        /// is 2.
        /// </summary>
        public enum eLifeSkillState : byte
        {
            LSNORMAL,       //	정상
            LSDAYRESTRICT,  //	정상	//일일제한,
            JACKPOT,        //	정상	//발동하면(?)
        };
        public int i32CharUnique;
        public int i32ObjKind;
        public int itemunique;
        public short itemnum;
        public int i32Result;
        /// <summary>
        /// Stored as a plain byte, so eLifeSkillState.JACKPOT must be cast and arrives as 2.
        /// </summary>
        public byte i8State; //=eLifeSkillState
    }

    /// <summary>
    /// Pairs the acting character with a target and the item unique and count.
    /// </summary>
    public class GS_LIFESKILL_JACKPOT_DRE
    {
        public int i32CharUnique;
        public int i32TargetUnique;
        public int itemunique;
        public short itemnum;
    }

    public class GS_MILITARY_DEFENCETEAM_REQ
    {
        public long i64PacketKey;
        public byte i8Type;             // Deprecated
        public long i64Tid;                     // 영지 Tid
        public byte i8MilitaryUniq;             //플레이어(INTERFACE)
    }

    /// <summary>
    /// Echoes the request's packet key, TID and unit, and adds a position type and experience.
    /// </summary>
    public class GS_MILITARY_DEFENCETEAM_ACK
    {
        public long i64PacketKey;
        public long i64Tid;
        public byte i8MilitaryUniq;             //플레이어(INTERFACE)
        public byte i8PosType;
        public int i32Exp;//경험치
        public byte i8Type; //Deprecated
        /// <summary>
        /// Starts at -1, so a reply never filled in reports -1, not 0.
        /// </summary>
        public int i32Result = -1;
    }

    public class GS_CHARKIND_IN_DUNGEONSEC_NFY
    {
        /// <summary>
        /// Fixed at 50 ints, all 0 until written.
        /// </summary>
        public int[] m_i32CharKindList = new int[50];
    }



    /// <summary>
    /// Carries no fields.
    /// </summary>
    public class GS_CS_KEEPALIVE_NFY
    {
    }


    /// <summary>
    /// The request and the reply hold the same single byte.
    /// </summary>
    public class GS_SET_USERPLAYSTATE_CHANGE_REQ
    {
        public byte i8UserPlayState;
    }

    public class GS_SET_USERPLAYSTATE_CHANGE_ACK
    {
        public byte i8UserPlayState;
    }







    public class GS_BUFF_USE_REQ
    {
        public short i16TargetUnique;
        public int i32Buff_unique;
    }

    /// <summary>
    /// The reply adds the caster's unique, a short result and buff experience to the request's
    /// target and buff.
    /// </summary>
    public class GS_BUFF_USE_ACK
    {
        public short i16CharUnique;
        public short i16TargetUnique;
        public int i32Buff_unique;
        public short i16Result;
        public int i32BuffExp;
    }



    public class GS_MY_BUFF_INFO_NFY
    {
        /// <summary>
        /// Explicitly 0, the same as the int default.
        /// </summary>
        public int divideCnt = 0;	//분할된 순번	
        /// <summary>
        /// Only 0 and 1 are described for this byte.
        /// </summary>
        public byte isEnd = 0;		//마지막 패킷인지 0 : 아니오 1:예
        /// <summary>
        /// A short count; this class has no field for the buffs themselves.
        /// </summary>
        public short i16NumBuffs;
    }

    public class GS_MY_BUFF_ADD_NFY
    {
        public short i16NumBuffs;
    }

    public class GS_BUFF_REMOVE_NFY
    {
        public short i16NumBuffs;
    }



    /// <summary>
    /// Every value field here is a long except buffFrom, which is an int.
    /// </summary>
    public class GS_EQUIP_BUFF_NFY
    {
        public long generalID;
        public long buffUnique;
        public int buffFrom;
        public long param1;
        public long param2;
    }



    public class GS_COOLTIME_LIST_NFY
    {
        public short i16NumCoolTimes;
    }

    /// <summary>
    /// Removal is keyed by a type byte and a 64-bit unique.
    /// </summary>
    public class GS_COOLTIME_REMOVE_NFY
    {
        public byte ui8Type;
        public long i64Unique;
    }



    /// <summary>
    /// A generic type and value pair; the long value can carry any detail kind.
    /// </summary>
    public class CHAR_DETAIL_INFO
    {
        public int i32DetailType;
        public long i64DetailValue;
    }

    public class GS_CHAR_DETAIL_INFO_NFY
    {
        public long server_time;
        /// <summary>
        /// A byte count, so at most 255 entries can be announced.
        /// </summary>
        public byte ui8Count;
    }



    public class GS_BATTLE_GENERAL_SIMPLEINFO
    {
        public int CharKind;
        public byte i8Level;
        public int i32AddExp;
        public int i32Good;
        public int i32Bad;
        public int i32Max;
        /// <summary>
        /// Explicitly 0, matching the int default.
        /// </summary>
        public int i32AddExpExtra = 0;
    }

    public class GS_WHISPER_RESULTMSG_ACK
    {
        public short i16Result;
        public long i64RoomUnique;
        /// <summary>
        /// Room unique plus a 21-character name.
        /// </summary>
        public char[] Name = new char[21];
    }

    public class GS_CHATMACRO_NFY
    {
        public byte i8ChatMacroCNT;
    }

    public class GS_CHATMACRO_SET_ACK
    {
        /// <summary>
        /// Starts at -1 until a result is written.
        /// </summary>
        public int i32Result = -1;

        /// <summary>
        /// Each reply constructs its own CHATMACRO.
        /// </summary>
        public CHATMACRO csChatMacro = new CHATMACRO();
    }

    public class GS_CHATMACRO_SET_REQ
    {
        /// <summary>
        /// Each request builds a fresh CHATMACRO, separate from the one in the reply.
        /// </summary>
        public CHATMACRO csChatMacro = new CHATMACRO();
    }

    // 약탈 진행 정보 요청 (WORLD -> GAME)
    public class GS_PLUNDER_WORK_REQ
    {
        public long i64CID_AttackUsr;	// 공격하는 유져 CID
        public long i64CID_DefenseUsr;	// 방어하는 유져 CID
        public long i64TID_Plunder;		// 약탈하려는 TID	
        /// <summary>
        /// Time is a long.
        /// </summary>
        public long Time;
        /// <summary>
        /// Attacker and defender names each get 21 slots.
        /// </summary>
        public char[] CharNameAtk = new char[21];
        public char[] CharNameDef = new char[21];
    }

    // 약탈 진행 정보 Notify (WORLD -> GAME)
    public class GS_PLUNDER_WORK_NFY
    {
        public byte i8Type;
        public long i64CID_AttackUsr;	// 공격하는 유져 CID
        public long i64CID_DefenseUsr;	// 방어하는 유져 CID
        public int AtkCharKind;
        public int DefCharKind;
        public int AtkBodyStyle;
        public int DefBodyStyle;
        /// <summary>
        /// The notify widens the request with character kinds, body styles, levels, a broadcast ID,
        /// a battle type, castle and world IDs.
        /// </summary>
        public long i64BroadcastID;
        public byte ui8BattleType;      // EnumDefine.ePLUNDER_BATTLE_TYPE
        public long i64TID_Plunder;		// 약탈하려는 TID	
        public int i32AtkCharLevel;
        public int i32DefCharLevel;
        public int i32CastleUnique;
        public byte ui8BigBattle;
        public long Time;
        public bool bBattleUser;
        /// <summary>
        /// World IDs are shorts, one for each side.
        /// </summary>
        public short world_id_attack;
        public short world_id_defense;
        public char[] CharNameAtk = new char[21];
        public char[] CharNameDef = new char[21];
    }

    public class GS_PLUNDER_MESSAGE_CHANGESTATE_NFY
    {
        public byte i8BattleType;           //ePLUNDER_BATTLE_TYPE
        public byte i8MilitaryUniq;         //플레이어(INTERFACE)
        public long i64TID_Plunder;         //attack tid
        public int i32ResourceID;           //아이템 넘버
        public long i64BattleUnique;
        public long AttackCID;
        /// <summary>
        /// Attacker and defender CIDs travel along with the battle unique.
        /// </summary>
        public long DefenseCID;
    }



    public class GS_PLUNDER_MILITARY_SYNC_NFY
    {
        public byte i8MilitaryUniq;         //약탈하려는 무벌단 유니크
        /// <summary>
        /// All four counts are bytes, each capped at 255.
        /// </summary>
        public byte i8GeneralCount;
        public byte i8WaitSolCount;
        public byte i8TotalSync_ItemCount;
    }

    public class GS_PLUNDER_MESSAGELIST_REQ
    {
        public long i64PacketKey;
        public byte i8Type;             // 0:내가 발신자 1:내가 수신자
    }

    /// <summary>
    /// The reply echoes the packet key and adds the CID and a short count.
    /// </summary>
    public class GS_PLUNDER_MESSAGELIST_ACK
    {
        public long i64PacketKey;
        public long CID;
        public short i16Cnt;
    }

    public class GS_PLUNDER_MESSAGELIST_DEL_REQ
    {
        public long CID;
        public long CID_Attack;                // 공격자 ID
        public long CID_Defense;               // 공격대상 ID
        public long TerritoryID;               // 점령지 ID
    }

    /// <summary>
    /// The reply repeats all four request fields and adds BattleUnique.
    /// </summary>
    public class GS_PLUNDER_MESSAGELIST_DEL_ACK
    {
        public long CID;
        public long CID_Attack;                // 공격자 ID
        public long CID_Defense;               // 공격대상 ID
        public long TerritoryID;               // 점령지 ID
        public long BattleUnique;
    }

    public class GS_PLUNDER_HISTORY_GET_REQ
    {
        public long DefenseTID;
        public byte PlunderType;        // ePLUNDER_TYPE
        public byte ActionType;         // ePLUNDER_ACTION_TYPE
    }

    /// <summary>
    /// A short count with a history type byte.
    /// </summary>
    public class GS_PLUNDER_HISTORY_GET_ACK
    {
        public short i16Cnt;
        public byte i8History;      // ePLUNDER_HISTORY_TYPE
    }

    public class GS_MILITARYHUNT_DUNCLEARINFO_GET_REQ
    {
        public long i64CID;
    }

    /// <summary>
    /// Only a count comes back.
    /// </summary>
    public class GS_MILITARYHUNT_DUNCLEARINFO_GET_ACK
    {
        public int i32Count;
    }

    public class GS_MILITARYHUNT_DUNGEON_CLEAR_NFY
    {
        public short i16DunID;	//	던전아이디
        public byte i8SecID;	//	현재 클리어한 던젼의 섹션 아이디
        /// <summary>
        /// Pairs the dungeon and section just cleared with the next ones to attempt.
        /// </summary>
        public short i16NextDunID;	//	다음 도전 가능한 던젼 
        public byte i8NextSecID; // 수행할 던전 섹션
    }

    public class GS_MILITARYHUNT_DAY_COUNT_NFY
    {
        public int i32Count;
    }

    public class GS_MILITARTYHUNT_DUNGEONCLEAR_ITEM_GET_REQ
    {
        public int i32MapID;
    }

    public class GS_MILITARTYHUNT_DUNGEONCLEAR_ITEM_GET_ACK
    {
        /// <summary>
        /// Only a result is returned.
        /// </summary>
        public int i32Result;
    }
    public class GS_TERRITORYMILITARYINFO_GET_REQ
    {
        public long i64PacketKey;
        public long TerritoryID; // TerritoryID(약탈하려는 영지의 ID)
        public byte PlunderType;    // ePLUNDER_TYPE
        public byte IsSupport;
        public int BodyType;
        public long GuildID;
    }

    /// <summary>
    /// Echoes the request's territory, type, support flag, body type and guild, then adds the unit
    /// count, castle, owner CID and level, a player limit and a 21-character name.
    /// </summary>
    public class GS_TERRITORYMILITARYINFO_GET_ACK
    {
        public long i64PacketKey;
        public long TerritoryID;
        public byte MilitaryCnt;
        public byte PlunderType;    //ePLUNDER_TYPE
        public byte IsSupport;
        public int BodyType;
        public long GuildID;
        public int CastleUnique;
        public long TerritoryUserCID;
        /// <summary>
        /// Field name spelled TerritroyUserLevel as declared.
        /// </summary>
        public int TerritroyUserLevel;
        public int LimitPlayerCount;

        public char[] CharName = new char[21];
    }

    /// <summary>
    /// Same fields as GS_TERRITORYMILITARYINFO_GET_REQ plus an IsAttack byte.
    /// </summary>
    public class NO_IOS_GS_TERRITORYMILITARYINFO_GET_REQ
    {
        public long i64PacketKey;
        public long TerritoryID;      // TerritoryID(약탈하려는 영지의 ID)
        public byte PlunderType;             // ePLUNDER_TYPE
        public byte IsSupport;
        public int BodyType;
        public long GuildID;
        public byte IsAttack;
    }

    public class NO_IOS_GS_TERRITORYMILITARYINFO_GET_ACK
    {
        public long i64PacketKey;
        public long TerritoryID;
        public byte MilitaryCnt;
        public byte PlunderType; // ePLUNDER_TYPE
        public byte IsSupport;
        public int BodyType;
        public long GuildID;
        public int CastleUnique;
        public long TerritoryUserCID;
        public int TerritroyUserLevel;
        public int LimitPlayerCount;
        /// <summary>
        /// The reply echoes IsAttack; everything else matches GS_TERRITORYMILITARYINFO_GET_ACK.
        /// </summary>
        public byte IsAttack;

        public char[] CharName = new char[21];
    }

    public class GS_ALRAMINFO_SET_REQ
    {
        /// <summary>
        /// Two three-byte arrays, zero-filled until set.
        /// </summary>
        public byte[] AlramStatus = new byte[3];
        public byte[] MailStatus = new byte[3];
    }

    public class GS_ALRAMINFO_SET_ACK
    {
        /// <summary>
        /// Set and get replies both return only a byte count.
        /// </summary>
        public byte Cnt;
    }

    public class GS_ALRAMINFO_GET_REQ
    {
        public long CID;
    }

    public class GS_ALRAMINFO_GET_ACK
    {
        public byte Cnt;
    }


    public class GS_MYTERRITORY_MILITARYINFO_REQ
    {
        public long CID;
    }

    /// <summary>
    /// Only a list count; the list itself has no field here.
    /// </summary>
    public class GS_MYTERRITORY_MILITARYINFO_ACK
    {
        public int TerritoryMilitaryListCount;
    }

    public class GS_ALLIANCETERRITORY_MILITARYINFO_REQ
    {
        /// <summary>
        /// The request carries a count field, as the reply does.
        /// </summary>
        public int TerritoryMilitaryListCount;
    }

    public class GS_ALLIANCETERRITORY_MILITARYINFO_ACK
    {
        public int TerritoryMilitaryListCount;
    }

    public class GS_TERRITORY_MYMILITARYINFO_GET_REQ
    {
        public long TerritoryID;
    }

    public class GS_TERRITORY_MYMILITARYINFO_GET_ACK
    {
        public long TerritoryID;
        /// <summary>
        /// Returns the TID with an entry count.
        /// </summary>
        public int InfoCount;
    }

    public class GS_TERRITORY_ALLIANCEMILITARYINFO_GET_REQ
    {
        public long TerritoryID;
    }
    public class GS_TERRITORY_ALLIANCEMILITARYINFO_GET_ACK
    {
        public long TerritoryID;
        /// <summary>
        /// Same shape as the reply above, with the count named AllianceInfoCount.
        /// </summary>
        public int AllianceInfoCount;
    }

    public class GS_ALLIANCE_TERRITORYINFO_GET_REQ
    {
        public long CID;
    }

    public class GS_ALLIANCE_TERRITORYINFO_GET_ACK
    {
        public long TargetCID;
        /// <summary>
        /// The reply names the character TargetCID, while the request calls it CID.
        /// </summary>
        public int AllianceInfoCount;
    }

    public class GS_MYTERRITORY_PLUNDERTOTAL_INFO_REQ
    {
        public long CID;
        public long TerritoryID;
    }

    public class GS_MYTERRITORY_PLUNDERTOTAL_INFO_ACK
    {
        public int Result;
        public long TerritoryID;
        /// <summary>
        /// Totals for each side are ints.
        /// </summary>
        public int AttackMilitaryNum;
        public int DefenseMilitaryNum;

        /// <summary>
        /// Each side gets exactly ten int slots, all 0 at creation.
        /// </summary>
        public int[] AttackMilitaryGeneralNum = new int[10];
        public int[] DefenseMilitaryGeneralNum = new int[10];
    }



    public class GS_PLUNDER_LIMIT_COUNT_NFY
    {
        public int i32PlunderCount_UseOffer;
        /// <summary>
        /// Two separate plunder counters held as ints.
        /// </summary>
        public int i32PlunderCount_UseExtra;
    }

    public class GS_DIFFICULTY_SET_REQ
    {
        public byte i8Difficulty;
    }

    public class GS_DIFFICULTY_SET_ACK
    {
        public byte i8Difficulty;
        /// <summary>
        /// Starts at -1, so an unset reply reads -1.
        /// </summary>
        public int i32Result = -1;
    }

    /// <summary>
    /// The request and the reply hold the same four fields.
    /// </summary>
    public class GS_SOCIAL_ANIMATION_REQ
    {
        public long siInt64CID;                                 // 유저 고유 넘버
        public long siInt64UID;                                 // 와드캐릭터UID
        public int siInt32AniType;                               // 애니매이션 번호
        public int m_nKind;                                 // 공격한 몬스터 번호
    }

    public class GS_SOCIAL_ANIMATION_ACK
    {
        public long siInt64CID;                                 // 유저 고유 넘버
        public long siInt64UID;                                 // 와드캐릭터UID
        public int siInt32AniType;                               // 애니매이션 번호
        public int m_nKind;                                 // 공격한 몬스터 번호
    }

    public class GS_ACTIVEROOM_NFY
    {
        public int i32Type;           // 0 : 등록, 1 : 해제, 2 : 유지
        /// <summary>
        /// Room unique is a long.
        /// </summary>
        public long i64RoomUnique;      // 방 UNIQUE
    }

    public class GS_GAMEDRAMA_ACTIVE_ACK
    {
        /// <summary>
        /// Pairs a short array index with a 64-bit flag value.
        /// </summary>
        public short GameDramaFlagArrayIndex;
        public long GameDramaFlag;
    }

    public class GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK
    {
        /// <summary>
        /// Only the array count; no array field is declared.
        /// </summary>
        public byte FlagArrayCount;
    }

    public class GS_EVENTTRIGGER_ACTION_ACK
    {
        public int EventTriggerUnique;
        public short EventTriggerFlagArrayIndex;
        /// <summary>
        /// Same index-and-flag shape as the drama reply, with a trigger unique added.
        /// </summary>
        public long EventTriggerFlag;
    }

    public class GS_EVENTTRIGGER_ACTION_FLAG_INFO_ACK
    {
        /// <summary>
        /// A short count here, where the drama flag-info reply uses a byte.
        /// </summary>
        public short FlagArrayCount;
    }

    public class GS_BLOCKCHAT_NFY
    {
        /// <summary>
        /// A single status byte.
        /// </summary>
        public byte i8BlockStatus;
    }

    #endregion
}
