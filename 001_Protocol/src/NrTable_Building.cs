/*
 * Holds the building table in memory and answers lookups on it. NrTable_Building turns each row
 * into a Building_Info, which reads 27 columns in a fixed order. Each record is stored in the
 * NrTable_Building_Info_Manager singleton keyed by BD_Unique, and a later row with the same unique
 * replaces the earlier one. Most lookups either index the dictionary or scan its values, and
 * return 0, an empty string, null or "Not Found Name" when nothing matches; GetInfo throws
 * instead. Lookups by group or function return the first match in dictionary enumeration order.
 */
using System.Collections.Generic;

using ValtaNix;

public class Building_Info : NrTableData
{
    /// <summary>
    /// 건물고유번호
    /// </summary>
    public long BD_Unique;

    /// <summary>
    /// 건물이름키  
    /// </summary>
    public int LANG_TYPE;
    public string LANG_IDX = string.Empty;

    /// <summary>
    /// 건물이름
    /// </summary>
    public string ENG_NAME = string.Empty;

    public string BUILDING_NAME = string.Empty;

    /// <summary>
    /// 건물그룹고유번호
    /// </summary>
    public byte GROUP_IDX;

    /// <summary>
    /// 건물기능
    /// </summary>
    public byte FUNCTION_TYPE;

    /// <summary>
    /// 건물레벨
    /// </summary>
    public byte BD_LEVEL;

    /// <summary>
    /// 자원생성시간
    /// </summary>
    public int RETURN_RESOURCE_TIME;

    public int CUTTIME_CNT;

    /// <summary>
    /// 요구아이템
    /// </summary>
    public long[] NEED_ITEM_IDX;

    /// <summary>
    /// 요구아이템 개수
    /// </summary>
    public int[] NEED_ITEM_CNT;

    /// <summary>
    /// 요구 금액
    /// </summary>
    public int NEED_MONEY;

    /// <summary>
    /// 반납아이템
    /// </summary>
    public int RET_ITEM0_IDX;

    /// <summary>
    /// 반납아이템개수
    /// </summary>
    public int RET_ITEM0_CNT;

    /// <summary>
    /// 요구 캐릭터레벨
    /// </summary>
    public int CHAR_LV_CONDITION;

    /// <summary>
    /// 모델패스
    /// </summary>
    public string MODEL_PATH = string.Empty;

    /// <summary>
    /// 아이콘
    /// </summary>
    public string ICON_PATH = string.Empty;
    public short ICON_INDEX = 0;

    public string ICON_PATH_286x234 = string.Empty;

    public int Lang_Type_BuildExplain = 0;
    public string Lang_idx_BuildExplain = string.Empty;

    public int TROOP_MAX;

    public int HARVEST_MAX = 0;

    public int SLOT = 0;


    public Building_Info()
    {
        // Init runs here so the two need-item arrays exist before SetData writes into them.
        Init();
    }

