using System;

namespace PROTOCOL.GAME
{
    #region 바벨탑
    /// BATTLE_BABELTOWER_CHARINFO
    public class BATTLE_BABELTOWER_CHARINFO
    {
        public short nCharUnique;
        public int nLevel;
        public char[] szCharName = new char[21];
    }
    /// <summary>
    /// GS_BATTLE_BABELTOWER_CHARINFO_ACK
    /// </summary>
    public class GS_BATTLE_BABELTOWER_CHARINFO_ACK
    {
        public BATTLE_BABELTOWER_CHARINFO[] stBabelCharInfo = new BATTLE_BABELTOWER_CHARINFO[4];
        public GS_BATTLE_BABELTOWER_CHARINFO_ACK()
        {
            // Creates all four entries so code that reads or fills this response can use each slot
            // without a null check. The loop bound must stay equal to the array length of 4.
            for (int i = 0; i < 4; ++i) stBabelCharInfo[i] = new BATTLE_BABELTOWER_CHARINFO();
        }
    }

    /// <summary>
    /// GS_BABELTOWER_CLEARINFO_GET_ACK
    /// </summary>
    public class GS_BABELTOWER_CLEARINFO_GET_ACK
    {
        public int count;
        public int rankinfo_count;
    }

    /// <summary>
    /// GS_BABELTOWER_CLEARINFO_SET_ACK
    /// </summary>
    public class GS_BABELTOWER_CLEARINFO_SET_ACK
    {
        public byte column;        // 갱신된 칼럼
        public Int64 clearinfo;       // 응답 Value2 
        public Int16 floor; // floor  2010.03.29
        /// <summary>
        /// subfloor is a byte here but Int16 in the lobby entry and invite messages, so this reply
        /// can only carry values 0 to 255.
        /// </summary>
        public byte subfloor; // subfloor 2010.03.29
        public byte rank;          // 랭킹
        public bool bTreasure;
    }
    /// <summary>
    /// GS_BABELTOWER_GOLOBBY_REQ
    /// </summary>
    public class GS_BABELTOWER_GOLOBBY_REQ
    {
        /// <summary>
        /// Without explicit values the members number from 0, so eMode_Create is 0,
        /// eMode_JoinInvite 1, eMode_Join 2 and eMode_QuickJoin 3, matching the codes listed for
        /// mode.
        /// </summary>
        public enum eMode { eMode_Create, eMode_JoinInvite, eMode_Join, eMode_QuickJoin };
        /// <summary>
        /// Holds one of the eMode values cast to byte; for example, (byte)eMode.eMode_Join is 2.
        /// </summary>
        public byte mode; // 0:생성 1:초대에의한조인 2:조인 3:QuickJoin
        public Int16 babel_floor;
        public Int16 babel_subfloor;

        public Int64 nPersonID; // 조인이면 조인할 방번호
        public Int16 i16BountyHuntUnique;   //현상 수배 유니크 번호
    }

    /// <summary>
    /// BABELTOWER_PERSON_PACKET
    /// </summary>
    public class BABELTOWER_PERSON_PACKET
    {
        public Int64 nPartyPersonID;		// 유저ID-PartyID 번호
        public int nLevel;		// 레벨
        public bool bReady;		// 준비되어있니?
        public byte nSlotType;	// 슬롯의 Type -> 닫혀있니? 오픈되어있니? 누가 들어와 있니?
        public int nCharKind;		// 캐릭터 Kind
        public char[] szCharName = new char[21];	// 유저의 이름
    }

    /// <summary>
    /// GS_BABELTOWER_BATTLEPOS_REFLASH_ACK
    /// </summary>
    public class GS_BABELTOWER_BATTLEPOS_REFLASH_ACK
    {
        public int nSolCount;
    }

    public class GS_BABELTOWER_BATTLEPOS_SET_REQ
    {
        public byte nType; //0:등록 1:해제 2:이동
        public int nBabelRoomIndex;
        public Int64 nLeaderPersonID;
        public Int64 nSolID;	// 설정장의 장성 UID
        public int nCharKind;
        public byte nBattlePos;		// 장성의 진형	
        public Int64 nFriendPersonID;		// 장성이 현재 속한 유저 UID

    }

