/*
 * Builds and holds battle-side character records, plus a few battle presentation helpers. CharInfo
 * turns a server battle packet into HP/MP, level, position, skill slots and weapon data. The
 * packet can be a character, general, extended general or monster. CharInfo then registers a
 * matching character in NrCharacterManager under a battle unique, attaches the team type and this
 * record to it, and Release deletes that character again. EventAnimation forwards animation damage
 * events to one callback, NrMoveList keeps and trims path marker objects around a moving parent,
 * and CameraSoldierBatch is a static camera that frames the battle terrain or a grid center for
 * soldier placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// Each constructor must set mBUID, mCHARKIND, mAllay, CharUnique and the weapon fields before
/// calling ConstructCharacter, because that method reads them to pick the weapon, the battle unique
/// and the local-player case. InitCharGeneral must run after m_BaseChar is set, because it reads it
/// through GetGeneralInfo.
/// </summary>
public class CharInfo
{
    public short CharUnique;
    public short MasterCharUnique;
    public int mBUID;
    public E_WEAPON_TYPE mWeaponType;
    public byte mWeaponRank;
    /// <summary>
    /// Holds the raw value -1 until a constructor assigns the side from the packet.
    /// </summary>
    public eBF_ALLY mAllay = unchecked((eBF_ALLY)(-1));
    int mCHARKIND             = -1;
    /// <summary>
    /// ConstructCharacter replaces this with CHARKIND_INFO.CHARNAME when the kind is found in the
    /// table, and GetName returns it.
    /// </summary>
    public string mEngName    = ZERO.SZero;
    public Vector2 v2Pos      = Vector2.zero;
    
    public int Pos_Index; // 그리드 전체의 중점 position을 기준으로 자기 자신의 위치를 가리키는 변수
    
    public int mExp;
    public int mMaxExp;
    public int mlevel         = 1;
    public int mAttackGridType= 1;
    public int mCellSize      = 1;//칸셀수  x,y
    /// <summary>
    /// ConstructCharacter overwrites this with the weapon table's _MOVE value when a weapon row
    /// exists.
    /// </summary>
    public int mMoveAbility   = 1;    
    public int mBattleRange   = 3; //원형범위로사용   
    
    public float MPMax;
    public float HPMax;
    public float HealthPoint;
    public float ManaPoint;
    
    /// <summary>
    /// These are six parallel slots filled together by SetBattleIDS. Slot i holds a skill id, or 0
    /// if the skill manager has no base for it, and that skill's level. BattleUse starts all false.
    /// </summary>
    private int[] BattleSkillIDS;
    private int[] BattleSkillLevels;
    private bool[] BattleUse;

    public short m_iLookAngle;
    public int m_iAddMoveRange = 0;

    private TsWeakReference<NrCharBase> m_BaseChar;
    private TsWeakReference<NrCharGeneral> m_CharGeneral;
	
	public int m_iExtensionStateInfo;
    NrGeneral mGenInfo;
    
    //CharInfo는 그래픽없이 순수하게 상황만 로직로 계산하는 정보
    //Monsterf와 Bf의 정보에 필요한 인자를 보낸다.
    public CharInfo(short _BUID, int _CharKind, short _SolKind, eBF_ALLY eAlly, NrCharPartInfo kPartInfo)
    {
        // CharUnique is not set here, so ConstructCharacter still sees its default value when it
        // compares it against the local player's unique.
        mBUID = _BUID;
        mCHARKIND = _CharKind;
        mAllay = eAlly;
        m_BaseChar = ConstructCharacter(kPartInfo, 0);
        m_CharGeneral = InitCharGeneral(m_BaseChar);
    }

    public CharInfo(Protocol.Plugin.Define.BATTLE_CHAR_INFO _charinfo)
    {
        mBUID = _charinfo.BUID;
        mCHARKIND = _charinfo.CharKind;
        mAllay = (eBF_ALLY)_charinfo.Ally;
        SetCharUnique(_charinfo.CharUnique);
        // A character packet gives only HP max and level, so MP becomes 0, the position (1,1), the
        // look angle 10 and the weapon type 1 before the character is built.
        SetBase(_charinfo.HP_Max, 0, _charinfo.Level);
        SetPos(1,1);
        SetLookAngle(10);
        mWeaponType = (E_WEAPON_TYPE)1;
        mWeaponRank = 1;

		NrCharBase NewCHar = ConstructCharacter(_charinfo.kPartInfo, 0);
        m_BaseChar = NewCHar;

        // Kinds below 20 take their display name from the packet. An empty name falls back to
        // TableText.GetTextByCharInfo("576").
        if (20 > mCHARKIND)
        {
            string charnamekr = TKString.NEWString(_charinfo.CharName);
            if (System.String.Empty == charnamekr)
            {
                charnamekr = NrTSingleton<TableText>.Instance.GetTextByCharInfo("576");
            }
            NewCHar.GetPersonInfo().SetCharName(charnamekr);
        }

        mGenInfo = NewCHar.GetGeneral(mCHARKIND);//장군정보에서 장비셋팅까지 해주고 있다.
        m_CharGeneral = InitCharGeneral(NewCHar);
    }

    public CharInfo(Protocol.Plugin.Define.BATTLE_GENERAL_INFO _GInfo)
    {
        mBUID = _GInfo.BFGEN_ID;
        mCHARKIND = _GInfo.i32CHARKIND;
        mAllay = (eBF_ALLY)_GInfo.Ally;
        SetCharUnique(_GInfo.CharUnique);
        // Sol_Max becomes both the maximum and the current HP, and the skill slots come straight
        // from the packet.
        SetBase(_GInfo.Sol_Max, _GInfo.MP_Max, _GInfo.Level);
        SetPos(_GInfo.Pos_x, _GInfo.Pos_y);
        SetBattleIDS(_GInfo.BattleSkillData);
        SetLookAngle(_GInfo.LookAngle);
        mWeaponType = (E_WEAPON_TYPE)_GInfo.i8WeaponType;
        mWeaponRank = _GInfo.i8WeaponRank;
		
		NrCharBase NewCHar = ConstructCharacter(_GInfo.kPartInfo, 0);
        m_BaseChar = NewCHar;
        
        if (20 > mCHARKIND)
        {
            string charnamekr = TKString.NEWString(_GInfo.strName);
            if (System.String.Empty == charnamekr)
            {
                charnamekr = NrTSingleton<TableText>.Instance.GetTextByCharInfo("576");
            }
            NewCHar.GetPersonInfo().SetCharName(charnamekr);
        }

        mGenInfo = NewCHar.GetGeneral(mCHARKIND);//장군정보에서 장비셋팅까지 해주고 있다.
        m_CharGeneral = InitCharGeneral(NewCHar);

        // Kinds 20 and up get the weapon rank effect, using the level set by SetBase. This is
        // skipped when the base character is not a general.
        if (20 <= mCHARKIND && GetGeneral() != null)
        {
            GetGeneral().SetWeaponRankEffect(mlevel, mWeaponRank);
        }
    }

    public CharInfo(Protocol.Plugin.Define.BATTLE_GENERAL_INFO_EX _GInfo)
    {
        mBUID = _GInfo.BFGEN_ID;
        mCHARKIND = _GInfo.i32CHARKIND;
        mAllay = (eBF_ALLY)_GInfo.Ally;
        SetCharUnique(_GInfo.CharUnique);
        SetBase(_GInfo.Sol_Max, _GInfo.MP_Max, _GInfo.Level);
        SetPos(_GInfo.Pos_x, _GInfo.Pos_y);
        SetBattleIDS(_GInfo.BattleSkillData);
        SetLookAngle(_GInfo.LookAngle);
        mWeaponType = (E_WEAPON_TYPE)_GInfo.i8WeaponType;
        mWeaponRank = _GInfo.i8WeaponRank;
        m_iExtensionStateInfo = _GInfo.i32ExtensionStateInfo;
		
		// The extension state goes into the person info used to create the character, and it is
		// applied again to the created character at the end of the constructor.
		NrCharBase NewCHar = ConstructCharacter(_GInfo.kPartInfo, m_iExtensionStateInfo);
        m_BaseChar = NewCHar;
        
        if (20 > mCHARKIND)
        {
            string charnamekr = TKString.NEWString(_GInfo.strName);
            if (System.String.Empty == charnamekr)
            {
                charnamekr = NrTSingleton<TableText>.Instance.GetTextByCharInfo("576");
            }
            NewCHar.GetPersonInfo().SetCharName(charnamekr);
        }

        mGenInfo = NewCHar.GetGeneral(mCHARKIND);	//장군정보에서 장비셋팅까지 해주고 있다.
        m_CharGeneral = InitCharGeneral(NewCHar);

        if (20 <= mCHARKIND && GetGeneral() != null)
        {
            GetGeneral().SetWeaponRankEffect(mlevel, mWeaponRank);
        }
		
        NewCHar.SetExtensionStateInfo(m_iExtensionStateInfo);
    }

    public CharInfo(Protocol.Plugin.Define.BATTLE_MONSTER_INFO _MInfo)
    {
        mBUID = _MInfo.BFMON_ID;
        mCHARKIND = _MInfo.i32CHARKIND;
        mAllay = (eBF_ALLY)_MInfo.Ally;

        // A monster takes its HP from Sol_Good and gets a fixed MP of 100. No part info is passed,
        // so ConstructCharacter derives the weapon from the kind.
        SetBase(_MInfo.Sol_Good, 100, _MInfo.Level);
        SetPos(_MInfo.Pos_x, _MInfo.Pos_y);
        SetCharUnique(_MInfo.CharUnique);
        SetLookAngle(_MInfo.LookAngle);

        m_BaseChar = ConstructCharacter(null, 0);
        m_CharGeneral = InitCharGeneral(m_BaseChar);
    }

    public int GetCharKind()
    {
        return mCHARKIND;
    }

    public CHARKIND_INFO GetCharKindInfo()
    {
        return (CHARKIND_INFO)NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(mCHARKIND);
    }

    /// <summary>
    /// Returns null when the base character is not a general.
    /// </summary>
    public Nr3DCharBase Get3DCharBase()
    {
        if (GetGeneral() != null)
            return GetGeneral().Get3DGraphicData();
        else
            return null;
    }

    NrGeneral ConstructGeneralInfo()
    {
        return GetBase().GetGeneral(mCHARKIND);
    }
        
    /// <summary>
    /// Creates the manager-side character for this record and returns it, or returns null when the
    /// manager gives none. It reads mCHARKIND, mBUID, mWeaponType and CharUnique. It may overwrite
    /// mEngName, mWeaponType and mMoveAbility, and for the local player also mCHARKIND.
    /// </summary>
    NrCharBase ConstructCharacter(Protocol.Plugin.Define.NrCharPartInfo kPartInfo, int iExtensionStateInfo)
    {
        CHARKIND_INFO kCharKindInfo = GetCharKindInfo();
        if (kCharKindInfo != null)
            mEngName = kCharKindInfo.CHARNAME;
        else
            TsLog.LogError("Not Infos:" + mCHARKIND);

        // Without part info, the weapon index is mWeaponType only for kinds whose table CHARKIND
        // is below 10; otherwise it is 0, and mWeaponType is reset to match. With part info,
        // mWeaponType is used as is. For example, CHARKIND 35 with no parts ends up with weapon 0.
        int iWeaponIndex = 0;
        if (kPartInfo == null)
        {
            if (kCharKindInfo != null && kCharKindInfo.CHARKIND < 10)
            {
                iWeaponIndex = (int)mWeaponType;
            }

            mWeaponType = (E_WEAPON_TYPE)iWeaponIndex;
        }
        else
            iWeaponIndex = (int)mWeaponType;

        // The weapon table is keyed by the index as text, so index 3 looks up "3". A missing row
        // leaves mMoveAbility unchanged.
        WEAPON_INFO kWeaponInfo = NrTSingleton<NrBaseTableManager>.Instance.GetWeaponInfo(iWeaponIndex.ToString());
        if (kWeaponInfo != null)
        {
            mMoveAbility = kWeaponInfo._MOVE;
        }
        
        short unique = 21000;
        
        // Battle characters are registered under 21000 plus the battle id, cast to short, so mBUID
        // 5 gives 21005.
        short BattleCharUnique = (short)(unique + mBUID);
        
        NrPersonInfoUser kPersonInfo = new NrPersonInfoUser();
        kPersonInfo.SetCharKind(-1, mCHARKIND);
        kPersonInfo.SetWeaponType((byte)mWeaponType );
        kPersonInfo.SetExtensionStateInfo(iExtensionStateInfo);
        
        if (20 > mCHARKIND)//캐릭터는 패킷에서 다받아서...
        {
            // Only the local player's record copies its person info and kind from the live
            // character. Other kinds below 20 take their base parts from the packet when part info
            // is given.
            if (NrTSingleton<NrCharacterManager>.Instance.GetCharUnique() == CharUnique)//자신의 경우만.
            {
                mCHARKIND = NrTSingleton<NrCharacterManager>.Instance.GetCharKind();
                kPersonInfo.SetPersonInfo(NrTSingleton<NrCharacterManager>.Instance.GetChar().GetPersonInfo());
                TsLog.Log(BattleCharUnique + "\t Set kPersonInfo-" + CharUnique);
            }
            else
            {
                TsLog.Log(BattleCharUnique + "Default-kPersonInfo-" + CharUnique);
                if (kPartInfo != null)
                {
                    kPersonInfo.SetWeaponType((byte)mWeaponType);
                    kPersonInfo.GetBasePart().SetData(kPartInfo.m_kBasePart);
                    kPersonInfo.SetCharKind(0, mCHARKIND);
                }
            }
            
        }

        kPersonInfo.SetBattleChar(true);
        // The CID stays 0 unless the unique matches the local player, in which case the manager's
        // own char ID is used further down.
        kPersonInfo.GetBasicInfo().m_nCID = 0;
        
        // If the unique already maps to a character id above 1, the loop adds a running sum of i
        // (1, 3, 6, 10, ...) for i up to 100. It stops at the first unique for which
        // FindCharIDByCharUnique is negative, so 21005 tries 21006, 21008, 21011 and so on. If
        // none is free, the original unique is kept.
        int iCharID = NrTSingleton<NrCharacterManager>.Instance.FindCharIDByCharUnique(BattleCharUnique);
        if (iCharID > 1)
        {
            TsLog.LogWarning("BattleChar same so Change Unique T:" + Time.time);
            short NewUnique = BattleCharUnique;
            for(short i=1; i<101; i++)
            {
                NewUnique += i;
                iCharID = NrTSingleton<NrCharacterManager>.Instance.FindCharIDByCharUnique(NewUnique);
                if (0 > iCharID)
                {
                    Debug.Log("Make Empty Unique " + BattleCharUnique + "->" + NewUnique);
                    BattleCharUnique = NewUnique;
                    break;
                }
            }
        }

        if (NrTSingleton<NrCharacterManager>.Instance.GetCharUnique() == CharUnique)//내캐릭터.
        {
            kPersonInfo.GetBasicInfo().m_nCID = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        }

        int iNewCharID = NrTSingleton<NrCharacterManager>.Instance.SetChar(BattleCharUnique, mCHARKIND, kPersonInfo, 0, 0, 0);//레벨은 이미 알고있다.

        NrCharBase newChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(iNewCharID);
        //정보만 제작하므로 나머지 패킷은 BF에서.
        if (null == newChar)
        {
            TsLog.LogError("CharERROR:" + iNewCharID + ":" + mCHARKIND);
            return null;
        }
        return newChar;
    }

    /// <summary>
    /// Calls Battle.CheckBattleAlly first. For a general base, the team is MY when it is on
    /// Battle.MyAlly and CharUnique equals the local player's unique, TEAM for other members of
    /// that side, and OPPONENT for any other side; the general is then linked back to this record.
    /// The general level is set to mlevel in every case. Returns null for a base that is not a
    /// general.
    /// </summary>
    NrCharGeneral InitCharGeneral(NrCharBase kBaseChar)
    {
        Battle.CheckBattleAlly(this);
        
        NrCharGeneral kCharGeneral = kBaseChar as NrCharGeneral;
        if (null != kCharGeneral)
        {
            E_BF_ALLY_TEAM_TYPE eTeamType = E_BF_ALLY_TEAM_TYPE.OPPONENT;
            if (this.mAllay == Battle.MyAlly)
            {
                if (NrTSingleton<NrCharacterManager>.Instance.GetCharUnique() == GetCharUnique())
                    eTeamType = E_BF_ALLY_TEAM_TYPE.MY;
                else
                    eTeamType = E_BF_ALLY_TEAM_TYPE.TEAM;
            }
            else
            {
                eTeamType = E_BF_ALLY_TEAM_TYPE.OPPONENT;
            }

            kCharGeneral.SetTeamType(eTeamType);
            kCharGeneral.SetBFInfo(this);
        }
        GetGeneralInfo().SetLevel(mlevel);
        return kCharGeneral;
    }

    public void Release()
    {
        // Removes the manager character that ConstructCharacter created, looked up by its ID.
        NrCharBase BaseChar = m_BaseChar;
        if (null != BaseChar)
        {
            NrTSingleton<NrCharacterManager>.Instance.DeleteChar(BaseChar.GetID());
        }
    }

    /// <summary>
    /// Sets both the maximum and the current HP/MP, which is a full refill. SetBaseOnlyMax changes
    /// only the maxima, so current values can end up above the new maximum.
    /// </summary>
    public void SetBase(int _HPMax, int _MPMax, int _level )
    {
        HPMax = HealthPoint = _HPMax;
        MPMax = ManaPoint = _MPMax;
        mlevel = _level;
    }

    public void SetBaseOnlyMax(int _HPMax, int _MPMax, int _level)
    {
        HPMax = _HPMax;
        MPMax = _MPMax;
        mlevel = _level;
    }

    public float GetMaxHP()
    {
        return HPMax;
    }

    public NrCharBase GetBase()
    {
        return m_BaseChar;
    }

    public NrCharGeneral GetGeneral()
    {
        return m_CharGeneral;
    }

    public NrPersonInfoUser GetPersonInfo()
    {
        return m_BaseChar != null ? GetBase().GetPersonInfo() : null;
    }

    public int GetBattleSkillID(int _Index)
    {
        // An out-of-range index, or slots that were never set, returns ZERO.FALSE instead of
        // throwing.
        if (null != BattleSkillIDS && -1 < _Index && BattleSkillIDS.Length > _Index)
            return BattleSkillIDS[_Index];

        return ZERO.FALSE;
    }
    public int[] GetBattleIDS()
    {
        return BattleSkillIDS;
    }
    public bool[] GetUseBattles()
    {
        return BattleUse;
    }
    
    public int GetBattleLevelToIndex(int _Index)
    {
        if (null != BattleSkillLevels && -1 < _Index && BattleSkillLevels.Length > _Index)
            return BattleSkillLevels[_Index];

        return ZERO.FALSE;
    }

    /// <summary>
    /// Finds a skill's level by its id across the six slots. Ids of 0 or less, and ids not found,
    /// give ZERO.FALSE. If the slots were never set, any positive id reports level 1. The loop
    /// relies on the six-slot arrays that SetBattleIDS allocates.
    /// </summary>
    public int GetBattleLevelToIDS(int BattleID)
    {
        if (0 < BattleID)
        {
            if (null == BattleSkillIDS)
                return 1;

            for (int i = 0; i < 6; i++)
            {
                if (BattleSkillIDS[i] == BattleID)
                    return BattleSkillLevels[i];
            }
        }

        return ZERO.FALSE;
    }

    /// <summary>
    /// Packs up to six ids into packet slots, so an id array of length 8 uses only the first 6.
    /// _level needs an entry for each copied id. Slots past the input get id -1 and the default
    /// level 0.
    /// </summary>
    public void SetBattleIDS(short[] _ids, short[] _level)//몬스터 멀티 테스트 용
    {
        int max = Mathf.Min(_ids.Length, 6);
        Protocol.Plugin.Define.BATTLESKILL_DATA[] sBattleSkillData 
            = new Protocol.Plugin.Define.BATTLESKILL_DATA[6];
        for (int i = 0; i < 6; i++)
        {
            if (max > i)
            {
                sBattleSkillData[i].BattleSkillUnique = _ids[i];
                sBattleSkillData[i].BattleSkillLevel = _level[i];
            }
            else
            {
                sBattleSkillData[i].BattleSkillUnique = -1;
            }
        }
        SetBattleIDS(sBattleSkillData);
    }

    /// <summary>
    /// Reallocates all three arrays, so earlier use flags are lost. The input needs at least six
    /// entries. An id with no BATTLESKILL_BASE becomes 0 but keeps its level.
    /// </summary>
    public void SetBattleIDS(Protocol.Plugin.Define.BATTLESKILL_DATA[] _sBattleSkillData)
    {
        BattleSkillIDS = new int[6];
        BattleSkillLevels = new int[6];
        BattleUse = new bool[6];

        int _lengs = 6;          
        for (int i = 0; i < _lengs; i++)
        {
            int _i = i; //0 ~ _idlength -1
            if (0 <= _i && _i < _lengs) //0~5        //Order는 0~5를 가진다.
            {
                BattleSkillLevels[_i] = _sBattleSkillData[i].BattleSkillLevel;
                BattleSkillIDS[_i] = _sBattleSkillData[i].BattleSkillUnique;

                BATTLESKILL_BASE battleskillBase
                    = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BattleSkillIDS[_i]);
                if (battleskillBase == null)
                {
                    BattleSkillIDS[_i] = 0;
                }
            }
        }
    }

    public void SetPos(int _index, short _startposindex, eBF_ALLY _ally)
    {
        // Converts Pos_Index into grid coordinates through GRID_MANAGER.ComputeIndex, using the
        // start index and side. Element 0 is x and element 1 is y.
        int[] GridPos = Battle.GetClient().GRID_MANAGER.ComputeIndex(this.Pos_Index, _startposindex, _ally);
        SetPos(GridPos[0], GridPos[1]);
    }
    public void SetPos(int _x, int _y)//TotalIndex
    {
        v2Pos = new Vector2(_x, _y);
    }
    public Vector2 GetPos()
    {
        return v2Pos;
    }
    public void SetCharUnique(short _CharUnique)
    {
        CharUnique = _CharUnique;
    }
    public short GetCharUnique()
    {
        return CharUnique;
    }
    public void SetMasterCharUnique(short _CharUnique)
    {
        MasterCharUnique = _CharUnique;
    }
    public short GetMasterCharUnique()
    {
        return MasterCharUnique;
    }
    public int GetLevel()
    {
        return mlevel;
    }
    public void SetLevel(int level)
    { 
        mlevel = level;
    }

    public int GetExp()
    {
        return mExp;
    }

    public int GetMaxExp()
    {
        return mMaxExp;
    }

    public void SetExp(int exp, int maxexp)
    {
        mExp = exp;
        mMaxExp = maxexp;
    }

    public float GetExpPercent()
    {
        // This is float division, so an mMaxExp of 0 gives Infinity, or NaN when mExp is also 0.
        return (float)mExp/(float)mMaxExp;
    }
    /// <summary>
    /// Prefers the general info cached by the packet constructors. Monster and bare-part records
    /// have none cached, so they ask the base character on each call.
    /// </summary>
    public NrGeneral GetGeneralInfo()
    {
        if (null != mGenInfo)
            return mGenInfo;
        else
            return GetBase().GetGeneral(mCHARKIND);
    }


    public void SetLookAngle(short iLookAngle)
    {
        m_iLookAngle = iLookAngle;
    }

    public short GetLookAngle()
    {
        return m_iLookAngle;
    }

    public string GetName()
    {
        return mEngName;
    }
}
#region NAniEvent
/// <summary>
/// The five DAMAGE hooks each report E_ANI_EVENT.D_1 with an empty string to the callback set by
/// InitActionFunc, and do nothing before it is set. The slow and effect hooks are ignored.
/// </summary>
public class EventAnimation : NmAnimationEventFunction
{
    ActionFunc Func;
    public EventAnimation() 
    { }
    protected static string KeySeperate = "@";

    public void InitActionFunc(ActionFunc _Func)
    {
        Func = _Func;
    }

    public void SetIgnore(E_ANI_EVENT _Ignore)
    {
    }

    protected override void DAMAGE() { if (null != Func) Func(E_ANI_EVENT.D_1, string.Empty); }
    protected override void DAMAGE1() { if (null != Func) Func(E_ANI_EVENT.D_1, string.Empty); }
    protected override void DAMAGE2() { if (null != Func) Func(E_ANI_EVENT.D_1, string.Empty); }
    protected override void DAMAGE3() { if (null != Func) Func(E_ANI_EVENT.D_1, string.Empty); }
    protected override void DAMAGE4() { if (null != Func) Func(E_ANI_EVENT.D_1, string.Empty); }

    protected override void SlowStart()         { }
    protected override void SlowEnd()           { }
    protected override void EffectStart()	    { }
    protected override void EffectEnd()		    { }
}
#endregion

/// <summary>
/// Keeps marker objects placed along a moving parent's path. Markers the parent has passed are
/// destroyed from the front of the list, and queued positions are released gradually over frames.
/// </summary>
public class NrMoveList
{
    Color mColor = Color.white;
    eBF_ALLY mAlly = unchecked((eBF_ALLY)(-1));
    Vector3 mStartVec = Vector3.zero;
    int miDelayLength;
    Queue mDelayQueue ;
    List<GameObject> mList = null;
    GameObject mParent;
    int mFrameCounter;
    int mMakeMaxFrameCount = 1;
    int mMakeCountPerFrame = 1;
    public bool m_bCursorUnitMove = false;
    public float m_fCellSize = 1f;// 현재 한칸의 크기 //0927 추가 (움직이는 상황이라 초당 한칸을 를 몇셀로 찍을지는 이 변수 계산으로 통해 한다.)

    public NrMoveList(GameObject Parent)
    {
        mParent = Parent;
        mList = new List<GameObject>();
    }
   
    /// <summary>
    /// Destroys every marker object, then empties the list.
    /// </summary>
    public void Clear()
    {
        if (0 < mList.Count)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                GameObject Object = mList[i];
                GameObject.Destroy(Object);
            }
            mList.Clear();
        }
    }

    public void SetAlly(eBF_ALLY eAlly)
    {
        mAlly = eAlly;
        Color tmpColor = new Color(17, 180, 173, 255);
        // Battle.MyAlly gets one color and any other side gets another; SetColor passes the choice
        // through TBSUTIL.NewHSV.
        if (Battle.MyAlly != mAlly) tmpColor = new Color(95, 0, 0, 255);
        SetColor(tmpColor);
    }

    void SetColor(Color stColor)
    {
        mColor = TBSUTIL.NewHSV(stColor);
        stColor = mColor;
    }

    void RegistMovePos(Vector3 MovePos, float CurrentOfTotal, bool bDest)
    {
    }

    /// <summary>
    /// Applies midpoint splitting Deep times, so n points become (n-1)*2^Deep+1. For example, 2
    /// points at Deep 2 give 3 points, then 5. A Deep of 0 or less returns the input array itself.
    /// </summary>
    Vector3[] GetDevideDeep(Vector3[] arVec, int Deep)
    {
        Vector3[] Resultvec = arVec;
        for (int i = 1; i <= Deep; i++)
            Resultvec = IndexDevideVector(Resultvec);

        return Resultvec;
    }

    /// <summary>
    /// Inserts the midpoint between each pair of neighbours and keeps the last point, so [A,B,C]
    /// becomes [A,AB,B,BC,C]. An empty array throws, because arVec[-1] is read.
    /// </summary>
    Vector3[] IndexDevideVector(Vector3[] arVec)
    {
        int Length = arVec.Length-1;
        ArrayList list = new ArrayList();
        for (int i = 0; i < Length; i++)
        {
            Vector3 FirstVec    = arVec[i];
            Vector3 SecondVec   = arVec[i + 1];

            Vector3 MiddleVec = Vector3.MoveTowards(FirstVec, SecondVec, Vector3.Distance(FirstVec, SecondVec) / 2);
            list.Add(FirstVec);
            list.Add(MiddleVec);
        }
        list.Add(arVec[Length]);
        return (Vector3[])list.ToArray(typeof(Vector3));
    }

    float DistanceBtwStart(Vector3 Pos)
    {
        return Vector3.Distance(mStartVec, Pos);
    }

    /// <summary>
    /// Spreads queued positions over frames and runs only when mFrameCounter has been reached. The
    /// step is a quarter of mMakeMaxFrameCount. When the step is positive, or a frame was skipped,
    /// the budget shrinks by the step and a quarter of the queue is released. For example, 20
    /// queued with a budget of 8 gives a step of 2, a budget of 6 and 5 released this frame.
    /// Otherwise the queue is divided by the budget. At least one position is released per frame.
    /// </summary>
    void UpdateDelayRegist()
    {
        if (mFrameCounter <= Time.frameCount)
        {
            int Length = mDelayQueue.Count;
            int FrameCountForRegist = mMakeMaxFrameCount / 4;//4프레임은 남서피스를 위해 남겨둔다.

            if (mFrameCounter < Time.frameCount + FrameCountForRegist)//계속 축소 시킨다.
            {
                mMakeMaxFrameCount -= FrameCountForRegist;
                mMakeCountPerFrame = Length / 4;
                mFrameCounter = Time.frameCount + FrameCountForRegist;
            }
            else
            {
                int _Frame = Mathf.Max(1, mMakeMaxFrameCount);
                mMakeCountPerFrame = Length / _Frame;//floor
            }
            mFrameCounter = Time.frameCount + 1;
            mMakeCountPerFrame = Mathf.Max(mMakeCountPerFrame, 1);

            for (int i = 0; i < mMakeCountPerFrame; i++)
            {
                if (mDelayQueue  == null)
                {
                    break;
                }

                if (0 < mDelayQueue.Count)
                {
                    UnityEngine.Vector3 v = (UnityEngine.Vector3)mDelayQueue.Dequeue();
                    bool Dest = mDelayQueue.Count <= 0;
                    // The remaining count plus one divides miDelayLength in integer division. With
                    // a length of 10 and 4 left after the dequeue, it passes 2. Dest is true only
                    // for the final position.
                    int CurrentDis= mDelayQueue.Count + 1;

                    RegistMovePos(v, miDelayLength / CurrentDis,Dest);
                }
            }
        }
    }

    /// <summary>
    /// Always tests the first marker. It is destroyed while it lies nearer to mStartVec than the
    /// parent does. Once the front marker is farther away or null, the remaining passes test that
    /// same marker again and nothing more is removed.
    /// </summary>
    void RemoveUpdate()
    {
        if (0 == mList.Count) return;
        float DistanceBtwCurrentOnlyPos = DistanceBtwStart(mParent.transform.position);

        int origLength = mList.Count;
        for (int i = 0; i < origLength; i++)
        { 
            GameObject Parent = mList[0];

            if (null != Parent && DistanceBtwCurrentOnlyPos > DistanceBtwStart(Parent.transform.position))
            {
                mList.Remove(Parent);
                GameObject.Destroy(Parent);
            }
        }
    }
    
    /// <summary>
    /// Trims passed markers first. Delayed registration runs only when a delay length is set and
    /// the queue holds items.
    /// </summary>
    public void Update()
    {
        RemoveUpdate();

        if (0 != miDelayLength && 0 < mDelayQueue.Count)
            UpdateDelayRegist();
    }
}



/// <summary>
/// GetCamera returns the instance that last ran Init.
/// </summary>
public class CameraSoldierBatch : CameraController
{
    eSOLDIER_BATCH_MODE m_batch_mode;
    Vector3 m_grid_center_pos = default(Vector3);

    static CameraSoldierBatch MonoCamera = null;
    public static CameraSoldierBatch GetCamera()
    {
        return MonoCamera;
    }

	public static void Release()
	{
        if (MonoCamera != null)
        {
            MonoCamera.ReleaseCamera();
            // Calls ReleaseCamera before destroying the camera component.
            Destroy(MonoCamera);
        }
	}

    public void SaveCamera()
    {

    }

    public override void Init()
    {
        // Registers this instance as the static camera. It tells the GUI behaviour to change scene
        // only when a MainFrame object exists, then starts the camera.
        MonoCamera = this;

        GameObject MainFrame = GameObject.Find("MainFrame");
        if (MainFrame)
        {
            BaseGUIBehaviour GUIBehaviour = NrTSingleton<NrMainSystem>.Instance.GetGUIBehaviour();
            GUIBehaviour.ChangeScene();
        }
		
        StartCamera();
    }

    public override void Update()
    {
        // In CUSTOM_MODE the placement is recomputed every frame, before the base update.
        if (CUSTOM_MODE)
            StartCameraPos(); // 실시간 시선고정
        base.Update();
    }

    /// <summary>
    /// Falls back to the object named battleterrain when no target is set, and does nothing if none
    /// exists. It resets the rotation and turns about the world up axis around the target by the
    /// target's yaw plus fangleX. It then places the camera at pos_offset plus either the grid
    /// center (Babel Tower mode) or the target position, and stores the result as the move base
    /// before updating the move rect.
    /// </summary>
    public override void StartCameraPos()
    {
        if (Target == null)
        {
            Target = GameObject.Find("battleterrain");
        }
        if (Target != null)
        {
            InitCameraMoveRect();
            Vector3 v = Target.transform.eulerAngles;
            v.y += StepValue.fangleX;
            v.x += StepValue.fangleY;
            transform.eulerAngles = Vector3.zero;
            transform.RotateAround(Target.transform.position, new Vector3(0, 1,0 ), v.y);

            if (m_batch_mode == eSOLDIER_BATCH_MODE.MODE_BABEL_TOWER)
            {
                Vector3 targetPosition = m_grid_center_pos + StepValue.pos_offset;
                SetPosision(targetPosition);
            }
            else
            {
                Vector3 targetPosition = Target.transform.position + StepValue.pos_offset;
                SetPosision(targetPosition);
            }

            SetEulerAngle(transform.eulerAngles);
            SetMovePos(transform.position);
            SetCameraMoveRect();
        }
    }

    /// <summary>
    /// Picks the target and offsets by mode before placing the camera. The offsets are added to
    /// StepValue.pos_offset rather than assigned, so each call moves it further. Babel Tower mode
    /// also sets the angles to 0 and 45.
    /// </summary>
    public void StartCameraPos_SoldierBatch(Vector3 _grid_center_pos, eSOLDIER_BATCH_MODE _eBatchMode)
    {
        m_batch_mode = _eBatchMode;
        m_grid_center_pos = _grid_center_pos;

        if (m_batch_mode == eSOLDIER_BATCH_MODE.MODE_BABEL_TOWER)
        {
            Target = GameObject.Find("battleterrain2");
            StepValue.pos_offset += new Vector3(15f, 15f, 15f);
            StepValue.fangleX = 0f;
            StepValue.fangleY = 45f;
        }
        else
        {
            StepValue.pos_offset += new Vector3(9.0f, 15f, -1f);
        }

        m_fCameraMoveAmount = 40.0f;

        StartCameraPos();
    }
}
