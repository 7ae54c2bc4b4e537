/*
 * Defines the game server's protocol messages as plain classes of three kinds: requests (REQ),
 * replies (ACK) and notifications (NFY), many of them paired by name. They hold only public
 * fields. The only logic is field initializers and a few constructors that set starting values.
 * Every text field is a char array, and every fixed list is an array whose length is set here when
 * the message is created. Nested records such as items, positions and part info are created in
 * each initializer, so a new message gets its own objects. Several messages repeat the same field
 * groups in the same order, such as the note block and the paging fields.
 */
using UnityEngine;
namespace PROTOCOL.GAME
{
    /// <summary>
    /// Carries a 64-bit CID and TID alongside 32-bit world, castle, level and appearance values,
    /// and two 16-bit counts at the end.
    /// </summary>
    public class GS_OTHERCHAR_TERRITORY_INTO_NEW_ACK
    {
        public int Result;
        public long CID;
        /// <summary>
        /// Allocated with 21 elements for every new instance. Most other name buffers here, such as
        /// those in the note, whisper and work-support messages, use the same 21-element size.
        /// </summary>
        public char[] Name = new char[21];
        public long TID;
        public byte IsDiffWorld;
        public int BackgroundID;
        public int CastleID;
        public int Level;
        public int BodyStyle;
        public int Cultivation;
        public short Cnt;
        public short WorkCnt;
    }

    /// <summary>
    /// Holds only a result code and a 16-bit count. No list elements are stored in this class.
    /// </summary>
    public class GS_TERRITORY_INFO_NFY
    {
        public int Result;
        public short Cnt;
    }

    /// <summary>
    /// Unlike the neighbouring 16-bit counts, this count is a 32-bit int.
    /// </summary>
    public class GS_BUILDING_FIRSTENTER_NFY
    {
        public int Cnt;
    }

    public class GS_ACTIONPOWER_UPDATE_NFY
    {
        public int Result;
        public byte IS_TimerInit;                   //!< using 1
        public long ActionPower;                    //!< 회복된 행동력 개수
    }

    public class GS_SOLDIERS_NFY
    {
        public short Cnt;
    }
    public class GS_SKILLDEVELOP_NFY
    {
        public short Cnt;
    }
    public class GS_USERCHAR_INFO_REQ
    {
        public short CharUnique;
    }
    public class GS_USERCHAR_INFO_ACK
    {
        /// <summary>
        /// Uses the same 16-bit CharUnique as GS_USERCHAR_INFO_REQ, so a reply can carry any value
        /// the request can.
        /// </summary>
        public short CharUnique;
        public int WorldID;
        /// <summary>
        /// Created in the initializer, so a freshly built reply already holds a part-info object of
        /// its own rather than one shared with GS_CHARPART_INFO_NFY or another instance.
        /// </summary>
        public Protocol.Plugin.Define.NrCharPartInfo kPartInfo = new Protocol.Plugin.Define.NrCharPartInfo();
    }
    public class GS_REALTIME_REQ
    {
        public byte Mode;
    }
    public class GS_REALTIME_ACK
    {
        public long RealPlayTime;
        public int UserLevel;
        public long PartyBattlePoint;
    }

    public class GS_CHARPART_INFO_NFY
    {
        public short CharUnique;
        public Protocol.Plugin.Define.NrCharPartInfo kPartInfo = new Protocol.Plugin.Define.NrCharPartInfo();
    }

    /// <summary>
    /// Status is a 64-bit value, the same width as Status in GS_SET_CHAR_STATUS_ACK.
    /// </summary>
    public class GS_LOAD_COMPLETED_NFY
    {
        public long Status;
        public byte i8Param;	// UserData
    }

    public class GS_SET_CHAR_STATUS_ACK
    {
        public short CharUnique;
        public long Status;
        /// <summary>
        /// Starts at -1 in every new instance, while every other field of this message starts at
        /// the C# default of 0. A sender that does not set it therefore sends -1.
        /// </summary>
        public short i16Rotate = -1;
        public int i32Reason;
    }

    public class GS_SET_DRAMA_REQ
    {
        public short SetType;
    }
    public class GS_NPC_TALK_REQ
    {
        public short i16CharUnique;
        public short i16TalkType;
    }
    public class GS_WARP_REQ
    {
        /// <summary>
        /// Assigns 0 to each field. That is the value C# already gives these fields, so a new warp
        /// request starts fully zeroed whether or not this body runs.
        /// </summary>
        public GS_WARP_REQ()
        {
            Mode = 0;
            m_shCastleID = 0;
            m_bySectionID = 0;
            m_i32WarpSectionID = 0;
            m_PosX = 0;
            m_PosZ = 0;
            _cid_following = 0;
        }
        public byte Mode;
        public short m_shCastleID;
        public byte m_bySectionID;
        public int m_i32WarpSectionID;
        public short m_PosX;
        public short m_PosZ;
        public long _cid_following;
    }
    public class GS_WARP_ACK
    {
        public int m_byResult;
        public byte Mode;
        /// <summary>
        /// The map fields are split by width: MapType and SecIdx are bytes, MapIdx is a 16-bit
        /// short and CheckSum is an unsigned 32-bit value.
        /// </summary>
        public byte MapType;	// dungeoin's MapType could be entered.
        public short MapIdx;
        public byte SecIdx;
        public uint CheckSum;
        public byte BattleMapIdx;
    }