    public class GS_BABELTOWER_BATTLEPOS_SET_ACK
    {
        public byte nType;
        public int nResult;

        public Int64 nPersonID;
        public Int64 nSolID;
        public int nCharKind;
        public byte nBattlePos;
        public Int64 nFightPower;

        /// <summary>
        /// This second group repeats the five fields above in the same order and with the same
        /// types. Keep the two groups in step.
        /// </summary>
        public Int64 nMovePersonID;
        public Int64 nMoveSolID;
        public int nMoveCharKind;
        public byte nMoveBattlePos;
        public Int64 nMoveFightPower;
    }

    /// <summary>
    /// GS_BABELTOWER_LEAVE_REQ
    /// </summary>
    public class GS_BABELTOWER_LEAVE_REQ
    {
        public byte mode;
        public Int64 nLeavePersonID;
        public int nBabelRoomIndex;
    };

    public class GS_BABELTOWER_LEAVE_ACK
    {
        public Int64 nLeavePersonID;	// 나간 유저 : NULL이 아니어서 자기자신이면 로비로 돌아가는걸 해줘야한다.

        public byte mode; //0:나갔다 1:추방되었다
        /// <summary>
        /// nSolCount is Int16 here but int in GS_BABELTOWER_BATTLEPOS_REFLASH_ACK, so values moved
        /// from that message need a cast.
        /// </summary>
        public Int16 nSolCount; //유저가 가진 장수의 수

        public char[] szCharName = new char[21];//나가거나 추방된 대상의 이름
    }

    /// <summary>
    /// GS_BABELTOWER_READY_REQ
    /// </summary>
    public class GS_BABELTOWER_READY_REQ
    {
        public int nBabelRoomIndex;		// 바벨방의 인덱스 번호
        public Int64 nPersonID;				// 유저ID
        public bool bReady;						// 준비함
    }

    /// <summary>
    /// GS_BABELTOWER_READY_ACK
    /// </summary>
    public class GS_BABELTOWER_READY_ACK
    {
        public Int64 nPersonID;	// 레디한 유저ID
        public bool bReady;	// 준비함 : ( == 준비끔 , 준비했음 )
    }

    /// <summary>
    /// GS_BABELTOWER_START_REQ
    /// </summary>
    public class GS_BABELTOWER_START_REQ
    {
        public int nBabelRoomIndex;		// 바벨방의 인덱스 번호
        public Int64 nPersonID;				// 유저ID
    }

    /// <summary>
    /// GS_BABELTOWER_CHANGE_SLOTTYPE_REQ
    /// </summary>
    public class GS_BABELTOWER_CHANGE_SLOTTYPE_REQ
    {
        /// <summary>
        /// Members count up from 0x00, so CLOSE is 0, FRIEND 1, ALLUSER 2 and eCHANGE_TYPE_MAX 3.
        /// Only 0 to 2 appear among the codes listed for change_type.
        /// </summary>
        public enum eCHANGE_TYPE { eCHANGE_TYPE_CLOSE = 0x00, eCHANGE_TYPE_FRIEND, eCHANGE_TYPE_ALLUSER, eCHANGE_TYPE_MAX };
        public byte change_type;			// 변경타입 0:닫기 1:친구만 열기 2:모두허용
        public int nBabelRoomIndex;		// 해당 바벨룸 INDEX
        public int pos;						// 슬롯의 위치값
    }

    /// <summary>
    /// GS_BABELTOWER_CHANGE_SLOTTYPE_ACK
    /// </summary>
    public class GS_BABELTOWER_CHANGE_SLOTTYPE_ACK
    {
        public byte change_type;			// 변경타입 0:닫기 1:친구만 열기 2:모두허용
        public int pos;						// 슬롯의 위치값
    }

