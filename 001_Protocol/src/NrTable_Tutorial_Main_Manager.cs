/*
 * Keeps Tutorial_Main rows in load order and answers queries by linear scan. Get_PageMaxNum counts
 * rows sharing an m_nIdx, Get_Value finds the row for an index and page sort, and Get_IDX maps a
 * dialog ID to a tutorial index.
 */
using System;
using System.Collections.Generic;

public class NrTable_Tutorial_Main_Manager : NrTSingleton<NrTable_Tutorial_Main_Manager> 
{
    private int							m_nTutoIDX = 0;
    private List<Tutorial_Main>			m_lstTutoMain = new List<Tutorial_Main>();

	private NrTable_Tutorial_Main_Manager(){}

    public int TutoIDX
    {
        get { return m_nTutoIDX; }
        set { m_nTutoIDX = value; }
    }

	public void Clear()
    {
    }

	public void Set_Value( Tutorial_Main _value )
	{
		m_lstTutoMain.Add( _value );
	}

    public Tutorial_Main[] Get_Values()
    {
        return m_lstTutoMain.ToArray();
    }

    public int Get_PageMaxNum(int _nidx)
    {
        int _nmax = 0;
        foreach (Tutorial_Main _tablife in m_lstTutoMain)
        {
            if (_tablife.m_nIdx == _nidx)
                ++_nmax;
        }
        return _nmax;
    }

	public Tutorial_Main Get_Value( int _idx, int _PageSort )
	{
		foreach( Tutorial_Main _tablife in m_lstTutoMain )
		{
			if( _tablife.m_nIdx == _idx && _tablife.m_nPageSort == _PageSort )
			{
				return _tablife;
			}
		}
		
		return null;
	}

    /// <summary>
    /// Parses every row's m_strDLG as a G_ID name, so a string naming no member makes Enum.Parse
    /// throw; the last matching row wins and 0 means no match.
    /// </summary>
    public int Get_IDX(G_ID _gid)
    {
        int intidx = 0;

        foreach (Tutorial_Main _tablife in m_lstTutoMain)
        {
            if ((G_ID)Enum.Parse(typeof(G_ID), _tablife.m_strDLG) == _gid)
            {
                intidx = _tablife.m_nIdx;
            }
        }

        return intidx;
    }
}