    public class GS_TYPE_WARP_REQ
    {
        public byte type;
        public short dest_dun_id;
        public byte dest_sec_id;
        public int warp_id;
        /// <summary>
        /// Fixed at 33 elements, wider than the 21-element name buffers used elsewhere here.
        /// </summary>
        public char[] questunique = new char[33];
    }
    public class GS_COMMAND_TRICK_REQ
    {
        /// <summary>
        /// Spelled i64PakcetKey here and in GS_COMMAND_TRICK_ACK, while the cancel messages use
        /// i64PacketKey. Code touching either field must use the exact spelling of that class.
        /// </summary>
        public long i64PakcetKey;
        public long TerritoryID;
        public short Type;
        public int GenKind;
        /// <summary>
        /// A byte, so the build cell position sent here is limited to 0..255.
        /// </summary>
        public byte BuildCellpos;
        public long TrickUnique;
        public long TargetCID;
        /// <summary>
        /// At 257 elements this is the longest text buffer among these messages.
        /// </summary>
        public char[] szText = new char[257];
    }
    /// <summary>
    /// Returns the same packet key field as the request, then result, territory, cell, type and the
    /// general's index and kind, with start, finish and remaining times all kept as 64-bit values.
    /// </summary>
    public class GS_COMMAND_TRICK_ACK
    {
        public long i64PakcetKey;
        public int  i32Result;
        public long i64TerritoryID;
        public byte i8BuildCellPos;
        public short i16Type;
        public long i64GenIdx;
        public int  i32GenKind;
        public long i64StartTime;
        public long i64FinishTime;
        public long i64leftTime;
        public long i64Para1;
    }
    public class GS_COMMAND_TRICK_CANCEL_REQ
    {
        public long i64PacketKey;
        public long TID;
        public byte eCommandType;
        public long TrickUnique;
        public byte BuildCellPos;
    }
    public class GS_COMMAND_TRICK_CANCEL_ACK
    {
        public long i64PacketKey;
        public int i32Result;
        public long i64TerritoryID;
        public byte i8Type;
        public int i32GenKind;
        public int ObjIdx;
        public byte BuildCellPos;
    }
    public class GS_WORK_COMPLETE_NFY
    {
        public int Result;
        public long i64GenIdx;
        public int i32GenKind;
        public int i32AddExp;		//!< 건설한 건물이 기여한 총 경험치
        public long i64Exp;		//!< 건설한 건물이 담은 경험치

        /// <summary>
        /// From i64NoteID down to SoldierNum_note, the fields match GS_NOTE_SET_ACK after its
        /// i32Result, in the same order and with the same types. Most names carry an added _note
        /// suffix.
        /// </summary>
        public long i64NoteID;
        public byte byNoteType;
        public long TerritoryID_note;
        public long ItemUnique_note;
        public int ItemNum_note;
        public int GeneralCharKind_note;
        public int Level_note;
        public long CharIDSupport_note;
        public char[] CharNameSupport_note = new char[21];
        public int CastleUnique_note;
        public long Exp_note;
        public short SoldierKind_note;
        public int SoldierNum_note;

        /// <summary>
        /// The recruit block starts here: scalar fields for index, owner, territory, kind, grade,
        /// level, status and stats, then three arrays and the per-flag bytes.
        /// </summary>
        public long i64RecruitIdx;
        public long i64RecruitCid;
        public long i64RecruitTerritoryId;
        public int	i32RecruitGeneralCharKind;
        public int	i32RecruitGrade;
        public int	i32RecruitLevel;
        public long i64RecruitExp;
        public int	i32RecruitStatus;
        public short i16RecruitBattlePos;
        public short i16RecruitSoldierKind;
        public int	i32RecruitSolGood;
        public int	i32RecruitSolBad;
        public int	i32RecruitMp;
        /// <summary>
        /// Each of these three arrays is allocated separately with 6 elements. Changing the length
        /// of one does not change the other two.
        /// </summary>
        public int[]  RecruitBattleKind = new int[6];
        public int[]  i32RecruitBattleLevel = new int[6];
        public byte[] ui8RecruitIsBattleEnable = new byte[6];
        public byte	ui8RecruitItemRepairFlag;
        public byte	ui8RecruitGeneralPosType;
        public byte ui8RecruitMilitaryUnique;
        public short i16RecruitStatSTR;
        public short i16RecruitStatINT;
        public short i16RecruitStatCMD;
        public short i16RecruitStatPOL;
        public int i32Cultivation;
    }

    /// <summary>
    /// Repeats Result, i32GenKind and i32AddExp from GS_WORK_COMPLETE_NFY, without its GenIdx, note
    /// or recruit fields.
    /// </summary>
    public class GS_COMMAND_TRICK_COMPLETE_NFY
    {
        public int Result;
        public int i32GenKind;
        public int i32AddExp;		//!< 건설한 건물이 기여한 총 경험치
    }