    /// <summary>
    /// GS_BABELTOWER_CHANGE_CHECKLEVEL_REQ
    /// </summary>
    public class GS_BABELTOWER_CHANGE_CHECKLEVEL_REQ
    {
        public int nBabelRoomIndex;		// 해당 바벨룸 INDEX
        /// <summary>
        /// Both bounds are Int16 in the REQ and in the ACK, so the level range must lie within
        /// -32768 to 32767.
        /// </summary>
        public Int16 nMinLevel;		// 최소레벨
        public Int16 nMaxLevel;		// 최대레벨
    }

    /// <summary>
    /// GS_BABELTOWER_CHANGE_CHECKLEVEL_ACK
    /// </summary>
    public class GS_BABELTOWER_CHANGE_CHECKLEVEL_ACK
    {
        public Int16 nMinLevel;		// 최소레벨
        public Int16 nMaxLevel;		// 최대레벨
    }

    /// <summary>
    /// GS_BABELTOWER_OPENROOMLIST_GET_REQ
    /// </summary>
    public class GS_BABELTOWER_OPENROOMLIST_GET_REQ
    {
        /// <summary>
        /// Floor numbers are Int16 in every tower message here, so a search range cannot go past
        /// 32767.
        /// </summary>
        public Int16 search_startfloor;             //층수 검색 // 2010.03.29
        public Int16 search_finishfloor;            // 확장함 03.29
    };

    /// <summary>
    /// GS_BABELTOWER_OPENROOMLIST_GET_ACK
    /// </summary>
    public class GS_BABELTOWER_OPENROOMLIST_GET_ACK
    {
        public int count;		// Packet에 붙어있는 OpenRoom의 개수 > OpenRoom Type으로 변경 03.29

    };

    /// <summary>
    /// GS_BABELTOWER_INVITE_FRIEND_REQ
    /// </summary>
    public class GS_BABELTOWER_INVITE_FRIEND_REQ
    {
        public Int16 floor;			// 초대할 방의 층수 : 2010.03.29
        public Int16 sub_floor;			// 초대할 방의 층수 : 2010.03.29
        public Int64 InvitePersonID;		// 초대할 사용자ID
    };

    /// <summary>
    /// GS_BABELTOWER_INVITE_FRIEND_ACK
    /// </summary>
    public class GS_BABELTOWER_INVITE_FRIEND_ACK
    {
        public int Result;			// 요청 사용자에 대한 반환값
        public Int16 floor;			// 초대할 방의 층수 :2010.03.29
        public Int16 sub_floor;			// 초대할 방의 층수 :2010.03.29
        public Int64 ReqPersonID;			// 요청한 사용자 ID
        public int nReqPersonWorldID;        // 월드ID
        public byte ReqPersonCHID;			// 요청한 사용자 채널 ID
        public Int64 InvitePersonID;		// 초대 받은 사용자 ID

        public char[] ReqPersonName = new char[21];		// 요청 사용자 이름
        public char[] InvitePersonName = new char[21];	// 초대 받은 사용자 이름
    };

    /// <summary>
    /// GS_BABELTOWER_INVITE_FRIEND_AGREE_REQ
    /// </summary>
    public class GS_BABELTOWER_INVITE_FRIEND_AGREE_REQ
    {
        public bool bInvite;
        public bool bAccept;
        public bool bMoveWorld;
        /// <summary>
        /// WorldID and ChannelID have the same widths as nReqPersonWorldID and ReqPersonCHID in the
        /// invite ACK, so values from that reply fit here without narrowing.
        /// </summary>
        public int WorldID;
        public byte ChannelID;
        public Int64 PersonID;
    };

    /// <summary>
    /// GS_BABELTOWER_INVITE_FRIEND_AGREE_ACK
    /// </summary>
    public class GS_BABELTOWER_INVITE_FRIEND_AGREE_ACK
    {
        public int Result;
        public char[] szname = new char[21];
    };

    /// <summary>
    /// BABEL_RNDINVITE_PERSON
    /// </summary>
    public class BABEL_RNDINVITE_PERSON
    {
        /// <summary>
        /// i64PersonID is Int64 like InvitePersonID in GS_BABELTOWER_INVITE_FRIEND_REQ, so an entry
        /// from this list can be put into an invite without conversion.
        /// </summary>
        public Int64 i64PersonID;
        /// <summary>
        /// Level is Int16 here, while the tower character and party records use int, so copying
        /// their levels into this field needs an explicit cast.
        /// </summary>
        public Int16 i16Level;
        public int i32WorldID;
        public char[] szCharName = new char[21];
    }