    /// <summary>
    /// Resets every field except ENG_NAME and allocates new two-element need-item arrays. As a
    /// result, SetData starts from defaults; ENG_NAME is overwritten from column 3 anyway.
    /// </summary>
    public void Init()
    {
        BD_Unique = 0;
        LANG_TYPE = 0;
        LANG_IDX = string.Empty;
        BUILDING_NAME = string.Empty;

        GROUP_IDX = 0;
        FUNCTION_TYPE = 0;
        BD_LEVEL = 0;
        RETURN_RESOURCE_TIME = 0;
        CUTTIME_CNT = 0;

        NEED_ITEM_IDX = new long[2];
        NEED_ITEM_CNT = new int[2];

        NEED_MONEY = 0;

        RET_ITEM0_IDX = 0;
        RET_ITEM0_CNT = 0;

        CHAR_LV_CONDITION = 0;

        MODEL_PATH = string.Empty;
        ICON_PATH = string.Empty;
        ICON_INDEX = 0;

        ICON_PATH_286x234 = string.Empty;

        Lang_Type_BuildExplain = 0;
        Lang_idx_BuildExplain = string.Empty;

        TROOP_MAX = 0;
        HARVEST_MAX = 0;
        SLOT = 0;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        // Column layout: 0 is the unique; 1-2 are the name text key; 3 is ENG_NAME; 4 is skipped;
        // 5-9 run from group through CUTTIME_CNT; 10-13 are need-item id/count pairs; 14 is money;
        // 15-16 are the returned item; 17 is the level condition; 18-21 are paths and the icon
        // index; 22-23 are the description key; 24-26 are troop, harvest and slot. Every read
        // advances the index, so inserting a read shifts all later fields.
        int i32Column = 0;

        tsRow.GetColumn(i32Column++, out BD_Unique);
        tsRow.GetColumn(i32Column++, out LANG_TYPE);
        tsRow.GetColumn(i32Column++, out LANG_IDX);
        tsRow.GetColumn(i32Column++, out ENG_NAME);

        // Column 4 is skipped. BUILDING_NAME is instead taken from the text table, using the key
        // from columns 1 and 2.
        ++i32Column;		////BUILDING_NAME

        BUILDING_NAME = NrTSingleton<TableText>.Instance.GetText(LANG_TYPE, LANG_IDX);

        tsRow.GetColumn(i32Column++, out GROUP_IDX);
        tsRow.GetColumn(i32Column++, out FUNCTION_TYPE);
        tsRow.GetColumn(i32Column++, out BD_LEVEL);
        tsRow.GetColumn(i32Column++, out RETURN_RESOURCE_TIME);
        tsRow.GetColumn(i32Column++, out CUTTIME_CNT);
        // Need items alternate id then count: columns 10-11 fill slot 0, and columns 12-13 fill
        // slot 1.
        tsRow.GetColumn(i32Column++, out NEED_ITEM_IDX[0]);
        tsRow.GetColumn(i32Column++, out NEED_ITEM_CNT[0]);
        tsRow.GetColumn(i32Column++, out NEED_ITEM_IDX[1]);
        tsRow.GetColumn(i32Column++, out NEED_ITEM_CNT[1]);
        tsRow.GetColumn(i32Column++, out NEED_MONEY);
        tsRow.GetColumn(i32Column++, out RET_ITEM0_IDX);
        tsRow.GetColumn(i32Column++, out RET_ITEM0_CNT);
        tsRow.GetColumn(i32Column++, out CHAR_LV_CONDITION);
        tsRow.GetColumn(i32Column++, out MODEL_PATH);
        tsRow.GetColumn(i32Column++, out ICON_PATH);
        tsRow.GetColumn(i32Column++, out ICON_INDEX);
        tsRow.GetColumn(i32Column++, out ICON_PATH_286x234);

        // Only the description key is stored here; Get_BuildExplain resolves the text each time it
        // is called.
        tsRow.GetColumn(i32Column++, out Lang_Type_BuildExplain);
        tsRow.GetColumn(i32Column++, out Lang_idx_BuildExplain);

        tsRow.GetColumn(i32Column++, out TROOP_MAX);
        tsRow.GetColumn(i32Column++, out HARVEST_MAX);
        tsRow.GetColumn(i32Column++, out SLOT);
    }
};

public class NrTable_Building : NrTableBase
{
    public NrTable_Building(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "building";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Building_Info info = new Building_Info();
        info.SetData(tsRow);

        // Every parsed row is kept; SetValue decides whether it is added or replaces an existing
        // entry.
        NrTable_Building_Info_Manager.GetInstance().SetValue(info);
    }
}

public class NrTable_Building_Info_Manager : NrTSingleton<NrTable_Building_Info_Manager>
{
    /// <summary>
    /// 생성자
    /// </summary>
    private NrTable_Building_Info_Manager()
    {
        m_diBuildingCollection = new Dictionary<long, Building_Info>();
    }