    public class GS_WORK_SUPPORT_SET_REQ
    {
        /// <summary>
        /// The work-support request names the target by a 64-bit CharID plus territory, build cell
        /// and command type. The cell position is a byte here, as in the trick messages.
        /// </summary>
        public int  i32GenCharKind;
        public long i64CharIDTarget;
        public long i64TID;
        public byte ui8BuildCellPos;
        public byte ui8CommandType;
        public int  i32ObjectUnique;
    }
    public class GS_WORK_SUPPORT_SET_ACK
    {
        public int i32Result;
        public long i64CharID;
        public int i32GenCharKind;
        public int i32GeneralPosType;
        /// <summary>
        /// Holds a separate 21-element name buffer for the acting character. szCharNameTarget below
        /// is another, so filling one never touches the other.
        /// </summary>
        public char[] szCharName = new char[21];

        public long i64CharIDTarget;
        public char[] szCharNameTarget = new char[21];

        public long i64TID;
        public int i32CastleUnique;
        public byte ui8BuildCellPos;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public int i32ObjectCntAdd;
        public long i64CompleteTime;
        /// <summary>
        /// ui8IsTarget also appears in GS_WORK_SUPPORT_CANCEL_ACK, with the same byte type.
        /// </summary>
        public byte ui8IsTarget;
    }

    public class GS_WORK_SUPPORT_CANCEL_REQ
    {
        public long	i64TID;// 작업자 성 TID
        public byte ui8BuildCellPos;    // 명령셀
        public int i32GenCharKind;
    }

    public class GS_WORK_SUPPORT_CANCEL_ACK
    {
        public int	i32Result;
        public long	i64TID;
        public byte ui8BuildCellPos;    // 명령셀
        public int i32GenCharKind;
        /// <summary>
        /// A byte flag.
        /// </summary>
        public byte ui8IsWorkDelete; // 1이면 따라서 작업취소
        public byte ui8IsTarget;
    }

    public class GS_WORK_SUPPORT_COMPLETE_NFY
    {
        public int	i32Result;
        public long	i64TID;
        public byte ui8BuildCellPos;    // 명령셀
        public int i32GenCharKind;

        /// <summary>
        /// Holds the same note block as GS_WORK_COMPLETE_NFY and GS_NOTE_SET_ACK, field for field
        /// in the same order.
        /// </summary>
        public long	i64NoteID;
        public byte byNoteType;
        public long	TerritoryID_note;
        public long	ItemUnique_note;
        public int	ItemNum_note;
        public int	GeneralCharKind_note;
        public int	Level_note;
        public long	CharIDSupport_note;
        public char[] CharNameSupport_note = new char[21];
        public int	CastleUnique_note;
        public long	Exp_note;
        public short	SoldierKind_note;
        public int	SoldierNum_note;
    }
    public class GS_WORK_SUPPORT_CMD_TIME_SAVER_ACK
    {
        public int  i32Result;
        public long i64TID;
        public byte ui8BuildCellPos;
        public int i32GenCharKind;
        /// <summary>
        /// Carries the completion time left after the time saver, like ReturnCompleteTime in
        /// GS_TERRITORY_CMD_TIME_SAVER_ACK, as a 64-bit value.
        /// </summary>
        public long i64ReturnCompleteTime;
    }

    public class GS_NOTE_SET_ACK
    {
        public int	i32Result;
        public long	i64NoteID;
        public byte byNoteType;
        public long	TerritoryID;
        public long	ItemUnique;
        public int	ItemNum;
        public int	GeneralCharKind;
        public int	Level;
        public long	CharIDSupport;
        /// <summary>
        /// This 21-element buffer lines up with CharNameSupport_note in the work-complete messages.
        /// </summary>
        public char[] CharNameSupport = new char[21];
        public int	CastleUnique;
        public long	Exp;
        public short	SoldierKind;
        public int	SoldierNum;
    }
    /// <summary>
    /// Carries the page and page size alongside the note to delete. GS_NOTE_GET_REQ and
    /// GS_NOTE_DEL_BY_TYPE use the same i32CurPage and i32Size pair.
    /// </summary>
    public class GS_NOTE_DEL_REQ
    {
        public long	i64NoteID;
        public int i32CurPage;
        public int i32Size;
        public byte ui8ExpGiveFlag;
    }
    /// <summary>
    /// Echoes i32CurPage and adds i32TotalCount and i32ResultListCnt, the same paging trio returned
    /// by GS_NOTE_GET_ACK.
    /// </summary>
    public class GS_NOTE_DEL_ACK
    {
        public int i32Result;
        public long i64NoteID;
        public int i32CurPage;
        public int i32TotalCount;
        public int i32ResultListCnt;
        public long i64NoteExp;
        public short i16SoldierKind;
        public int i32SoldierNum;
    }
    public class GS_NOTE_GET_REQ
    {
        public int i32CurPage;
        public int i32Size;
    }
    public class GS_NOTE_GET_ACK
    {
        public int i32CurPage;
        public int i32TotalCount;
        public int i32ResultListCnt;
    }

    /// <summary>
    /// Selects notes by a byte type instead of a single 64-bit note ID, and still carries the
    /// paging pair.
    /// </summary>
    public class GS_NOTE_DEL_BY_TYPE
    {
        public byte ui8NoteType;
        public int i32CurPage;
        public int i32Size;
    }

    public class GS_COMMAND_TRICK_INFO_GET_REQ
    {
        public int i32TerritoryTrick;
    }