    /// <summary>
    /// GS_BABELTOWER_INVITE_RNDUSERLIST_NFY
    /// </summary>
    public class GS_BABELTOWER_INVITE_RNDUSERLIST_NFY
    {
        public int invite_count;		// 무작위로 수배된 사람리스트
    }
    #endregion

    #region MailBox1.0
    /// GS_MAILBOX_VERIFY_CHARNAME_REQ
    public class GS_MAILBOX_VERIFY_CHARNAME_REQ
    {
        public char[] szCharName = new char[21];        // 검증을 원하는 용사이름
    }
    /// GS_MAILBOX_VERIFY_CHARNAME_ACK
    public class GS_MAILBOX_VERIFY_CHARNAME_ACK
    {
        public int Result;                   // 서버로부터의 결과값 (성공,실패)
    }

    /// MAILBOX_INFO
    public class MAILBOX_INFO
    {
        public Int64 i64MailID;			// 메일 ID
        public int i32MailType;		  	// 메일 타입 ( 쪽지, 1:1문의, 공지사항, 패치노트 )	--> 2011.01.21에서 추가(군단원정대 결과보고 타입)
        public Int64 i64DateVary_Send;		// 보낸 날짜
        public Int64 i64DateVary_End;		// 만료 시간
        public int i32ItemCount;
        public int i32MailSubType;
        public byte byIsRead;	// 읽은 여부
        public byte byIsReceivedItem;
        public char[] szCharName_Send = new char[21];	// 보낸 사람의 이름
        /// <summary>
        /// Holds five item IDs per mail. The other mail messages also carry five item slots, so the
        /// attachment count is five wherever it appears.
        /// </summary>
        public Int64[] i64ItemID = new Int64[5];
        public char[] versionAnd = new char[21];//주화폐추가로 인해 mailbox type4 삭제
        public char[] versionIos = new char[21];//주화폐추가로 인해 mailbox type4 삭제
    }

    /// <summary>
    /// MAILBOX_COUNT_INFO
    /// </summary>
    public class MAILBOX_COUNT_INFO
    {
        public int i32MailType;
    }

    /// <summary>
    /// MAILBOXHISTORY_INFO
    /// </summary>
    public class MAILBOXHISTORY_INFO
    {
        public Int64 i64MailID;				// 메일 ID
        public int i32MailType;			// 메일 타입 ( 쪽지, 1:1문의, 공지사항, 패치노트 )	--> 2011.01.21에서 추가(군단원정대 결과보고 타입)
        public Int64 i64DateVary_Send;			// 메일 보낸 날짜
        public byte ui8IsRead;		// 열람 유무
        public Int64 i64DateVary_Read;			// 메일 읽은 날짜
        public int i32MailSubType;
        public char[] szCharName_Send = new char[21];		// 보낸 사람 CharName
    }

    /// <summary>
    /// MAILBOX_BINARYDATA_INFO
    /// </summary>
    public class MAILBOX_BINARYDATA_INFO
    {
        /// <summary>
        /// Uses the same 200-byte size as byBinaryData in GS_NEW_MAILBOX_GET_ACK. Change both
        /// together.
        /// </summary>
        public byte[] byrBinaryData = new byte[200];          // 바이너리 데이터
    }
    #endregion

    #region MailBox2.0
    /// GS_MAILBOX_LIST_GET_REQ
    public class GS_MAILBOX_LIST_GET_REQ
    {
        /// <summary>
        /// Begin and End select a span of the mail type codes 1 to 4. The read-all and delete-all
        /// requests take the same pair.
        /// </summary>
        public int i32MailType_Begin;		// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 시작값
        public int i32MailType_End;			// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 종료값	
        public int i32Page;			// 현재 페이지
        public int i32PageSize;			// 페이지 당 Size
        public Int64 i64FirstMailID;		// 정렬된 리스트 중에서 다음 리스트 갯수만큼 가저오고 싶다면 첫번째 리스트 ID 서버로 보낸다.
        public Int64 i64LastMailID;		// 정렬된 리스트 중에서 이전 리스트 갯수만큼 가저오고 싶다면 마지막 리스트 ID 서버로 보낸다.
        public byte byNextRequest;		// 다음 요청이 있다면 1로 셋한다.  (1: 정상적인 요청 , 2:이전 페이지 요청 , 3:다음 페이지 요청 )
    }

