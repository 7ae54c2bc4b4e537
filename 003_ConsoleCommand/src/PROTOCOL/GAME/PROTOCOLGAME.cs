/*
 * Declares plain data classes for messages exchanged with the server, grouped into regions by
 * feature: soldiers, generals, war history, thieves, items, alliance battles, bookmarks, rankings,
 * throne buildings and guild flags. The Korean comments call REQ types requests and ACK types
 * responses, and many ACKs repeat an identifier from their REQ, such as war_history_id or
 * buildingKind, so a reply can be tied back to what was asked. NFY types stand alone without a
 * paired REQ. No class has methods or shared state. Every scalar starts at its type's default, and
 * every array or nested object is allocated at construction, so a new instance has no null fields.
 */
using UnityEngine;
using static Plugin_Item;
using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
    #region 병사관련
    //군대 모두 설정
    public class GS_SOLDIER_SET_WEAPONTYPE_ALL_ACK
    {
        /// <summary>
        /// ResultCode starts at zero like every scalar in this file, so an instance that was never
        /// filled reads as zero rather than as absent.
        /// </summary>
        public int ResultCode = default(int);
        public byte soldierPosType = default(byte);
        /// <summary>
        /// Both arrays are allocated with six slots, so they can be read side by side: slot i of
        /// i32SoldierKind goes with slot i of i32SoldierNum, and a seventh entry has no room.
        /// </summary>
        public int[] i32SoldierKind = new int[6];
        public int[] i32SoldierNum = new int[6];
    }

    //군대생성
    public class GS_SOLDIER_SET_SOLDIER_KIND_ACK
    {
        /// <summary>
        /// Holds one kind and one count as scalars, the single-entry counterpart of the six-slot
        /// arrays in GS_SOLDIER_SET_WEAPONTYPE_ALL_ACK; both types share ResultCode and
        /// soldierPosType.
        /// </summary>
        public int ResultCode = default(int);
        public byte soldierPosType = default(byte);
        public int i32SoldierKind = default(int);
        public int i32SoldierNum = default(int);
    }

    #region 부상병 치료
    /// <summary>
    /// Reply with two 50-slot arrays, so at most 50 kind/count entries fit; a new int array is
    /// zero-filled, so unused trailing slots read as kind 0 with count 0.
    /// </summary>
    public class GS2C_SOLDIER_MEDICAL_SOLDER_ACK
    {
        public int ResultCode = default(int);
        public int[] UnitKinds = new int[50];
        public int[] UnitCounts = new int[50];
    }
    #endregion
    #endregion
     #region 현재 장착한 장수설정하기
    /// <summary>
    /// Request carrying one 64-bit general ID; GS_GENERAL_ACTIVE_SET_ACK echoes it in m_GeneralID
    /// next to m_Result.
    /// </summary>
    public class GS_GENERAL_ACTIVE_SET_REQ
    {
        public long m_GeneralID = default(long);
    }

    /// <summary>
    /// m_GeneralID is returned alongside m_Result, so the reply names the general the result
    /// applies to without the caller keeping the request.
    /// </summary>
    public class GS_GENERAL_ACTIVE_SET_ACK
    {
        public int m_Result = default(int);
        public long m_GeneralID = default(long);
    }

         #endregion
     #region 현재장착한 장수 해제 하기
    /// <summary>
    /// Same shape as GS_GENERAL_ACTIVE_SET_REQ; only the type tells a release from a set.
    /// </summary>
    public class GS_GENERAL_ACTIVE_DEL_REQ
    {
        public long m_GeneralID = default(long);
    }

    /// <summary>
    /// Mirrors GS_GENERAL_ACTIVE_SET_ACK field for field, so code that handles one reply can be
    /// adapted to the other by type alone.
    /// </summary>
    public class GS_GENERAL_ACTIVE_DEL_ACK
    {
        public int m_Result = default(int);
        public long m_GeneralID = default(long);
    }
    #endregion
    #region 전적 관련
    /// <summary>
    /// Has no fields; an instance carries nothing beyond its type.
    /// </summary>
    public class GS_WAR_HISTORY_LIST_REQ
    {

    }
    /// <summary>
    /// Carries only cnt; no element array is declared in this class, so the count is the only list
    /// data the type itself holds.
    /// </summary>
    public class GS_WAR_HISTORY_LIST_ACK
    {
        public int cnt = default(int);
    }

    /// <summary>
    /// HistoryType is a byte sent with the record ID; the ACK below echoes war_history_id but not
    /// HistoryType.
    /// </summary>
    public class GS_WAR_HISTORY_INFO_REQ
    {
        public long war_history_id = default(long);
        public byte HistoryType = default(byte);
    }
    public class GS_WAR_HISTORY_INFO_ACK
    {
        /// <summary>
        /// war_history_id comes back with the count so a reply can be matched to the record it
        /// describes.
        /// </summary>
        public long war_history_id = default(long);
        public int cnt = default(int);
    }

    public class GS_WAR_HISTORY_SOLDIER_REQ
    {
        /// <summary>
        /// Keyed by the same war_history_id as GS_WAR_HISTORY_INFO_REQ but without a HistoryType.
        /// </summary>
        public long war_history_id = default(long);
    }

    public class GS_WAR_HISTORY_SOLDIER_ACK
    {
        public long war_history_id = default(long);
        public int cnt = default(int);
    } 

    /// <summary>
    /// The hospital query is keyed by a war history record ID rather than a character or building
    /// ID.
    /// </summary>
    public class GS_HOSPITAL_FULL_INFO_REQ
    {
        public long war_history_id = default(long);
    }
    public class GS_HOSPITAL_FULL_INFO_ACK
    {
        public long war_history_id = default(long);
        public int cnt = default(int);
    }

    public class GS_SCOUT_HISTORY_REQ
    {
        public long war_history_id = default(long);
    }

    public class GS_SCOUT_HISTORY_ACK
    {
        /// <summary>
        /// SolListCount sits beside a nested SCOUT_HISTORY_INFO, which is built eagerly so
        /// HistoryInfo is never null on a new instance.
        /// </summary>
        public int SolListCount = default(int);
        public SCOUT_HISTORY_INFO HistoryInfo = new SCOUT_HISTORY_INFO();
    }

    public class GS_SCOUT_TRY_HISTORY_REQ
    {
        /// <summary>
        /// Same single-ID layout as GS_SCOUT_HISTORY_REQ; only the type separates the two queries.
        /// </summary>
        public long war_history_id = default(long);
    }

    public class GS_SCOUT_TRY_HISTORY_ACK
    {
        /// <summary>
        /// Info is the only field and is constructed up front, so a reader can access its members
        /// without a null check on a fresh object.
        /// </summary>
        public SCOUT_TRY_HISTORY_INFO Info = new SCOUT_TRY_HISTORY_INFO();
    }
    //전적 하나 삭제
    public class GS_WAR_HISTORY_DELETE_REQ
    {
        /// <summary>
        /// Deletes by one record ID; GS_WAR_HISTORY_DELETE_ACK returns the same ID with result.
        /// </summary>
        public long war_history_id = default(long);
    }

    public class GS_WAR_HISTORY_DELETE_ACK
    {
        public int result = default(int);
        public long war_history_id = default(long);
    }

    //전적 모두 삭제
    public class GS_WAR_HISTORY_DELETE_ALL_REQ
    {
        /// <summary>
        /// Unlike the single delete, this request carries latest_war_history_id instead of a
        /// per-record ID.
        /// </summary>
        public long latest_war_history_id = default(long);
    }

    public class GS_WAR_HISTORY_DELETE_ALL_ACK
    {
        /// <summary>
        /// Only a result code comes back; the ID sent in the request is not echoed.
        /// </summary>
        public int result = default(int); 
    }

    public class GS_WARRESOURCE_HISTORY_INFO_REQ
    {
        /// <summary>
        /// Same layout as GS_WAR_HISTORY_INFO_REQ: a record ID plus a byte HistoryType.
        /// </summary>
        public long war_history_id = default(long);
        public byte HistoryType = default(byte);
    }
    public class GS_WARRESOURCE_HISTORY_INFO_ACK
    {
        /// <summary>
        /// Echoes war_history_id with cnt, matching GS_WAR_HISTORY_INFO_ACK.
        /// </summary>
        public long war_history_id = default(long);
        public int cnt = default(int);
    }
    public class GS_WARRESOURCE_HISTORY_SOLDIER_REQ
    {
        /// <summary>
        /// Same single-ID request shape as GS_WAR_HISTORY_SOLDIER_REQ.
        /// </summary>
        public long war_history_id = default(long);
    }

    public class GS_WARRESOURCE_HISTORY_SOLDIER_ACK
    {
        public long war_history_id = default(long);
        public int cnt = default(int);
    }

    public class GS_WAR_HISTORY_RECEIVE_NFY
    {
        /// <summary>
        /// war_history_type is declared long, while the HistoryType request fields are bytes, so
        /// storing this value in one of them needs an explicit cast.
        /// </summary>
        public long war_history_type = default(long);
    }
    
    //전적 모두 읽음
    public class GS_WAR_HISTORY_READ_ALL_REQ
    {
        /// <summary>
        /// Uses the same latest_war_history_id field name as GS_WAR_HISTORY_DELETE_ALL_REQ.
        /// </summary>
        public long latest_war_history_id = default(long);
    }
    public class GS_WAR_HISTORY_READ_ALL_ACK
    {
        public int result = default(int);
        /// <summary>
        /// Unlike the delete-all reply, this one echoes latest_war_history_id back with result.
        /// </summary>
        public long latest_war_history_id = default(long);
    }

    #region 제위쟁탈전 전적
    public class GS_WARENTHRONE_HISTORY_INFO_REQ
    {
        /// <summary>
        /// Same ID-plus-byte layout as the other history info requests.
        /// </summary>
        public long war_history_id = default(long);
        public byte HistoryType = default(byte);
    }
    public class GS_WARENTHRONE_HISTORY_INFO_ACK
    {
        /// <summary>
        /// Echoes war_history_id and a count, like the other history info replies.
        /// </summary>
        public long war_history_id = default(long);
        public int cnt = default(int);
    }

    public class GS_WARENTHRONE_HISTORY_SOLDIER_REQ
    {
        /// <summary>
        /// Single-ID request in the same shape as the other soldier history queries.
        /// </summary>
        public long war_history_id = default(long);
    }

    public class GS_WARENTHRONE_HISTORY_SOLDIER_ACK
    {
        /// <summary>
        /// Echoes war_history_id and a count, like GS_WAR_HISTORY_SOLDIER_ACK.
        /// </summary>
        public long war_history_id = default(long);
        public int cnt = default(int);
    }
    #endregion

    #region 전령 지원 조회
    public class GS_SCOUT_SUPPORT_HISTORY_GET_REQ
    {
        /// <summary>
        /// The ID field here is spelled warHistoryID, unlike war_history_id in the regions above.
        /// </summary>
        public long warHistoryID = default(long);
    }

    public class GS_SCOUT_SUPPORT_HISTORY_GET_ACK
    {
        public long warHistoryID = default(long);
        /// <summary>
        /// cnt, divideCnt and the byte isEnd appear together in several list replies in this file,
        /// so one reading pattern can serve all of them.
        /// </summary>
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
    }

    public class GS_SCOUT_ENTHRONE_SUPPORT_HISTORY_GET_NFY
    {
        /// <summary>
        /// Fields are identical in name, type and order to GS_SCOUT_SUPPORT_HISTORY_GET_ACK; only
        /// the type differs.
        /// </summary>
        public long warHistoryID = default(long);
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
    }
    #endregion
    #endregion

    #region 도적
    public class GS_THIEF_NFY
    {
        /// <summary>
        /// Holds a result and an index, with the same two fields as GS_THIEF_DEL_NFY.
        /// </summary>
        public int result = default(int);
        public int thiefIDX = default(int);
    }

    public class GS_THIEF_DEL_NFY
    {
        /// <summary>
        /// Same layout as GS_THIEF_NFY, so the type alone tells an add from a removal.
        /// </summary>
        public int result = default(int);
        public int thiefIDX = default(int);
    }

    public class GS_THIEF_CATCH_REQ
    {
        /// <summary>
        /// The request names the thief by index only; the ACK echoes it in its own index field.
        /// </summary>
        public int index = default(int);
    }

    public class GS_THIEF_CATCH_ACK
    {
        public int result = default(int);
        public int index = default(int);
        /// <summary>
        /// rewardUnique (long) and rewardNum (int) both have five slots, so at most five rewards
        /// fit and slot i of each describes the same reward.
        /// </summary>
        public long[] rewardUnique = new long[5];
        public int[] rewardNum = new int[5];
    }

    #endregion
    #region 장수

    //장수경험치, 원소통파 사용
    public class GS_GENERAL_EXP_SET_USEITEM_NFY
    {
        public int result = default(int);               
        /// <summary>
        /// generalID is an int here but a long in GS_GENERAL_ACTIVE_SET_REQ and
        /// GS_GENERAL_SKILL_LEVEL_UP_REQ, so copying one of those values in needs an explicit
        /// narrowing cast.
        /// </summary>
        public int generalID = default(int);        
        public long generalExp = default(long);     
        /// <summary>
        /// useItemKind is a long and useItemNum an int, the same pairing of types used by
        /// GS_RECALL_SET_USEITEM_NFY and GS_COUPON_USE_ACK.
        /// </summary>
        public long useItemKind = default(long);    
        public int useItemNum = default(int);       
    }

    #endregion
    #region 퇴각
    //소환 재화아이템 사용
    public class GS_RECALL_SET_USEITEM_NFY
    {
        public int result = default(int);
        /// <summary>
        /// warID ties the item use to one war, with the item kind and count alongside it.
        /// </summary>
        public long warID = default(long);
        public long useItemKind = default(long);
        public int useItemNum = default(int);
    }
    #endregion

    #region 유저제한
    // 유저 제한
    public class GS_USER_RESTRICTION_NFY
    {
        /// <summary>
        /// Carries only a count; no list of restrictions is declared in this type.
        /// </summary>
        public int cnt = default(int);
    }

    public class GS_USER_RESTRICTION_SHOW_NFY
    {
        /// <summary>
        /// Single kind value with no count or time field.
        /// </summary>
        public int kind = default(int);
    }

    #endregion

    #region 아이템관련
    //아이템 합체요청
    public class GS_ITEM_MERGE_REQ
    {
        /// <summary>
        /// Both Item_Verify objects are created with the request, so a sender fills the existing
        /// instances instead of assigning new ones.
        /// </summary>
        public Item_Verify m_TargetItem = new Item_Verify();
        public Item_Verify m_UseItem = new Item_Verify();
    }

    //아이템 합체 요청에 대한 응답
    public class GS_ITEM_MERGE_ACK
    {
        public int m_nResult = default(int);
        /// <summary>
        /// m_NewItem starts as an empty GameItem, so it is non-null even when m_nResult reports a
        /// failure.
        /// </summary>
        public GameItem m_NewItem = new GameItem();
    }

    //아이템 강화     
    public class GS_ITEM_REINFORCE_REQ
    {
        /// <summary>
        /// The red and blue jewel options are separate bools, so both can be true at once.
        /// </summary>
        public bool m_bRedJewel = default(bool);
        public bool m_bBlueJewel = default(bool);
        public Item_Verify m_TargetItem = new Item_Verify();
    }

    //아이템 강화 (레드)
    public class GS_ITEM_REINFORCE_ACK
    {
        public int m_nResult = default(int);
        /// <summary>
        /// The reply carries two shorts, m_ExReinforece and m_CurReinforce, but echoes only the
        /// blue jewel flag; the red flag from the request does not come back.
        /// </summary>
        public short m_ExReinforece = default(short);
        public short m_CurReinforce = default(short);
        public bool m_bBlueJewel = default(bool);
        public GameItem m_NewItem = new GameItem();
    }

    #endregion

    #region 캐릭터 알림
    public class GS_CHARACTER_NOTIFY_NFY
    {
        /// <summary>
        /// Count-only notification, like GS_USER_RESTRICTION_NFY.
        /// </summary>
        public int cnt = default(int);
    }

    public class GS_CHARACTER_NOTIFY_READ_NFY
    {
        /// <summary>
        /// Names one notification by a 64-bit ID.
        /// </summary>
        public long notiID = default(long);
    }
    #endregion

    #region 킬포인트관련
    public class GS_KILLPOINT_UPDATE_NFY
    {
        /// <summary>
        /// KillPoint is a long, so it can hold values beyond the int range used by most counts
        /// here.
        /// </summary>
        public long KillPoint = default(long);
    }
    #endregion
    #region Season정보 관련
    public class GS_SEASON_NFY
    {
        public int season = default(int);
        /// <summary>
        /// bLogin is declared short, not bool, so it can hold values other than 0 and 1.
        /// </summary>
        public short bLogin = default(short);
        /// <summary>
        /// expiredTime is a 64-bit long, the same type used for every time field in this file.
        /// </summary>
        public long expiredTime = default(long);
    }
    #endregion

    #region 황금상자관련
    //황금상자 정보 요청
    public class GS_GOLD_REWARD_NFY
    {
        public byte month = default(byte);           //이번달
        public int goldPoint = default(int);      //황금상자 포인트
        public int goldRewardNum = default(int);      //황금상자 보상 누적 횟수
    }

    //황금상자 보상 요청
    public class GS_GOLD_REWARD_GET_REQ
    {
        public int rewardNum = default(int);     // 황금상자 보상 횟수
    }

    //황금상자 보상 응답
    public class GS_GOLD_REWARD_GET_ACK
    {
        public int result = default(int);           // 결과 코드
        public int rewardNum = default(int);			// 갱신된 보상 횟수
        /// <summary>
        /// Both arrays have five slots, the same limit as GS_THIEF_CATCH_ACK, so at most five items
        /// are returned per reward.
        /// </summary>
        public long[] m_ItemUnique = new long[5];      //아이템 Unique
        public int[] m_ItemNum = new int[5];          //아이템 개수
    }

    #endregion
    #region 연합전 관련
    //집결지 생성 요청
    public class GS_ALLYBATTLE_GATHER_SET_REQ
    {
        /// <summary>
        /// gather_minute is sent with a nested BATTLE_INFO that is allocated up front.
        /// </summary>
        public int gather_minute = default(int);
        public BATTLE_INFO battle_info = new BATTLE_INFO();
    }
    //집결지 생성 응답
    public class GS_ALLYBATTLE_GATHER_SET_ACK
    {
        public int result = default(int);
        /// <summary>
        /// general_kind arrives beside the nested gather_info, which is never null on a new
        /// instance.
        /// </summary>
        public int general_kind = default(int);
        public ALLYBATTLE_GATHER_GS gather_info = new ALLYBATTLE_GATHER_GS();

    }

    //집결지 목록(길드권한 장수들이 사용)
    public class GS_ALLYBATTLE_GATHER_LIST_REQ
    {

    }
    /// <summary>
    /// Count-only reply; the gather entries are not fields of this class.
    /// </summary>
    public class GS_ALLYBATTLE_GATHER_LIST_ACK
    {
        public int cnt = default(int);
    }

    //길드 집결지 수 
    public class GS_ALLYBATTLE_GATHER_COUNT_REQ
    {

    }
    public class GS_ALLYBATTLE_GATHER_COUNT_ACK
    {
        /// <summary>
        /// Holds the count as a total; the add and delete notifications below each carry their own
        /// separate int.
        /// </summary>
        public int count = default(int);
    }
    public class GS_ALLYBATTLE_GATHER_COUNT_ADD_NFY
    {
        /// <summary>
        /// Adding and removing are separate types, each with one int field.
        /// </summary>
        public int addCount = default(int);
    }
    public class GS_ALLYBATTLE_GATHER_COUNT_DEL_NFY
    {
        public int delCount = default(int);
    }

    //집결지 구성원 목록 
    public class GS_ALLYBATTLE_GATHER_MEMBER_REQ
    {
        /// <summary>
        /// Keyed by AllyBattleID, the same field that the disband request and notification use.
        /// </summary>
        public long AllyBattleID = default(long);
    }
    public class GS_ALLYBATTLE_GATHER_MEMBER_ACK
    {
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
        /// <summary>
        /// Adds maxSolNum to the cnt, divideCnt and isEnd trio used by other list replies.
        /// </summary>
        public int maxSolNum = default(int);
    }

    //집결지 해산
    public class GS_ALLYBATTLE_GATHER_DISBAND_REQ
    {
        public long AllyBattleID = default(long);
    }
    public class GS_ALLYBATTLE_GATHER_DISBAND_ACK
    {
        public int result = default(int);
        /// <summary>
        /// Echoes AllyBattleID with result so a reply identifies which gather point it concerns.
        /// </summary>
        public long AllyBattleID = default(long);
    }
    public class GS_ALLYBATTLE_GATHER_DISBAND_NFY
    {
        public long AllyBattleID = default(long);
        public int Reason = default(int);
        public short LeaderjobID = default(short);
        public long LeaderCharID = default(long);
        /// <summary>
        /// char[21] holds 21 UTF-16 code units; a new char array is filled with '\0', so a shorter
        /// name leaves trailing '\0' slots.
        /// </summary>
        public char[] LeaderName = new char[21];
    }

    //집결지 상태 변환 알림
    public class GS_ALLYBATTLE_GATHER_CHANGE_NFY
    {
        /// <summary>
        /// The whole state change is carried by one nested ALLYBATTLE_GATHER_GS, the same type
        /// returned in GS_ALLYBATTLE_GATHER_SET_ACK.
        /// </summary>
        public ALLYBATTLE_GATHER_GS gather_info = new ALLYBATTLE_GATHER_GS();
    }

    //집결지에 새로운 요청 알림
    public class GS_ALLYBATTLE_GATHER_NEW_NFY
    {
        public long AllyBattleID = default(long);
        /// <summary>
        /// AttackCharID and AttackerCharId are two separate fields whose names differ only in
        /// spelling and case; each must be read and written by its exact name.
        /// </summary>
        public long AttackCharID = default(long);
        public short AttackerJobId = default(short);
        public long AttackerCharId = default(long);
        public byte TargetType = default(byte);
        public long TargetID = default(long);
        public long TargetUnique = default(long);
        /// <summary>
        /// Both name buffers are char[21], so each name is capped at 21 code units.
        /// </summary>
        public char[] AttackName = new char[21];
        public char[] TargetName = new char[21];
    }
    #endregion

    #region 연맹 결속 관련
    public class GS_BATTLE_SUPPORT_REQ
    {
        /// <summary>
        /// Request names its target by targetCID; the ACK echoes targetCID with the result.
        /// </summary>
        public long targetCID = default(long);
    }
    public class GS_BATTLE_SUPPORT_ACK
    {
        public long targetCID = default(long);
        public int result = default(int);
        /// <summary>
        /// nowTargetNum and maxTargetNum are sent together, letting the receiver compare the
        /// current figure with its limit.
        /// </summary>
        public int nowTargetNum = default(int);
        public int maxTargetNum = default(int);
        /// <summary>
        /// alreadySupport is a byte, not a bool, like isEnd in the list replies.
        /// </summary>
        public byte alreadySupport = default(byte);
        public WORLDMAP_UNIT_INFO unitInfo = new WORLDMAP_UNIT_INFO();
    }

    public class GS_BATTLE_SUPPORT_GET_REQ
    {
        /// <summary>
        /// Unlike GS_BATTLE_SUPPORT_REQ, this request's field is named targetID.
        /// </summary>
        public long targetID = default(long);
    }
    public class GS_BATTLE_SUPPORT_GET_ACK
    {
        public long targetID = default(long);
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
        /// <summary>
        /// maxSolnum is spelled differently from maxSolNum in GS_ALLYBATTLE_GATHER_MEMBER_ACK.
        /// </summary>
        public int maxSolnum = default(int);
    }
    #endregion

    #region 개인의 전쟁관련
    public class GS_INDIVIDUALBATTLE_GET_REQ
    {
        /// <summary>
        /// Keyed by warID; the reply returns a full BATTLE_INFO rather than echoing the ID.
        /// </summary>
        public long warID = default(long);
    }

    public class GS_INDIVIDUALBATTLE_GET_ACK
    {
        public BATTLE_INFO battle_info = new BATTLE_INFO();
    }
    #endregion
    #region 아이템 데이타 재전송
    // 개인 아이템테이블 리로드
    public class GS_ITEM_RELOAD_USER_NFY
    {
        /// <summary>
        /// Holds only a result; the table reload notification below has no fields.
        /// </summary>
        public int result = default(int);
    }

    // 테이블 리로드 
    public class GS_ITEM_RELOAD_NFY
    {
    }
    #endregion

    #region 서버이벤트 상점 시간 확인
    public class GS_SERVEREVENT_CHECK_REQ
    {
        /// <summary>
        /// The ACK returns eventID alone and has no result code.
        /// </summary>
        public long eventID = default(long);
    }

    public class GS_SERVEREVENT_CHECK_ACK
    {
        public long eventID = default(long);
    }
    #endregion

    #region 랭킹 관련
    public class GS_RANKING_GET_REQ
    {
        /// <summary>
        /// rankType is echoed in GS_RANKING_GET_ACK so each reply can be matched to its ranking
        /// type.
        /// </summary>
        public int rankType = default(int);
    }

    public class GS_RANKING_GET_ACK
    {
        public int rankType = default(int);
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
    }
    #endregion

    #region 지역정보 요청
    /// <summary>
    /// Empty class; an instance signals nothing beyond its type.
    /// </summary>
    public class GS_ENTER_TERRITORY_NFY
    {
    }
    #endregion

    #region 북마크
    public class GS_BOOKMARK_LIST_NFY
    {
        /// <summary>
        /// Count-only notification; bookmarks themselves are not fields here.
        /// </summary>
        public int count = default(int);
    }

    public class GS_BOOKMARK_SET_REQ
    {
        /// <summary>
        /// A bookmark carries its type, map position, unit type, resource type and a 21-character
        /// name.
        /// </summary>
        public byte bookMarkType = default(byte);
        public int posX = default(int);
        public int posY = default(int);
        public byte unitType = default(byte);
        public int resourceType = default(int);
        public char[] bookMarkName = new char[21];
    }

    public class GS_BOOKMARK_SET_ACK
    {
        /// <summary>
        /// Repeats every field of GS_BOOKMARK_SET_REQ after result, in the same order.
        /// </summary>
        public int result = default(int);
        public byte bookMarkType = default(byte);
        public int posX = default(int);
        public int posY = default(int);
        public byte unitType = default(byte);
        public int resourceType = default(int);
        public char[] bookMarkName = new char[21];
    }

    public class GS_BOOKMARK_MODIFY_REQ
    {
        /// <summary>
        /// Unlike the set request, modify has no unitType or resourceType fields.
        /// </summary>
        public byte bookMarkType = default(byte);
        public int posX = default(int);
        public int posY = default(int);
        public char[] bookMarkName = new char[21];
    }

    public class GS_BOOKMARK_MODIFY_ACK
    {
        public int result = default(int);
        public byte bookMarkType = default(byte);
        public int posX = default(int);
        public int posY = default(int);
        public char[] bookMarkName = new char[21];
    }

    public class GS_BOOKMARK_DEL_REQ
    {
        /// <summary>
        /// Deletion names the bookmark by position and name only; bookMarkType is not sent.
        /// </summary>
        public int posX = default(int);
        public int posY = default(int);
        public char[] bookMarkName = new char[21];
    }

    public class GS_BOOKMARK_DEL_ACK
    {
        /// <summary>
        /// Echoes position and name after result so the entry to drop can be found without the
        /// request.
        /// </summary>
        public int result = default(int);
        public int posX = default(int);
        public int posY = default(int);
        public char[] bookMarkName = new char[21];
    }
    #endregion
    #region 군번포인트

    public class GS_CHAR_MILITARYPOINT_NFY
    {
        /// <summary>
        /// Both values are longs, sent together so the receiver gets the added amount and the
        /// resulting total at once.
        /// </summary>
        public long addMilitaryPoint = default(long);
        public long militaryPoint = default(long);
    }
    #endregion
      
    #region 월드 입장 시 current_scene, sceneType 값 확인 로그(scene를 변경하였을 시 확인로그를 넣음)

    public class GS_SCENE_CHANGE_LOG_NFY
    {
        /// <summary>
        /// Carries only sceneType as an int.
        /// </summary>
        public int sceneType = default(int);
    }

    #endregion

    #region 쿠폰사용
    public class GS_COUPON_USE_REQ
    {
        /// <summary>
        /// char[33] gives the coupon code 33 code units.
        /// </summary>
        public char[] couponCode = new char[33];
    }
    public class GS_COUPON_USE_ACK
    {
        public int result = default(int);
        /// <summary>
        /// mailID comes back with one item kind and count, so this reply describes a single item,
        /// not a list.
        /// </summary>
        public long mailID = default(long);
        public long itemKind = default(long);
        public int itemNum = default(int);
    }
    #endregion

    #region 새소식 메일박스
    public class GS_NEW_MAILBOX_MSG_GET_NFY
    {
        /// <summary>
        /// Pairs a mail ID with a server event ID and a 513-slot message buffer.
        /// </summary>
        public long MailID = default(long);
        public long serverEventID = default(long);
        public char[] msg = new char[512 + 1]; // NEW_MAILBOX_MSG_LENGTH + 1
    }
    #endregion

    #region URL
    public class GS_WEB_URL_REQ
    {
        /// <summary>
        /// action, type and useWebView go to the server; the ACK echoes action and useWebView but
        /// not type.
        /// </summary>
        public int action = default(int);
        public int type = default(int);
        public byte useWebView = default(byte);

    }
    public class GS_WEB_URL_ACK
    {
        public int action = default(int);
        public byte useWebView = default(byte);
        /// <summary>
        /// Both buffers are allocated per instance, so every new GS_WEB_URL_ACK holds 1025 plus 257
        /// chars even when empty.
        /// </summary>
        public char[] url = new char[1024 + 1]; // LINK_STRING_LENGTH + 1
        public char[] otp = new char[256 + 1]; // OTP_SIZE + 1
    }
    #endregion

    #region 이벤트 랭킹
    public class GS_EVENT_RANKING_GET_REQ
    {
        /// <summary>
        /// Only week is sent; the ACK echoes week and adds rankType.
        /// </summary>
        public int week = default(int);
    }

    public class GS_EVENT_RANKING_GET_ACK
    {
        /// <summary>
        /// Extends the cnt, divideCnt and isEnd trio with week and rankType.
        /// </summary>
        public int week = default(int);
        public int rankType = default(int);
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
    }

    /// <summary>
    /// Empty request; the type alone asks for the event ranking data.
    /// </summary>
    public class GS_EVENT_RANKING_DATA_GET_REQ
    {
    }

    public class GS_EVENT_RANKING_DATA_GET_ACK
    {
        //최대 컨텐츠 8개
        public long eventID = default(long);
        /// <summary>
        /// dateTime, nextEventTime and nextRankSortTime are 64-bit longs like the other time
        /// fields.
        /// </summary>
        public long dateTime = default(long);
        public long nextEventTime = default(long);
        public long nextRankSortTime = default(long);
        /// <summary>
        /// rankType, enableEvent and eventEndTime each have eight slots, so slot i of each can
        /// describe the same content entry.
        /// </summary>
        public int[] rankType = new int[8];
        public byte[] enableEvent = new byte[8];
        public long[] eventEndTime = new long[8];
    }

    /// <summary>
    /// Empty notification.
    /// </summary>
    public class GS_EVENT_RANKING_RANK_REWARD_GET_NFY
    {
    }

    public class GS_EVENT_RANKING_RANK_REWARD_GET_CHECK_NFY
    {
        /// <summary>
        /// result here is a byte, unlike the int result codes elsewhere in this file.
        /// </summary>
        public byte result = default(byte);
    }

    /// <summary>
    /// Empty request.
    /// </summary>
    public class GS_EVENT_RANKING_DAILY_GET_REQ
    {
    }

    public class GS_EVENT_RANKING_DAILY_GET_ACK
    {
        public int cnt = default(int);
    }

    public class GS_EVENT_RANKING_HISTORY_GET_REQ
    {
        /// <summary>
        /// Sends eventID and eventDate; the ACK echoes only eventDate with cnt.
        /// </summary>
        public long eventID = default(long);
        public long eventDate = default(long);
    }

    public class GS_EVENT_RANKING_HISTORY_GET_ACK
    {
        public long eventDate = default(long);
        public int cnt = default(int);
    }
    #endregion

    #region 제위
    public class GS_ENTHRONE_BUFF_GET_REQ
    {
        /// <summary>
        /// Query keyed by buildingKind; the reply returns kingCharID and a count but not the
        /// building kind.
        /// </summary>
        public int buildingKind = default(int);
    }

    public class GS_ENTHRONE_BUFF_GET_ACK
    {
        public long kingCharID = default(long);
        public int cnt = default(int);
    }

    public class GS_ENTHRONE_BUFF_GIVE_REQ
    {
        /// <summary>
        /// Names the building, the target character and the buff index to give.
        /// </summary>
        public int buildingKind = default(int);
        public long targetCharID = default(long);
        public int targetBuffIdx = default(int);
    }

    public class GS_ENTHRONE_BUFF_GIVE_ACK
    {
        /// <summary>
        /// Besides result, the reply identifies the giver, the target and a previous holder in
        /// beforeCharID, plus changeCoolTime and buffIdx.
        /// </summary>
        public int result = default(int);
        public long charID = default(long);
        public long targetCharID = default(long);
        public long targetGuildID = default(long);
        public int targetPortrait = default(int);
        public long changeCoolTime = default(long);
        public long beforeCharID = default(long);
        public int buffIdx = default(int);
        /// <summary>
        /// guildName is char[11] here, while occupyGuildName in GS_ENTHRONE_OCCUPATION_GET_ACK is
        /// char[21].
        /// </summary>
        public char[] targetName = new char[21];
        public char[] guildName = new char[11];

    }

    public class GS_ENTHRONE_BUFF_TAKE_REQ
    {
        /// <summary>
        /// Same three fields as GS_ENTHRONE_BUFF_GIVE_REQ; only the type tells a take from a give.
        /// </summary>
        public int buildingKind = default(int);
        public long targetCharID = default(long);
        public int targetBuffIdx = default(int);
    }

    public class GS_ENTHRONE_BUFF_TAKE_ACK
    {
        /// <summary>
        /// Returns result, both character IDs and targetBuffIdx, without names or cooldown.
        /// </summary>
        public int result = default(int);
        public long charID = default(long);
        public long targetCharID = default(long);
        public int targetBuffIdx = default(int);

    }

    public class GS_ENTHRONE_REWARD_GET_REQ
    {
        /// <summary>
        /// Same building-keyed shape as GS_ENTHRONE_BUFF_GET_REQ.
        /// </summary>
        public int buildingKind = default(int);
    }

    public class GS_ENTHRONE_REWARD_GET_ACK
    {
        /// <summary>
        /// Same layout as GS_ENTHRONE_BUFF_GET_ACK.
        /// </summary>
        public long kingCharID = default(long);
        public int cnt = default(int);
    }

    public class GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ
    {
        /// <summary>
        /// Uses targetRewardIdx where the buff requests use targetBuffIdx.
        /// </summary>
        public int buildingKind = default(int);
        public long targetCharID = default(long);
        public int targetRewardIdx = default(int);
    }

    public class GS_ENTHRONE_REWARD_GIVE_ITEM_GET_ACK
    {
        public int result = default(int);           // 결과 코드
        public long charID = default(long);			// 보낸사람
        public long targetCharID = default(long);		// 타겟아이디
        public int targetRewardIdx = default(int);		// 타겟보상방법
        public int rewardNum = default(int);			// 갱신된 보상 횟수
        public int rewardMax = default(int);			// 전체 한도
        public int valdatecIdx = default(int);              // 보상번호
        public long mailID = default(long);            // postID
        public int buildingKind = default(int);        // 건물종류
        public char[] targetCharName = new char[21];	// 타겟이름
    }

    public class GS_ENTHRONE_REWARD_TARGET_GET_REQ
    {
        /// <summary>
        /// Building-keyed query returning only a count.
        /// </summary>
        public int buildingKind = default(int);
    }

    public class GS_ENTHRONE_REWARD_TARGET_GET_ACK
    {
        public int cnt = default(int);
    }

    public class GS_ENTHRONE_REWARD_TARGET_GUILD_LIST_GET_REQ
    {
        /// <summary>
        /// Keyed by guildID, which the reply echoes with cnt.
        /// </summary>
        public long guildID = default(long);
    }

    public class GS_ENTHRONE_REWARD_TARGET_GUILD_LIST_GET_ACK
    {
        public long guildID = default(long);
        public int cnt = default(int);
    }

    /// <summary>
    /// Empty request; the reply uses the cnt, divideCnt and isEnd trio.
    /// </summary>
    public class GS_ENTHRONE_REWARD_TARGET_RANKING_LIST_GET_REQ
    {
    }

    public class GS_ENTHRONE_REWARD_TARGET_RANKING_LIST_GET_ACK
    {
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
    }

    public class GS_ENTHRONE_BUFFIDX_NFY
    {
        /// <summary>
        /// Carries both the new buffIdx and beforeBuffIdx, so a receiver can tell which buff was
        /// replaced.
        /// </summary>
        public long charID = default(long);
        public long targetCharID = default(long);
        public int buffIdx = default(int);
        public int beforeBuffIdx = default(int);
        public long endTime = default(long);
        public char[] charName = new char[21];
        public char[] targetCharName = new char[21];
    }
        
    public class GS_ENTHRONE_CATAPULT_ATK_NFY
    {
        /// <summary>
        /// Names the attacker and target each by an enthrone ID and a building kind, plus an int
        /// damage.
        /// </summary>
        public long enthroneID = default(long);
        public int buildingKind = default(int);
        public long targetEnthroneID = default(long);
        public int targetBuildingKind = default(int);
        public int damage = default(int);
    }

    public class GS_ENTHRONE_OCCUPATION_GET_REQ
    {
        /// <summary>
        /// The reply echoes buildingKind first, then occupation and reign times and the occupier's
        /// character and guild.
        /// </summary>
        public int buildingKind = default(int);
    }

    public class GS_ENTHRONE_OCCUPATION_GET_ACK
    {
        public int buildingKind = default(int);
        public long occupationTime = default(long);
        public long reignTimeStart = default(long);
        public long reignTimeEnd = default(long);
        public long occupyCharID = default(long);
        public int occupyCharPortrait = default(int);
        public long occupyGuildID = default(long);
        public char[] occupyCharName = new char[21];
        public char[] occupyGuildName = new char[21];
    }

    public class GS_ENTHRONE_KING_GIVE_REQ
    {
        /// <summary>
        /// Names the building and one target character.
        /// </summary>
        public int buildingKind = default(int);
        public long targetCharID = default(long);       //타겟ID
    }
    public class GS_ENTHRONE_KING_GIVE_ACK
    {
        /// <summary>
        /// Returns names as two char[21] buffers but no character IDs.
        /// </summary>
        public int result = default(int);               //결과코드
        public int buildingKind = default(int);         //건물종류
        public char[] charName = new char[21];          //주는사람 이름
        public char[] targetCharName = new char[21];    //타겟 이름
    }

    public class GS_ENTHRONE_OCCUPY_GUILD_BROADCAST_NFY
    {
        /// <summary>
        /// The existing comments cover each field; all three are broadcast together in one message.
        /// </summary>
        public long enthroneID = default(long);         // 점령한 제위 EnthroneID
        public int buildingKind = default(int);         // 점령한 제위 BuildingKind
        public long guildID = default(long);            // 점령 길드 GuildID
    }
    #endregion

    #region 연합전 제위 지원
    public class GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ
    {
        /// <summary>
        /// Field names here are capitalized, EnthroneID and BuildingKind, unlike buildingKind in
        /// the neighboring types.
        /// </summary>
        public long EnthroneID = default(long);
        public int BuildingKind = default(int);
    }

    public class GS_ENTHRONE_BATTLE_SUPPORT_CHECK_ACK
    {
        /// <summary>
        /// Both nested objects are allocated up front, so occupyInfo and unitInfo are non-null even
        /// when result reports failure.
        /// </summary>
        public int result = default(int);
        public byte alreadySupport = default(byte);
        public ENTHRONE_BATTLE_OCCUPY occupyInfo = new ENTHRONE_BATTLE_OCCUPY();
        public WORLDMAP_UNIT_INFO unitInfo = new WORLDMAP_UNIT_INFO();
    }

    /// <summary>
    /// The type name ends in GEQ, not REQ; it still pairs with GS_ENTHRONE_SUPPORT_ACK through the
    /// same buildingKind.
    /// </summary>
    public class GS_ENTHRONE_SUPPORT_GEQ
    {
        public int buildingKind = default(int);
    }

    public class GS_ENTHRONE_SUPPORT_ACK
    {
        /// <summary>
        /// Echoes buildingKind before the list trio and maxSolnum, matching
        /// GS_BATTLE_SUPPORT_GET_ACK.
        /// </summary>
        public int buildingKind = default(int);
        public int cnt = default(int);
        public int divideCnt = default(int);
        public byte isEnd = default(byte);
        public int maxSolnum = default(int);
    }
    #endregion

    #region 제위 리더

    public class GS_ENTHRONE_LEADER_INFO_NFY
    {
        public long leader_cid = default(long);
        /// <summary>
        /// buildingKind is a long here but an int in the other throne types, so copying it into
        /// those needs an explicit cast.
        /// </summary>
        public long buildingKind = default(long);
    }

    #endregion

    #region 제위
    public class GS_ENTHRONE_OCCUPY_INFO_REQ
    {
        /// <summary>
        /// Request carries reqCharID; the reply holds only occupyInfoNum.
        /// </summary>
        public long reqCharID = default(long);
    }

    public class GS_ENTHRONE_OCCUPY_INFO_ACK
    {
        public int occupyInfoNum = default(int);
    }
    #endregion

    #region 이벤트
    /// <summary>
    /// Empty request; the reply returns a count only.
    /// </summary>
    public class GS_CUSTOM_EVENTDATA_USER_GET_REQ
    {
    }

    public class GS_CUSTOM_EVENTDATA_USER_GET_ACK
    {
        public int cnt = default(int);
    }
    #endregion
    #region 장수 (전술 및 지휘스킬)

    public class GS_GENERAL_SKILL_LEVEL_UP_REQ
    {
        /// <summary>
        /// type is echoed in the ACK, but generalID and nextLevel are not.
        /// </summary>
        public byte type = default(byte);
        public long generalID = default(long);
        public int nextLevel = default(int);
    }

    public class GS_GENERAL_SKILL_LEVEL_UP_ACK
    {
        /// <summary>
        /// result and the echoed type are the only reply fields.
        /// </summary>
        public int result = default(int);
        public byte type = default(byte);
    }
    #endregion

    #region 지원 아이템관련
    //PVE용 골드사용 
    public class GS_EVENTTRIGGER_ITEM_NFY
    {
        /// <summary>
        /// Single int identifying the event trigger.
        /// </summary>
        public int eventTriggerUnique = default(int);
    }
    #endregion
    #region 깃발

    //----------------------------
    // 길드 구매요청
    public class GS_GUILD_FLAG_BUY_REQ
    {
        /// <summary>
        /// A guild ID and an index; the ACK returns both after result.
        /// </summary>
        public long GuildID = default(long);
        public int IDX = default(int);
    }

    public class GS_GUILD_FLAG_BUY_ACK
    {
        public int result = default(int);
        public long GuildID = default(long);
        public int IDX = default(int);
    }

    //----------------------------
    // 길드 구매정보 저장
    public class GS_GUILD_FLAG_SET_REQ
    {
        /// <summary>
        /// info is the only field and is allocated eagerly, so a sender fills GUILD_FLAG_INFO in
        /// place.
        /// </summary>
        public GUILD_FLAG_INFO info = new GUILD_FLAG_INFO();
    }
    #endregion
}