    public class GS_COMMAND_TRICK_INFO_GET_ACK
    {
        public long i64PacketKey;
        public int TrickCount;
    }
    public class GS_TERRITORY_CMD_TIME_SAVER_REQ
    {
        public long CharID;                                     //!< 현재 플레이어의 CharID
        public long TerritoryID;                                //!< 해당 영지 ID
        /// <summary>
        /// Holds an int here, whereas the trick and work-support messages carry the build cell
        /// position as a byte.
        /// </summary>
        public int BuildCellPos;                                //!< 건설 셀, 방문증지, 보물상자
        public byte CommandType;                                //!< 명령커맨드 일반, 방문증지, 보물상자
        public long ItemUnique;                                 //!< 시간단축에 사용한 아이템
        /// <summary>
        /// A byte selector, kept apart from CommandType above.
        /// </summary>
        public byte TimeSaverCmdType;                           //!< 시간단축 타입
    }
    public class GS_TERRITORY_CMD_TIME_SAVER_ACK
    {
        public int Result;
        public long TerritoryID;                                //!< 해당 영지 ID
        public int BuildCellPos;                                //!< 건설 셀, 방문증지, 보물상자
        public byte CommandType;                                //!< 명령커맨드 일반, 방문증지, 보물상자
        public long ReturnCompleteTime;                     //!< 시간단축후 남아있는 완료시간
        public int CharKind;
        public long ItemUnique;
        public int PosType;     // 명령 커맨드 취소 시 아이템 이동해줘야 해
        public int PosItem;
        public int ItemNum;
    }

    public class GS_STABLE_DEPLOY_REQ
    {
        public long CID;
        public long TID;
        /// <summary>
        /// ObjIdx is a 64-bit value and BuildCellPos a 32-bit int in this request.
        /// </summary>
        public long ObjIdx;                                 //!< 타임 세이버용
        public int BuildCellPos;                            //!< 타임 세이버용
        public long ItemID;
        public int PosTypeSrc;
        public int ItemPosSrc;
    }

    /// <summary>
    /// Returns both the source position from GS_STABLE_DEPLOY_REQ and the destination position,
    /// plus interests, time and present-request count.
    /// </summary>
    public class GS_STABLE_DEPLOY_ACK
    {
        public int Result;
        public long TID;
        public long ItemID;
        public int PosTypeSrc;
        public int ItemPosSrc;
        public int PosTypeDst;
        public int ItemPosDst;
        public int Interests;
        public long Time;
        public int PresentReqCnt;
        /// <summary>
        /// Created in the initializer, so every deploy reply has its own item record.
        /// </summary>
        public Plugin_Item.GameItem		ItemDst = new Plugin_Item.GameItem();
    }

    public class GS_STABLE_RELEASE_REQ
    {
        public long CID;
        public long TID;
        public long ItemID;
        public int PosTypeSrc;
        public int ItemPosSrc;
    }

    /// <summary>
    /// Echoes the source position of GS_STABLE_RELEASE_REQ and adds the destination, without an
    /// item record.
    /// </summary>
    public class GS_STABLE_RELEASE_ACK
    {
        public int Result;
        public long TID;
        public long ItemID;
        public int PosTypeSrc;
        public int ItemPosSrc;
        public int PosTypeDst;
        public int ItemPosDst;
    }

    public class GS_LOAD_STABLE_NFY
    {
        /// <summary>
        /// Carries only a 32-bit count.
        /// </summary>
        public int Count;             //!< [in]
    }

    public class GS_STABLE_PRESENT_NFY
    {
        public long TID;
        public long ItemID;
        public long ReqItemUnique;			//!< 요청하는 아이템 유니크 번호
        public int ReqItemCount;			//!< 요청하는 아이템 개수
    }

    public class GS_STABLE_PRESENT_GIVE_REQ
    {
        public long CID;
        public long TID;
        public long ItemID;
        public int PosType;
        public int PosItem;
    }

    public class GS_STABLE_PRESENT_GIVE_ACK
    {
        public int Result;
        public long TID;
        public long ItemID;
        public int PosType;
        public int PosItem;
        /// <summary>
        /// Reports the consumed item separately from the target item: its unique, position type,
        /// position and count.
        /// </summary>
        public long UseItemUnique;
        public int UseItemPosType;
        public int UseItemPos;
        public int UseItemCnt;
        public int AddInterests;
        public long Time;
        public int AddPresentReqCnt;
    }

    public class GS_STABLE_LEVELUP_REQ
    {
        public long CID;
        public long TID;
        public long ItemID;
        public int	PosType;
        public int	PosItem;
    }

    public class GS_STABLE_LEVELUP_ACK
    {
        public int Result;
        public long TID;
        public long ItemID;
        /// <summary>
        /// ItemOld and ItemUpgrade are two separately created records, so the old and upgraded
        /// items never refer to the same object when a reply is built.
        /// </summary>
        public Plugin_Item.GameItem	ItemOld = new Plugin_Item.GameItem();
        public Plugin_Item.GameItem	ItemUpgrade = new Plugin_Item.GameItem();
    }

    public class GS_STABLE_INTERBREED_REQ
    {
        public long CID;
        public long TID;
        /// <summary>
        /// Source and target each carry their own ID, position type and position. The two triples
        /// have the same types.
        /// </summary>
        public long ItemID_Src;
        public int PosType_Src;
        public int PosItem_Src;
        public long ItemID_Target;
        public int PosType_Target;
        public int PosItem_Target;
    }