    /// GS_MAILBOX_LIST_GET_ACK
    public class GS_MAILBOX_LIST_GET_ACK
    {
        public int i32TotalMailNum;		// 메세지와 초대 메일을 합한 갯수
        public int nInviteFriendNum;		// 서버에서 구한 초대 메일 갯수 , 초대메일은 Page 단위가 아님
        public int i32MailBoxNum;		// 서버에서 구한 메세지 갯수 + 한통 단위 메일 갯수 + 공문 메일 갯수 + 우편 갯수
    }

    public class GS_MAILBOX_MAILINFO_REQ
    {
        public Int64 nMailBoxIdx;				// 특정 메시지에 대한 세부정보 IDX
        
    }

    public class GS_MAILBOX_MAILINFO_REPORT_REQ
    {
        public Int64 i64MailIDX;		//메일 IDX
        public int i32MailType;
    }

    /// <summary>
    /// GS_NEW_MAILBOX_SYSTEM_SEND_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_SYSTEM_SEND_REQ
    {
        public int i32MailType;
        public int i32MailSubType;
        public Plugin_Item.GameItem[] nItem = new Plugin_Item.GameItem[5];        // 포장된 아이템 정보(최대 5개)
        public GS_NEW_MAILBOX_SYSTEM_SEND_REQ()
        {
            // Fills all five slots so each item can be written without a null check. The bound 5
            // must match the array length.
            for (int i = 0; i < 5; ++i) nItem[i] = new Plugin_Item.GameItem();
        }
    }

    public class GS_NEW_MAILBOX_SYSTEM_SEND_ACK
    {
    }

    /// <summary>
    /// GS_MAILBOX_SEND_ACK
    /// </summary>
    public class GS_MAILBOX_SEND_ACK
    {
        public int nResult;                //보낼…의 Index를 리턴합니다.
        public Int64 nMoney;                //보낼 몬의 수 (우편사용비포함)
        public int nPosType;                //포지션 타입 
        public int nItemPos;                // 받기버튼 눌렀을때, 아이템 넣를 곳의 위치
        public Plugin_Item.GameItem nItem = new Plugin_Item.GameItem();                  //주는 아이템
        public char[] szRecvName = new char[21];  //우편을 받을 사람의 이름
        public GS_MAILBOX_SEND_ACK()
        {
            nItem = new Plugin_Item.GameItem();
        }
    }
    /// <summary>
    /// GS_NEW_MAILBOX_SEND_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_SEND_REQ
    {
        public int i32MailType;	// 우편,편지,공문
        public int i32MailSubType;
        public int i32RecvType;	// 1: 한명, 2: 길드
        public char[] szRecvCharName = new char[21];            // 받는 사람 이름
        /// <summary>
        /// Sized 257 for the 256-character limit given at the end of the line plus one slot: 256 +
        /// 1 = 257. szMSG in the get reply and szResult in the report request use the same size.
        /// </summary>
        public char[] szMSG = new char[257];		//주고 싶은 메시지(GameMessage::eSTRING_MAX_CHATTING_BUFFER - 1 = 256길이 제한)
    }

    /// <summary>
    /// GS_NEW_MAILBOX_SEND_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_SEND_ACK
    {
        public int i32result;
        public int i32SendMailCount;				// 현재 남은 보낼 수 있는 메일 건수 갱신
        public Int64 i64LimitTime;				// 메일 제한 시간 갱신
        public char[] szRecvCharName = new char[21];
    }

    /// <summary>
    /// GS_NEW_MAILBOX_GET_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_GET_REQ
    {
        public Int64 i64MailID;         // 메일의 ID
        public int languageType;
    }