    /// <summary>
    /// Iteam Collection
    /// </summary>
    private Dictionary<long, Building_Info> m_diBuildingCollection;

    public void Clear()
    {
        m_diBuildingCollection.Clear();
    }

    public static NrTable_Building_Info_Manager GetInstance()
    {
        return NrTSingleton<NrTable_Building_Info_Manager>.Instance;
    }

    /// <summary>
    /// The last row loaded for a given BD_Unique wins. Reading a_cValue.BD_Unique means a null
    /// argument throws.
    /// </summary>
    public void SetValue(Building_Info a_cValue)
    {
        if (m_diBuildingCollection.ContainsKey(a_cValue.BD_Unique))
        {
            m_diBuildingCollection[a_cValue.BD_Unique] = a_cValue;
        }
        else
        {
            m_diBuildingCollection.Add(a_cValue.BD_Unique, a_cValue);
        }
    }

    /// <summary>
    /// The int argument is widened to long to match the dictionary key type.
    /// </summary>
    public bool ContainKey(int idx)
    {
        return m_diBuildingCollection.ContainsKey(idx);
    }

    public Building_Info GetBuildingInfo(long kind)
    {
        if (m_diBuildingCollection.ContainsKey(kind))
        {
            return m_diBuildingCollection[kind];
        }
        return null;
    }


    /// <summary>
    /// FUNCTION_TYPE is a byte promoted to int, so a funcID below 0 or above 255 never matches.
    /// When several buildings share a function, the first in enumeration order is returned; null is
    /// returned when none match.
    /// </summary>
    public Building_Info GetBuildingInfoByFuncID(int funcID)
    {
        foreach (var item in m_diBuildingCollection.Values)
        {
            if( item.FUNCTION_TYPE == funcID)           
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>  건물 그룹 고유 번호를 통해서 같은 종류 건물의 이름을 얻어낸다 </summary>
    public string Get_BuildingName(byte _type)
    {
        // Scans for the first row of the group, so when a group has several rows the result
        // depends on enumeration order. The fallback text here differs from the empty string
        // returned by the long overload. A constant int argument that fits in a byte, such as
        // Get_BuildingName(5), binds to this overload rather than the long one.
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.GROUP_IDX == _type)
            {
                return item.BUILDING_NAME;
            }
        }

        return "Not Found Name";
    }