    public class GS_STABLE_INTERBREED_ACK
    {
        public int Result;
        public long ItemID_Src;
        public int Interests_Src;
        public long ItemID_Target;
        public int Interests_Target;
        //통합 교배 향상 : added member variables
        public byte n8Accelerate_src;
        public byte n8Accelerate_dst;
        /// <summary>
        /// Uses Item_Verify rather than GameItem, created per instance like the other item records.
        /// </summary>
        public Plugin_Item.Item_Verify Item_New = new Plugin_Item.Item_Verify();
    }

    public class GS_STABLE_INTERESTS_SET_ACK
    {
        public int Result;
        public long TID;
        public long ItemID;
        public int SetInterests;
        public long Time;
    }

    public class GS_CHAR_MOVE_REQ
    {
        /// <summary>
        /// Each of the three positions is a separate POS3D created per request. GS_CHAR_MOVE_ACK
        /// creates two of its own for start and destination.
        /// </summary>
        public Protocol.Plugin.Define.POS3D PosStart = new Protocol.Plugin.Define.POS3D();
        public Protocol.Plugin.Define.POS3D PosDest = new Protocol.Plugin.Define.POS3D();
        public Protocol.Plugin.Define.POS3D Direction = new Protocol.Plugin.Define.POS3D();
    }
    public class GS_CHAR_MOVE_ACK
    {
        public short CharUnique;
        /// <summary>
        /// Speed is a float, the only floating-point field in this pair of messages.
        /// </summary>
        public float Speed;
        public Protocol.Plugin.Define.POS3D PosStart = new Protocol.Plugin.Define.POS3D();
        public Protocol.Plugin.Define.POS3D PosDest = new Protocol.Plugin.Define.POS3D();
    }

    public class GS_CHAR_ANI_NFY
    {
        public short CharUnique;
        public byte AniType;
    }

    public class GS_CHAT_REQ
    {
        public byte byChatType;
        public long i64RoomUnique;
        public short i16Color;
        public Plugin_Item.GameItem LinkItem;
        /// <summary>
        /// 100 elements, the same length as ChatMsg in GS_WHISPER_REQ and Msg in GS_NOTICE_NFY.
        /// </summary>
        public char[] szChatStr = new char[100];
        /// <summary>
        /// LinkItem has no initializer and is assigned here. Field initializers such as szChatStr
        /// run before this body, so both are set once construction ends.
        /// </summary>
        public GS_CHAT_REQ() { LinkItem = new Plugin_Item.GameItem(); }
    }
    public class GS_CHAT_ACK
    {
        public Protocol.Plugin.Define.CChatMsg ChatMsg = new Protocol.Plugin.Define.CChatMsg();
    }
    public class GS_WHISPERROOM_NOTVALID_NFY
    {
        public enum eDATAVALID : byte
        {
            eValid = 0,
            eNotValid
        }
        /// <summary>
        /// Stored as a byte. (byte)eDATAVALID.eNotValid is 1, because eValid is 0 and eNotValid
        /// takes the next value, so a new notification starts out as not valid.
        /// </summary>
        public byte i8RoomDataValid = (byte)eDATAVALID.eNotValid;
    }
    public class GS_CHAT_DELETEROOM_NFY
    {
        public long RoomUnique;
    }
    public class GS_CHAT_ADDUSER_NFY
    {
        public int   Type;
        public long  RoomUnique;
        public int   UserCount;
        public bool  Request;
    }
    public class GS_CHAT_DELUSER_NFY
    {
        public long RoomUnique;
        public long CID;
    }
    public class GS_TALK_DELUSER_NFY
    {
        public long i64RoomUnique;
        public char[] szName = new char[21];
    }
    public class GS_WHISPER_REQ
    {
        public long RoomUnique;
        public short Color;
        public char[] Name = new char[21];
        public char[] ChatMsg = new char[100];
    }

    public class GS_WHISPER_INVITE_REQ	//귓속말 초대요청
    {
        public long RoomUnique;
        public char[] Name = new char[21];
    }

    public class GS_WHISPER_INVITE_ACK	//귓속말 초대결과 요청 // 수신측 
    {
        /// <summary>
        /// This enum keeps the default int underlying type while i8BlockUser is a byte. Comparing
        /// the two needs a cast. eHAVEBLOCKUSER takes the value 1.
        /// </summary>
        public enum eBuockUser
        {
            eNOTHAVEBLOCKUSER = 0,               // 블럭유저 아님
            eHAVEBLOCKUSER,                      // 블럭유저임
        }
        public byte i8BlockUser;                                           // 0 : 블럭사용자 아님, 1 : 블럭사용자 있음 : szBlockUserName 참조
        public long i64RoomUnique;
        public long i64CID;
        public char[] szName = new char[21];
        /// <summary>
        /// Filled only as the name of the blocked user. It is separate from szName, and both have
        /// 21 elements.
        /// </summary>
        public char[] szBlockUserName = new char[21];
    }

