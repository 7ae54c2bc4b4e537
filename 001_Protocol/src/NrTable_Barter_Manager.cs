/*
 * Keeps every Barter row in load order, until Clear empties it. Lookups scan the list in that
 * order, so the first matching row wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class NrTable_Barter_Manager : NrTSingleton<NrTable_Barter_Manager>
{
    //! \brief 정보
    private List<Barter> m_lsCollection = new List<Barter>();

    private NrTable_Barter_Manager() { }

    //! \brief 초기화
    public void Clear()
    {
        m_lsCollection.Clear();
    }

    public List<Barter> Get_Collection()
    {
        return m_lsCollection;
    }

    //! \brief 정보 저장
    public void Set_Value(Barter a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// Returns the system item count of the first row with this barter unique, or 0 when no row has
    /// it.
    /// </summary>
    public int Get_System_Item_Num(long a_lBarterUnique)
    {
        for(int i = 0; i < m_lsCollection.Count; ++i)
        {
            if(m_lsCollection[i].m_lBarterUnique == a_lBarterUnique)
            {
                return m_lsCollection[i].m_nSystemItemNum;
            }
        }

        return 0;
    }
}