    /// <summary>
    /// GS_NEW_MAILBOX_GET_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_GET_ACK
    {
        public int i32Result;             // 성공 여부
        public Int64 i64MailID;		// 메일의 ID
        public int i32MailType;		// 메일의 타입
        public Int64 i64ReceiveTime;		// 메일이 도착한 시간
        public Int64 i64ExpiryTime;		// 만료 시간
        public byte byIsRead;		// 읽은 여부
        public byte byIsReceivedItem;	// 아이템을 수령했는지 여부
        public int i32ItemCnt; // 메일에 붙어있는 아이템의 갯수
        public int i32MailSubType;	   // 메일의 서브 타입
        public char[] szSendCharName = new char[21];
        public char[] szMSG = new char[257];		// 주화패치로 인해 메시지 256 > 257 변경
        public byte[] byBinaryData = new byte[200];	// 전투로그가 저장될 Binary 데이터
        public Protocol.Plugin.Define.SIMPLE_ITEM[] ItemInfo = new Protocol.Plugin.Define.SIMPLE_ITEM[5];	// 메일에 붙어 있는 첨부된 아이템 정보. Client의 정보 확인 용도
        public GS_NEW_MAILBOX_GET_ACK()
        {
            // Creates every attachment entry up front. The loop bound of 5 must stay equal to the
            // ItemInfo length.
            for (int i = 0; i < 5; ++i) ItemInfo[i] = new Protocol.Plugin.Define.SIMPLE_ITEM();
        }
    }

    /// <summary>
    /// GS_NEW_MAILBOX_LIMIT_GET_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_LIMIT_GET_REQ
    {

    }

    /// <summary>
    /// GS_NEW_MAILBOX_LIMIT_GET_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_LIMIT_GET_ACK
    {
        public int i32SendMailCount;		// 현재 남은 보낼 수 있는 메일 건수
        public Int64 i64LimitTime;			// 메일 제한 시간
    }

    /// <summary>
    /// GS_NEW_MAILBOX_READ_ALL_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_READ_ALL_REQ
    {
        public int i32MailType_Begin;		// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 시작값
        public int i32MailType_End;			// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 종료값	
    }

    /// <summary>
    /// GS_NEW_MAILBOX_READ_ALL_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_READ_ALL_ACK
    {
        public int i32Result;
    }

    /// <summary>
    /// GS_NEW_MAILBOX_DELETE_ALL_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_DELETE_ALL_REQ
    {
        public int i32MailCategoryType;
        public int i32MailType_Begin;		// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 시작값
        public int i32MailType_End;			// 메일 타입 ( 1: 개인 메세지, 2: 편지, 3: 공문, 4:우편) 종료값	
    }

    /// <summary>
    /// GS_NEW_MAILBOX_DELETE_ALL_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_DELETE_ALL_ACK
    {
        public int i32Result;
        public int i32MailCategoryType;
    }

    /// <summary>
    /// GS_NEW_MAILBOX_COUNT_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_COUNT_REQ
    {
        public byte byTemp;
    }

    /// <summary>
    /// GS_NEW_MAILBOX_COUNT_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_COUNT_ACK
    {
        public int i32MailCount;				// 우편함에 쌓인 메일의 갯수(편지, 공문, 우편)-->초대 메일 타입, 서버 수치, 클라     이언트에서 알림 수치는 별개(MailboxMainMgr)
        public int i32WarHistoryCount; // 서버에 쌓인 전투로그 수치
    }

    public class GS_MAILBOX_APPENDING_GET_REQ
    {
        public Int64 i64MailID;         // 메일의 ID
        public int i32MailSubType;
        public byte byIsEnd;
        public Int64[] conVal = new Int64[5];	//메일 세부 정보를 가지고 있는 Index     --> 아이템인 경우, i64ItemID-1MailType 
    }

    /// <summary>
    /// GS_NEW_MAILBOX_DELETE_REQ
    /// </summary>
    public class GS_NEW_MAILBOX_DELETE_REQ
    {
        public Int64 i64MailID;         // 메일의 ID
        public Int64[] i64ItemID = new Int64[5];	// 아이템ID
    }