    public class GS_WHISPER_INVITEYESNO_REQ	//귓속말 초대 수락/거부 요청 
    {
        /// <summary>
        /// This nested enum is a separate type from the one in GS_WHISPER_INVITEYESNO_ACK. Both
        /// give eYES 0 and eNO 1, but a value of one must be cast to be used as the other.
        /// </summary>
        public enum eWHISPER_INVITEYESNO
        {
            eYES = 0,
            eNO
        }
        public long i64RoomUnique;
        public long i64CID;
        public long i64InviteCID;
        /// <summary>
        /// A byte, so it is compared with eWHISPER_INVITEYESNO only through a cast.
        /// </summary>
        public byte i8YesNo;              // 0 : 예, 1 : 아니오
    }

    public class GS_WHISPER_INVITEYESNO_ACK	//귓속말 초대 수락/거부 결과 회신 
    {
        public enum eWHISPER_INVITEYESNO
        {
            eYES = 0,
            eNO
        }
        public long i64RoomUnique;
        public long i64CID;
        public long i64InviteCID;
        public byte i8YesNo;              // 0 : 예, 1 : 아니오
        /// <summary>
        /// A 21-element buffer, the only text field in this reply.
        /// </summary>
        public char[] Name = new char[21];		//귓속말 추가하는 사람의 정보.
    }

    public class GS_CHAT_EXIT_REQ
    {
        public long i64RoomUnique;
    }

    public class GS_CHAT_JOINROOM_NFY
    {
        public int Type;
        public long i64RoomUnique;
    }

    public class GS_NOTICE_NFY
    {
        public char[] Msg = new char[100];
    }
    public class GS_SESSION_NOTICE_NFY
    {
        public int i32TextKey;
        public long i64PlayTime;
        /// <summary>
        /// 32 elements, the same as szTime in GS_USER_LOG_OUT_NFY.
        /// </summary>
        public char[] szTime = new char[32];
    }
    public class GS_USER_LOG_OUT_NFY 
    {
        public byte i8Reason;
        public int i32TextKey;
        public char[] szTime = new char[32]; 
    }
    /// <summary>
    /// Carries only a 16-bit count. The monster, make-many and delete-many messages below follow
    /// the same pattern.
    /// </summary>
    public class GS_USER_LIST_NFY
    {
        public short m_shNumberUsers;
    }
    public class GS_MONSTER_LIST_NFY
    {
        public short m_shNumberMonster;
    }
    public class GS_MONSTER_UPDATE_NFY
    {
        public short m_shNumberMonster;
    }
    public class GS_MAKEMANY_CHAR_NFY
    {
        public short m_shNumberChar;
    }
    public class GS_DELETE_CHAR_NFY
    {
        public short m_shCharUnique;
    }
    public class GS_DELETEMANY_CHAR_NFY
    {
        public short m_shNumberChar;
    }

    public class GS_BECOME_CLOAK_NFY
    {
        public long m_si64CID;
        public byte m_si8CloakMode;
    }

    public class GS_MAGIC_SET_ACK
    {
        /// <summary>
        /// Typed as the eMAGICLEARN_TYPE enum itself rather than as a byte code, in both this reply
        /// and GS_MAGIC_SET_REQ.
        /// </summary>
        public Protocol.Plugin.Define.eMAGICLEARN_TYPE eType;
        public int Result;
        public long GID;
        public int BattleIndex;
        public int BattleKind;
        public int BattleSlot;
        public int BattleLevel;
        /// <summary>
        /// A 32-bit int.
        /// </summary>
        public int nowMoney;
    }

    public class GS_MAGIC_SET_REQ
    {
        public Protocol.Plugin.Define.eMAGICLEARN_TYPE eType;
        public long GID;
        public int BattleKind;
        public int BattleSlot;
        public int BattleLevel;

    }
    public class GS_TERRITORY_PLUNDER_REQ
    {
        /// <summary>
        /// Defaults to PLUNDERTYPE_USER here and in GS_TERRITORY_PLUNDER_ACK, so a message built
        /// without setting eType reports that type.
        /// </summary>
        public Protocol.Plugin.Define.ePLUNDER_TYPE eType = Protocol.Plugin.Define.ePLUNDER_TYPE.PLUNDERTYPE_USER;
        public long TID;
        public long PlunderTID;				//!< The victim tid
        public short ItemPos;				// item pos
    }

    public class GS_TERRITORY_PLUNDER_ACK
    {
        public int Result;
        public long TID;
        public Protocol.Plugin.Define.ePLUNDER_TYPE eType = Protocol.Plugin.Define.ePLUNDER_TYPE.PLUNDERTYPE_USER;
        public short CASTLE_ID;
        public char[] Name = new char[21];
        /// <summary>
        /// 31 elements, ten more than the Name buffer above it.
        /// </summary>
        public char[] TargetTerritoryName = new char[31];
        public short ItemPos;
        public short ItemCnt;
        public long CompleteTime;
    }

    public class GS_BATTLE_GENERAL_LIST_NFY
    {
        /// <summary>
        /// A signed byte, so the count can only range from -128 to 127. GS_BATTLE_MONSTER_LIST_NFY
        /// uses the same type.
        /// </summary>
        public sbyte NumGenerals;                          //!< [in]
    }

    public class GS_BATTLE_MONSTER_LIST_NFY
    {
        public sbyte NumMonsters;                          //!< [in]
    }
    public class GS_BATTLE_CLOSE_REQ
    {
        public byte i8State;
    }

