/*
 * Defines plain data holders for character appearance parts, equipment parts, battle skills and
 * several record types. NrCharBasePart and NrCharEquipPart store values in arrays indexed by
 * casting their enum part IDs, and NrCharPartInfo owns one of each. Copies go element by element
 * into existing arrays, so Set does not make two instances share arrays. Only the base-part copy
 * checks its input: an out-of-range body style is replaced with the base style.
 * SOLDIER_BATTLESKILL_INFO keeps a fixed array of skill entries that is created once and then
 * reset or copied in place.
 */
using System;
using Protocol.Plugin.Define;

namespace Protocol.Plugin.Define
{
    public class NrCharBasePart
    {
        public int[] m_nPartUnit;

        public NrCharBasePart()
        {
            m_nPartUnit = new int[(int)eCHAR_BASEPART.BASEPART_COUNT];

            Init();
        }

        public void Init()
        {
            // Only these three entries are written; any other index keeps the zero it got when the
            // array was allocated.
            SetData(eCHAR_BASEPART.BASEPART_HAIR, 0);
            SetData(eCHAR_BASEPART.BASEPART_FACE, 0);
            //기본값 -> 베이스 1
            SetData(eCHAR_BASEPART.BASEPART_BODYSTYLE, 1);
        }

        public void SetData(NrCharBasePart pclinfo)
        {
            // Assumes the source array has at least BASEPART_COUNT entries.
            for (int i = 0; i < (int)eCHAR_BASEPART.BASEPART_COUNT; i++)
                m_nPartUnit[i] = pclinfo.m_nPartUnit[i];

            // 캐릭터 바디스타일 유효성 체크
            // 기획확정된 유효값은 1 ~ 4 이다
            if (m_nPartUnit[(int)eCHAR_BASEPART.BASEPART_BODYSTYLE] <= 0 ||
                m_nPartUnit[(int)eCHAR_BASEPART.BASEPART_BODYSTYLE] >= (int)eCHAR_BASEPART_BODYSTYLE_ID.BASEPART_BODYSTYLE_MAX)
            {
                // Accepted body styles run from 1 up to BODYSTYLE_MAX minus one; for example, a
                // copied value of 0 or of BODYSTYLE_MAX itself becomes BODYSTYLE_BASE.
                SetData(eCHAR_BASEPART.BASEPART_BODYSTYLE, (int)eCHAR_BASEPART_BODYSTYLE_ID.BASEPART_BODYSTYLE_BASE);
            }
        }

        public void SetData(eCHAR_BASEPART ePartID, int _value)
        {
            // Unlike the copy overload, this does not check the value, so it can store any body
            // style.
            m_nPartUnit[(int)ePartID] = _value;
        }

        public int GetData(eCHAR_BASEPART ePartID)
        {
            // The enum value is used directly as the index; a value outside the array throws
            // IndexOutOfRangeException.
            return m_nPartUnit[(int)ePartID];
        }
    }

    public class NrCharEquipPart
    {
        public int[] m_nPartUnit;
        /// <summary>
        /// Parallel to m_nPartUnit: the same enum index gives the unit and its rank.
        /// </summary>
        public byte[] m_nPartRank;

        public NrCharEquipPart()
        {
            m_nPartUnit = new int[(int)eCHAR_EQUIPPART.EQUIPPART_COUNT];
            m_nPartRank = new byte[(int)eCHAR_EQUIPPART.EQUIPPART_COUNT];

            Init();
        }

        public void Init()
        {
            for (int i = 0; i < (int)eCHAR_EQUIPPART.EQUIPPART_COUNT; i++)
            {
                m_nPartUnit[i] = 0;
                m_nPartRank[i] = 0;
            }
        }

        public void SetData(NrCharEquipPart pclinfo)
        {
            for (int i = 0; i < (int)eCHAR_EQUIPPART.EQUIPPART_COUNT; i++)
            {
                m_nPartUnit[i] = pclinfo.m_nPartUnit[i];
                m_nPartRank[i] = pclinfo.m_nPartRank[i];
            }
        }

        public void SetData(eCHAR_EQUIPPART ePartID, int _value)
        {
            // Leaves the stored rank for this part unchanged.
            m_nPartUnit[(int)ePartID] = _value;
        }

        public void SetData(eCHAR_EQUIPPART ePartID, int _value, byte rank)
        {
            m_nPartUnit[(int)ePartID] = _value;
            m_nPartRank[(int)ePartID] = rank;
        }

        public int GetData(eCHAR_EQUIPPART ePartID)
        {
            return m_nPartUnit[(int)ePartID];
        }

        public byte GetRank(eCHAR_EQUIPPART ePartID)
        {
            return m_nPartRank[(int)ePartID];
        }
    }


    public class NrCharPartInfo
    {
        public NrCharBasePart m_kBasePart;
        public NrCharEquipPart m_kEquipPart;

        public NrCharPartInfo()
        {
            m_kBasePart = new NrCharBasePart();
            m_kEquipPart = new NrCharEquipPart();

            Init();
        }

        public void Init()
        {
            m_kBasePart.Init();
            m_kEquipPart.Init();
        }

        /// <summary>
        /// Copies values into this object's own part arrays rather than taking pkInfo's part
        /// objects.
        /// </summary>
        public void Set(NrCharPartInfo pkInfo)
        {
            m_kBasePart.SetData(pkInfo.m_kBasePart);
            m_kEquipPart.SetData(pkInfo.m_kEquipPart);
        }
    }

    public class SOLDIER_BATTLESKILL_INFO
    {
        public long SolID;
        /// <summary>
        /// The array is allocated here, but its entries are created in the constructor before Init
        /// touches them.
        /// </summary>
        public BATTLESKILL_DATA[] BattleSkillData = new BATTLESKILL_DATA[(int)eBATTLE_SKILL_INDEX.MAX_BATTLESKILL_COUNT];

        public SOLDIER_BATTLESKILL_INFO()
        {
            for (int i = 0; i < (int)eBATTLE_SKILL_INDEX.MAX_BATTLESKILL_COUNT; i++)
                BattleSkillData[i] = new BATTLESKILL_DATA();

            Init();
        }

        public void Init()
        {
            // SolID is neither reset here nor copied by Set.
            for (int i = 0; i < (int)eBATTLE_SKILL_INDEX.MAX_BATTLESKILL_COUNT; i++)
                BattleSkillData[i].Init();
        }

        public void Set(SOLDIER_BATTLESKILL_INFO pkBattleSkill)
        {
            for (int i = 0; i < (int)eBATTLE_SKILL_INDEX.MAX_BATTLESKILL_COUNT; i++)
                BattleSkillData[i].Set(ref pkBattleSkill.BattleSkillData[i]);
        }
    }


    public class BABEL_CLEARINFO
    {
        public byte ColumnNum;
        public long ClearInfo;
    }

    public class BABEL_SUBFLOOR_RANKINFO
    {
        public Int16 i16Floor;
        public byte bySubFloor;
        public byte byRank;
        public bool bTreasure;
    }


    public class FRIEND_HELPSOLINFO
    {
        public Int64 i64HelpSolID;
        public Int32 i32SolKind;
        public Int16 iSolLevel;
        public byte bySolGrade;
        public Int32 i32SolFightPower;
    }


    public class HELPSOL_EXPINFO
    {
        public Int64 i64SolID;
        public Int64 i64Exp;
        public Int32 i32UseCount;
    }
}
