/*
 * Groups drop-item records by GroupIDX and keeps each group's entries ordered by IsShow. Rows
 * arrive one at a time through SetValue, which creates a List_Group_Drop_Item the first time a
 * group index appears and appends to that list afterwards. GetData then returns the whole group,
 * or null for an unknown index. The dictionary belongs to the manager instance, so Clear empties
 * every group at once.
 */
using System;
using System.Collections.Generic;

public class List_Group_Drop_Item
{
    private List<GROUP_DROP_ITEMS> m_Drop_Items = new List<GROUP_DROP_ITEMS>();

    public List_Group_Drop_Item()
    {
    }

    public void Add(GROUP_DROP_ITEMS _data)
    {
        m_Drop_Items.Add(_data);

        // The list is re-sorted after every insert, so Get(0) always holds the smallest IsShow.
        // List.Sort is not stable, so entries that share an IsShow value can change their relative
        // order from one insert to the next.
        m_Drop_Items.Sort(delegate(GROUP_DROP_ITEMS _a, GROUP_DROP_ITEMS _b)
            {
                return _a.IsShow.CompareTo(_b.IsShow);
            });
    }

    public int Count()
    {
        return m_Drop_Items.Count;
    }

    public GROUP_DROP_ITEMS Get(int _index)
    {
        // Out-of-range indices return null instead of throwing. This covers negative values and
        // any index on an empty list.
        if (_index >= 0 && _index < Count())
        {
            return m_Drop_Items[_index];
        }
        return null;
    }
}

public class NrTableGroupDropItems_Manager : NrTSingleton<NrTableGroupDropItems_Manager>
{
    private NrTableGroupDropItems_Manager()
    {
    }

    private Dictionary<int, List_Group_Drop_Item> m_GroupDropItems = new Dictionary<int, List_Group_Drop_Item>();
    /// <summary>
    /// Holds the instance of NrTSingleton, the one ParseRowData fills, so Get_Instance returns
    /// the loaded manager.
    /// </summary>
    private static NrTableGroupDropItems_Manager m_cInstance = null;

    public void Clear()
    {
        m_GroupDropItems.Clear();
    }

    public static NrTableGroupDropItems_Manager Get_Instance()
    {
        if (NrTableGroupDropItems_Manager.m_cInstance == null)
        {
            NrTableGroupDropItems_Manager.m_cInstance = NrTSingleton<NrTableGroupDropItems_Manager>.Instance;
        }

        return NrTableGroupDropItems_Manager.m_cInstance;
    }

    public void SetValue(GROUP_DROP_ITEMS _value)
    {
        if (m_GroupDropItems.ContainsKey(_value.GroupIDX) == false)
        {   
            List_Group_Drop_Item temp = new List_Group_Drop_Item();
            temp.Add(_value);
            m_GroupDropItems.Add(_value.GroupIDX, temp);
        }
        else
        {
            m_GroupDropItems[_value.GroupIDX].Add(_value);
        }
    }

    /// <summary>
    /// Returns null for a group index that no loaded row supplied, so callers must check the result
    /// before calling Count or Get.
    /// </summary>
    public List_Group_Drop_Item GetData(int _group_idx)
    {
        if (m_GroupDropItems.ContainsKey(_group_idx))
        {
            return m_GroupDropItems[_group_idx];
        }
        return null;
    }
}