    public class GS_BATTLE_RESULT_WAIT_SOLDIER	//승패에 해당하는 병사숫자 나옴. 
    {
        public short		si16SolKind;
        /// <summary>
        /// The soldier kind is a 16-bit short, while the count is a 32-bit int.
        /// </summary>
        public int			si32SolCount;
    }

    public class GS_BATTLE_RESULT_SUBINFO	// 특수 케이스에 대한 배틀 결과 정보. 
    {
        public long					i64PartyBattlePointAdd;
        /// <summary>
        /// A 21-element buffer paired with the 64-bit point amount above.
        /// </summary>
        public char[]				szBattlePointAddNAME = new char[21];
    }

    public class GS_BATTLE_READY_NFY		// 배틀 레디 상황 전체 알림. 
    {
        public byte i8Start;
    }
    public class GS_BATTLE_AUTO_REQ
    {
        public byte i8Mode;
    }
    public class GS_BATTLE_AUTO_ACK
    {
        public byte i8Mode;
        public byte i8Type;
        public int i32NormalAutoBattleCount;	//!< 일반 자동전투 횟수
        public int i32CashAutoBattleCount;		//!< 유료 자동전투 횟수
    }
    public class GS_BATTLE_AUTOCOUNT_ACK
    {
        public int i32NormalAutoBattleCount;	//!< 일반 자동전투 횟수
        public int i32CashAutoBattleCount;		//!< 유료 자동전투 횟수
        /// <summary>
        /// A bool flag carried with the two counters.
        /// </summary>
        public bool bShowText;
    }
    public class GS_BATTLE_EVENT_LIST_NFY
    {
        public short i16EventCount;
    }
    public class GS_BATTLE_EVENT_STATUS_NFY
    {
        public short i16Event_ID;
        public byte i8Status;
    }
    public class GS_BATTLE_EVENT_ACTION_EFFECT_NFY
    {
        public int nAlly;
        public int nStartPos;
        public int nCharKind;
        public float fPosX;
        public float fPosZ;
        public byte nType;
        /// <summary>
        /// Both buffers have 51 elements, the same length used by the effect and sound messages
        /// that follow.
        /// </summary>
        public char[] szEffectCode = new char[51];
        public char[] szEffectName = new char[51];
    }
    public class GS_BATTLE_EVENT_ACTION_EFFECT_NEW_NFY
    {
        public short i16Vertical;
        public short iCellPos;
        /// <summary>
        /// A byte type code. Its two values are documented on the line itself.
        /// </summary>
        public byte iType;		// 0:캐릭터, 1:맵
        public byte iEffectLayer;
        public int iCharKind;
        public byte i8EffectType;
        public char[] szEffectCode = new char[51];
        public char[] szEffectName = new char[51];
    }

    public class GS_BATTLE_EVENT_ACTION_SOUND_NFY
    {
        /// <summary>
        /// Three separate 51-element buffers, allocated per instance.
        /// </summary>
        public char[] szDomain = new char[51];
        public char[] szCategory = new char[51];
        public char[] szAudioKey = new char[51];
    }

    public class GS_BATTLE_EVENT_ACTION_GBATTLEGUIDE_NFY
    {
        public int action_time;		// 0 : action으로 타이머 시작 
        public int layer_index;
        public int[] text_index = new int[3];	//연출 텍스트 index : 최대 3개
        public char[] effect_code = new char[51];
    }
    public class GS_BATTLE_SCENARIO_LOBBY_OPEN_REQ //로비 생성요청  
    {
        public int i32Scenario_ID;
        public short i16LobbyID;
        public long i64GuildID;
        /// <summary>
        /// A byte, next to a 16-bit lobby ID and a 64-bit guild ID.
        /// </summary>
        public byte byOpenType;
    }
    public class GS_BATTLE_SCENARIO_LOBBY_CLOSE_REQ	// 로비 폐쇠 요청  
    {
        public int i32Lobyidx;
    }
    public class GS_BATTLE_SCENARIO_LOBBY_INFO_REQ // 특정 로비 상세정보 요청.
    {
        public short i16LobbyID;
        public byte i8State;
    }
    public class GS_BATTLE_SCENARIO_LOBBY_OPEN_ACK //로비개설 성공실패.
    {
        public int i32Result;
    }

    public class GS_BATTLE_SCENARIO_LOBBY_INFO_NFY // 로비 상세정보.
    {
        /// <summary>
        /// Created in the initializer. RewardInfo gets its elements from the constructor below.
        /// </summary>
        public Protocol.Plugin.Define.SCENARIO_LOBBY_INFO lobby_info = new Protocol.Plugin.Define.SCENARIO_LOBBY_INFO();
        // 보상 정보.
        public Protocol.Plugin.Define.SCENARIO_REWARD_INFO[] RewardInfo = new Protocol.Plugin.Define.SCENARIO_REWARD_INFO[5];
        public byte i8State;
        public byte iBattleRoomType;
        /// <summary>
        /// A byte count stored apart from DenialGeneralKind. Nothing here ties it to that array's
        /// fixed length of 6.
        /// </summary>
        public byte DenialGeneralCnt;
        public byte i8OpenType;
        public int[] DenialGeneralKind = new int[6];
        