    /// <summary>
    /// Looks up the unique directly and returns an empty string when it is absent.
    /// </summary>
    public string Get_BuildingName(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique].BUILDING_NAME;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns RETURN_RESOURCE_TIME for the unique, or 0 when it is absent.
    /// </summary>
    public int Get_CoolTime(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique].RETURN_RESOURCE_TIME;
        }
        return 0;
    }

    public long Get_NextBuilding_IDX(long a_lUnique)
    {
        return 0;
    }

    /// <summary> 건물 고유 번호를 통해서 건물 레벨을 알아낸다. </summary>
    public byte Get_Level(long a_lUnique)
    {
        // Scans every entry. Because SetValue keys each entry by its BD_Unique at insertion, this
        // finds the same row a dictionary lookup would, but in linear time.
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.BD_LEVEL;
        }

        return 0;
    }

    /// <summary> 건물 고유 번호를 통해서 건물 종류를 알아낸다. </summary>
    public byte Get_Group_IDX(long a_lUnique)
    {
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.GROUP_IDX;
        }
        return 0;
    }

    /// <summary> 건물 고유 번호를 통해서 오픈시 필요한 캐릭 레벨을 알아낸다. </summary>
    public int Get_CharLV_Conditon(long a_lUnique)
    {
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.CHAR_LV_CONDITION;
        }
        return 0;
    }

    /// <summary>
    /// a_nIndex selects a slot of the two-element arrays, so only 0 and 1 are valid. Other values
    /// throw IndexOutOfRangeException when the unique is found; an unknown unique returns 0 without
    /// the index ever being checked.
    /// </summary>
    public long Get_NeedItemIDX(long a_lUnique, int a_nIndex)
    {
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.NEED_ITEM_IDX[a_nIndex];
        }

        return 0;
    }

    public int Get_NeedItemCNT(long a_lUnique, int a_nIndex)
    {
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.NEED_ITEM_CNT[a_nIndex];
        }

        return 0;
    }

    /// <summary>
    /// Resolves the description text from the stored key on each call; an unknown unique gives an
    /// empty string.
    /// </summary>
    public string Get_BuildExplain(long a_lUnique)
    {
        string Explain = string.Empty;

        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
            {
                Explain = NrTSingleton<TableText>.Instance.GetText(item.Lang_Type_BuildExplain, item.Lang_idx_BuildExplain);
                return Explain;
            }
        }

        return Explain;
    }


    /// <summary> 건물 고유 번호를 통해서 생산 가능한 군사 수를 알아낸다. </summary>
    public long Get_TroopMax(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique].TROOP_MAX;
        }
        return 0;
    }

    /// <summary> 건물 업그레이드시 필요한 비용을 알아낸다. </summary>
    public int Get_NeedMoney(long a_lUnique)
    {
        foreach (Building_Info item in m_diBuildingCollection.Values)
        {
            if (item.BD_Unique == a_lUnique)
                return item.NEED_MONEY;
        }
        return 0;
    }

	public int Get_SlotCount(long a_lUnique)
	{
		foreach (Building_Info item in m_diBuildingCollection.Values)
		{
			if (item.BD_Unique == a_lUnique)
				return item.SLOT;
		}
		return 0;	
	}

	/// <summary>
	/// Returns the largest SLOT among rows whose GROUP_IDX is 31. Starting at 0 means that no such
	/// rows, or only non-positive slots, give 0. Example: slots 2, 5 and 3 give 5. The cast to
	/// short wraps any SLOT above 32767.
	/// </summary>
	public short Get_Stable_MaxSlot()
	{
		short slot = 0;

		foreach (Building_Info item in m_diBuildingCollection.Values)
		{
			if (item.GROUP_IDX == 31 &&
				item.SLOT > slot)
				slot = (short)item.SLOT;
		}


		return slot;
	}

    /// <summary>
    /// Returns the returned-item id widened from int to long, or 0 when the unique is absent.
    /// </summary>
    public long Get_CollectionItem(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique].RET_ITEM0_IDX;
        }
        return 0;
    }

    public int Get_CollectionItem_Num(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique].RET_ITEM0_CNT;
        }
        return 0;
    }

    public Building_Info GetValue(long a_lUnique)
    {
        if (m_diBuildingCollection.ContainsKey(a_lUnique))
        {
            return m_diBuildingCollection[a_lUnique];
        }
        return null;
    }

    public Building_Info GetIdx(long idx)
    {
        if (!m_diBuildingCollection.ContainsKey(idx))
        {
            return null;
        }

        return m_diBuildingCollection[idx];
    }

    /// <summary>
    /// Indexes the dictionary directly, so an absent idx throws KeyNotFoundException. GetValue and
    /// GetIdx return null in that case instead.
    /// </summary>
    public Building_Info GetInfo(long idx)
    {
        return m_diBuildingCollection[idx];
    }

    /// <summary>
    /// The first enumerated row of the group; null when no row has it.
    /// </summary>
    public Building_Info GetInfoByGroupIdx(byte bGroupIdx)
    {
        Building_Info Info = null;

        foreach (var e in m_diBuildingCollection)
        {
            Info = e.Value;

            // Null values are skipped rather than dereferenced.
            if (Info != null)
            {
                if (Info.GROUP_IDX == bGroupIdx)
                {
                    return Info;
                }
            }
        }

        return null;
    }
};
