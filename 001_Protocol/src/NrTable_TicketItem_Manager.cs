using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stores ticket detail rows; several rows per ticket unique are expected.
/// </summary>
public class NrTable_TicketItem_Manager : NrTSingleton<NrTable_TicketItem_Manager>
{
    //! \brief 정보
    private List<TicketItem> m_lsCollection = new List<TicketItem>();

    private NrTable_TicketItem_Manager() { }

    //! \brief 초기화
    public void Clear()
    {
        m_lsCollection.Clear();
    }

    //! \brief 정보 저장
    public void Set_Value(TicketItem a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// 교환권 세부아이템 정보를 얻는다
    /// </summary>
    /// <param name="ticketUnique">교환권 고유번호</param>
    /// <returns>교환권 세부아이템 정보</returns>
    public TicketItem[] GetTicketDetail(long ticketUnique)
    {
        // Collects every row for the ticket in load order; an unknown unique gives an empty array,
        // never null.
        List<TicketItem> retItems = new List<TicketItem>();

        foreach (TicketItem item in m_lsCollection)
        {
            if (item.ticketUnique == ticketUnique)
            {
                retItems.Add(item);
            }
        }

        return retItems.ToArray();
    }

    /// <summary>
    /// 교환권 세부아이템 개수를 얻는다
    /// </summary>
    /// <param name="ticketUnique">교환권 고유번호</param>
    /// <returns>교환권 세부 아이템 개수</returns>
    public int GetTicketItemCount(long ticketUnique)
    {
        // Counts with the same match as GetTicketDetail, so it equals that array's length.
        int nCount = 0;
        foreach (TicketItem item in m_lsCollection)
        {
            if (item.ticketUnique == ticketUnique)
            {
                ++nCount;
            }
        }

        return nCount;
    }
}