        /// <summary>
        /// The loops hard-code 5 and 6, matching the array lengths above. If a length changes, the
        /// matching bound must change too. A larger bound throws IndexOutOfRangeException; a
        /// smaller one leaves slots unfilled.
        /// </summary>
        public GS_BATTLE_SCENARIO_LOBBY_INFO_NFY()
        {
            for (int i = 0; i < 5; i++)
            {
                // Fills each of the 5 reward slots with a new instance, so no element is left at
                // its default.
                RewardInfo[i] = new Protocol.Plugin.Define.SCENARIO_REWARD_INFO();
            }
            for (int i = 0; i < 6; i++)
            {
                // Sets each slot to 0, the value a new int array already holds.
                DenialGeneralKind[i] = 0;
            }
        }
    }

    public class GS_BATTLE_SCENARIO_LOBBY_LIST_REQ // 로비 리스트 얻어오기. 정해진만큼씩 얻어옴. 
    {
        public short i16StartIndex;	                        // 시작위치.
        /// <summary>
        /// A byte, so one request can ask for at most 255 entries.
        /// </summary>
        public byte i8Count;		                        // 요구 갯수
    }

    public class GS_BATTLE_SCENARIO_LOBBY_LIST_ACK	// 로비 리스트 얻어오기. 요구 갯수/
    {
        public short i16NumLoby;
        /// <summary>
        /// The reply carries two 16-bit counts, one for lobbies and one for join infos.
        /// </summary>
        public short i16NumLobyJoinInfos;
    }

    public class GS_BATTLE_SCENARIO_START_REQ // 요청자 필드에서
    {
        public short i16Lobby_idx;
        public byte i8Difficulty;					// 배틀 난이도		
        public byte i8ScenarioType;					// 시나리오 타입	
        public byte i8BattleRoomType;//0 : 일반 룸, 1: 긴급 토벌 방
        /// <summary>
        /// Allocated with 5 slots. Unlike RewardInfo in GS_BATTLE_SCENARIO_LOBBY_INFO_NFY, no
        /// constructor here fills them.
        /// </summary>
        public Protocol.Plugin.Define.SCENARIO_GENERAL_INFO[] ChangeGeneralInfo = new Protocol.Plugin.Define.SCENARIO_GENERAL_INFO[5];        
    }

    public class GS_BATTLE_SCENARIO_START_ACK // 요청자 필드에서
    {
        public byte i8Result;
    }
    public class GS_BF_TURN_STATE_END_REQ // 시간초과, 액션을 모두 소모, 등등 턴이 끝났을때, 어드민 강제 턴넘김.
    {
        /// <summary>
        /// The character number is a 32-bit int here, while GS_SKIP_TURNCHECK_NFY uses a 16-bit
        /// short.
        /// </summary>
        public int iBFCharUnique;
    }

    public class GS_SKIP_TURNCHECK_NFY
    {
        public short i16CharUnique;
        public bool bSkip;
    }

    public class GS_BF_TRIGGER_REQ // default parameter를 - 1로 초기화하며 parameter가 -1일경우 사용하지 않고, 전부 -1일 경우 필드 관계 없이 trigger 세팅
    {
        public GS_BF_TRIGGER_REQ()
        {
            i16ToBUID = -1;
            // i8ToAlly is an sbyte, so it can hold -1. An unsigned byte field could not take this
            // default.
            i8ToAlly = -1;
            i32ToCharKind = -1;
        }

        public short i16ToBUID;			//타겟 캐릭터의 고유 i16index
        public sbyte i8ToAlly;			//타겟 캐릭터의 조: 0-자기조, 1-상대조
        public int i32ToCharKind;		//타겟 캐릭터의 CharKind [필드 관계 없이 있는 녀석들]
    }

    public class GS_BF_CHARINFO_NFY
    {
        public float fServerTime;					//서버에서 보낸 시간.
        /// <summary>
        /// A signed byte used as an index, per the comment on the line.
        /// </summary>
        public sbyte iCharInfoType;				//eCI_ACT, eCI_POS, eCI_ANI등을 사용하여 인덱스로 이용한다.(11개)
        public int iBFCharUnique;					//전투케릭 번호
        public int[] iPara = new int[11];					//정보(위치+각도+행태)(COMMON_11_SEC+1)
        /// <summary>
        /// Created per instance, so each notification has its own order record.
        /// </summary>
        public CBATTLEOrderUnique cBFOrderUnique = new CBATTLEOrderUnique();		//정렬용 케릭터 정보 표시
    }

    public class GS_BATTLE_CHARATB_NFY
    {
        public int iBFCharUnique;					//전투케릭 번호
        public int i32CharATB;						//케릭 정보 표시
    }

    public class GS_BF_CHARINFO_LIST_NFY
    {
        /// <summary>
        /// A 32-bit count of character infos.
        /// </summary>
        public int iNumCharInfo;
        public GS_BF_CHARINFO_LIST_NFY()
        {
            // Sets the count to 0, the value C# already gives an int field.
            iNumCharInfo = 0;
        }
    }

    public class GS_BF_AI_INFO_REQ // 요청자 필드에서
    {
        /// <summary>
        /// A 16-bit value, the same width as i16ToBUID in GS_BF_TRIGGER_REQ.
        /// </summary>
        public short m_i16BUID;
    }
}