    /// <summary>
    /// GS_NEW_MAILBOX_DELETE_ACK
    /// </summary>
    public class GS_NEW_MAILBOX_DELETE_ACK
    {
        public int i32Result;             // 성공 여부
        public Int64 i64MailID;		// 메일의 ID
    }

    /// <summary>
    /// GS_MAILBOX_APPENDING_GET_ACK
    /// </summary>
    public class GS_MAILBOX_APPENDING_GET_ACK
    {
        public int i32Result;			// 성공 여부
        public Int64 i64MailID;		// 메일의 ID
        public int i32MailType;		// 메일의 타입
        public byte byIsEnd;
        public Plugin_Item.GameItem[] nItem = new Plugin_Item.GameItem[5];
        public GS_MAILBOX_APPENDING_GET_ACK()
        {
            // Uses the same five-slot fill as the system send request, so every attachment entry
            // exists once the object is built.
            for (int i = 0; i < 5; ++i) nItem[i] = new Plugin_Item.GameItem();
        }
    }

    /// GS_MAILBOX_HISTORY_LIST_ACK
    public class GS_MAILBOX_HISTORY_LIST_ACK
    {
        public int i32TotalMailHistoryNum;		// 서버에 있는 전체 메일 갯수
        public int i32MailHistoryNum;		// 리스트내 전투로그 갯수
    }

    public class GS_MAILBOX_HISTORY_REQ
    {
        public Int64 i64MailID;	//주어진 메일 DB IDX
        public int i32MailType;	//메일 타입	
    }

    /// <summary>
    /// GS_MAILBOX_REPORT_REQ
    /// </summary>
    public class GS_MAILBOX_REPORT_REQ
    {
        public Int64 i64LegionActionID;	//군단원정대 ID (Reserve, 2011, 01.28)
        public Int64 i64MailID;		//메일 IDX
        public char[] szResult = new char[257];	//메시지 중간 삽입 내용(GameMessage::eSTRING_MAX_CHATTING_BUFFER_SIZE - 1 = 256)
    }
    #endregion

    #region MailBox3.0
    /// <summary>
    /// GS_MAILBOX_FRIEND_INVITE_REQ
    /// </summary>
    public class GS_MAILBOX_FRIEND_INVITE_REQ
    {//! 네트워크 Send 할 경우, GS_MAILBOX_LIST_GET_REQ(20Byte), 이외 0Byte
    }

    /// <summary>
    /// GS_MAILBOX_FRIEND_INVITE_ACK
    /// </summary>
    public class GS_MAILBOX_FRIEND_INVITE_ACK
    {//! 네트워크 Send 할 경우, GS_MAILBOX_LIST_GET_REQ(20Byte), 이외 0Byte
    }
    #endregion

    #region GM-command 세력전 SNS이벤트 지원행사 
    /// <summary>
    /// GS_ADD_WAITSOLDIER_NFY
    /// </summary>
    public class GS_ADD_WAITSOLDIER_NFY
    {
        public int Sol_kind;
        public int Sol_Count;
    }
    #endregion

    #region GM-command 장수 발급
    /// GS_GMCOMMAND_SOLIDER_NFY
    public class GS_GMCOMMAND_SOLIDER_NFY
    {
        public int i32Result;        // 명령어 결과
        public int i32SolKind;        // 장성 종류
        public int i32Sol_Num;        // 장성 수
    }
    #endregion

    #region GM-command GM Editor
    /// GS_GMCOMMAND_EDITOR_NFY
    public class GS_GMCOMMAND_EDITOR_NFY
    {
        public int type;
        public Int64 param1;     // param1
        public Int64 param2;     // param2
        public Int64 param3;     // param3
        public Int64 param4;     // param4
    };

    /// <summary>
    /// GS_GMCOMMAND_WEB_NFY
    /// </summary>
    public class GS_GMCOMMAND_WEB_NFY
    {
        public char[] szCommand = new char[128];        // GM-command관련 명령어
    }
    #endregion
}
