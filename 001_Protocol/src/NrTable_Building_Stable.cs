/*
 * Holds the stable table. NrTable_Building_Stable turns each row into a Building_Stable and stores
 * it in NrTable_Building_Stable_Manager keyed by IDX; a later row with the same IDX replaces the
 * earlier one. The manager creates and caches its own instance in m_cInstance through Get_Instance
 * rather than using the base class's Instance. Because the loader stores rows through
 * Get_Instance, readers need that same accessor to see them. Lookups take either the IDX key,
 * which uses the dictionary, or an item unique, which scans values for the first row whose
 * Item_Unique matches; both return 0 when nothing matches.
 */
using System.Collections.Generic;
using ValtaNix;

public class Building_Stable : NrTableData
{
    public long	IDX;
    public long	Item_Unique;
    public string	Horse_Bundle = string.Empty;
    public int[] Get_Probability;
    public byte IsNotice;
    public long	Food_Timer;
    public long[] Food_Unique;
    public int[] Food_Num;
    public long GrowPoint;
    public int TrainingMax;

    public Building_Stable()
    {
        Init();
    }

    /// <summary>
    /// Allocates four probability slots and three food id/count slots, so SetData can write to its
    /// fixed indices.
    /// </summary>
    public void Init()
    {
        IDX = 0;
        Item_Unique = 0;

        Get_Probability = new int[4];

        IsNotice = 0;
        Food_Timer = 0;

        Food_Unique = new long[3];
        Food_Num = new int[3];

        GrowPoint = 0;
        TrainingMax = 0;

        Horse_Bundle = string.Empty; 
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        // Column layout: 0 is IDX; 1 is Item_Unique; 2 is skipped; 3-6 are probabilities; 7 is
        // IsNotice; 8 is Food_Timer; 9-14 are food id/count pairs; 15 is GrowPoint; 16 is
        // TrainingMax; 17 is Horse_Bundle.
        int i32Column = 0;

        tsRow.GetColumn(i32Column++, out IDX);
        tsRow.GetColumn(i32Column++, out Item_Unique);
        ++i32Column;
        tsRow.GetColumn(i32Column++, out Get_Probability[0]);
        tsRow.GetColumn(i32Column++, out Get_Probability[1]);
        tsRow.GetColumn(i32Column++, out Get_Probability[2]);
        tsRow.GetColumn(i32Column++, out Get_Probability[3]);
        tsRow.GetColumn(i32Column++, out IsNotice);
        tsRow.GetColumn(i32Column++, out Food_Timer);

        tsRow.GetColumn(i32Column++, out Food_Unique[0]);
        tsRow.GetColumn(i32Column++, out Food_Num[0]);
        tsRow.GetColumn(i32Column++, out Food_Unique[1]);
        tsRow.GetColumn(i32Column++, out Food_Num[1]);
        tsRow.GetColumn(i32Column++, out Food_Unique[2]);
        tsRow.GetColumn(i32Column++, out Food_Num[2]);

        tsRow.GetColumn(i32Column++, out GrowPoint);
        tsRow.GetColumn(i32Column++, out TrainingMax);
        tsRow.GetColumn(i32Column++, out Horse_Bundle);
    }
};

public class NrTable_Building_Stable : NrTableBase
{
	public NrTable_Building_Stable(string a_strFilePath) :
        base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		XMLTagName = "building_Stable";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Building_Stable info = new Building_Stable();
        info.SetData(tsRow);

        NrTable_Building_Stable_Manager.Get_Instance().SetValue(info);
    }
}

public class NrTable_Building_Stable_Manager : NrTSingleton<NrTable_Building_Stable_Manager>
{
    /// <summary>
    /// 생성자
    /// </summary>
    private NrTable_Building_Stable_Manager()
    {
        m_diHorseCollection = new Dictionary<long, Building_Stable>();
    }

    static private NrTable_Building_Stable_Manager m_cInstance = null;

    /// <summary>
    /// Iteam Collection
    /// </summary>
    private Dictionary<long, Building_Stable> m_diHorseCollection;

    public void Clear() 
    {
        m_diHorseCollection.Clear();
    }

    /// <summary>
    /// Creates the instance on the first call and returns the same object afterwards. Clear empties
    /// its dictionary but keeps the instance.
    /// </summary>
    public static NrTable_Building_Stable_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new NrTable_Building_Stable_Manager();
        }
        return m_cInstance;
    }
    /// <summary>
    /// The last row loaded for an IDX wins. Reading IDX from a null argument throws.
    /// </summary>
    public void SetValue(Building_Stable a_cValue)
    {
        if (m_diHorseCollection.ContainsKey(a_cValue.IDX))
        {
            m_diHorseCollection[a_cValue.IDX] = a_cValue;
        }
        else
        {
            m_diHorseCollection.Add(a_cValue.IDX, a_cValue);
        }
    }

    public bool ContainKey(int idx)
    {
        return m_diHorseCollection.ContainsKey(idx);
    }

    public int		Get_ValueCount()
    {
        return m_diHorseCollection.Count;
    }

    public long Get_HorseUnique(long _idx)
    {
        if (m_diHorseCollection.ContainsKey(_idx))
        {
            return m_diHorseCollection[_idx].Item_Unique;
        }

        return 0;
    }

    /// <summary>
    /// Reads probability slot 0; Get_PayProp reads slot 1.
    /// </summary>
    public int Get_FreeProp(long _idx)
    {
        if (m_diHorseCollection.ContainsKey(_idx))
        {
            return m_diHorseCollection[_idx].Get_Probability[0];
        }
        return 0;
    }

    public int Get_PayProp(long _idx)
    {
        if (m_diHorseCollection.ContainsKey(_idx))
        {
            return m_diHorseCollection[_idx].Get_Probability[1];
        }
        return 0;
    }

    /// <summary>
    /// Matches on Item_Unique rather than the IDX key. When several rows share an item unique, only
    /// the first in enumeration order is seen.
    /// </summary>
    public int Get_TrainingMax(long _ItemUnique)
    {
        foreach (Building_Stable item in m_diHorseCollection.Values)
        {
            if (item.Item_Unique == _ItemUnique)
            {
                return item.TrainingMax;
            }
        }

        return 0;
    }

    /// <summary>
    /// _index must be 0, 1 or 2 for the three food slots; a larger value throws
    /// IndexOutOfRangeException once a row matches.
    /// </summary>
    public long Get_FoodUnique(long _ItemUnique, byte _index)
    {
        foreach (Building_Stable item in m_diHorseCollection.Values)
        {
            if (item.Item_Unique == _ItemUnique)
            {
                return item.Food_Unique[_index];
            }
        }
        return 0;
    }

    public int Get_FoodNum(long _ItemUnique, byte _index)
    {
        foreach (Building_Stable item in m_diHorseCollection.Values)
        {
            if (item.Item_Unique == _ItemUnique)
            {
                return item.Food_Num[_index];
            }
        }
        return 0;
    }
};
