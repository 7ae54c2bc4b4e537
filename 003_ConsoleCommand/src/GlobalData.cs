/*
 * Small holder classes for session data. One holds a target character's name, level and money; the
 * other holds a Babel Tower soldier placement's person, soldier and kind. Each class's Init method
 * resets all of its fields to empty or zero.
 */
using UnityEngine;

#region NrPetInfo..

public class clTargetCharInfo
{
    public string strCharName = string.Empty;
    public int m_nLevel = 0;
    public long m_lMoney = 0;


    public clTargetCharInfo() { }
    public void Init()
    {
        strCharName = string.Empty;
        m_nLevel = 0;
        m_lMoney = 0;
    }
    public void SetTargetCharInfo(string charname, int level, long money)
    {
        strCharName = charname;
        m_nLevel = level;
        m_lMoney = money;
    }
}

public class SOLDIERBATCH_INFO_BABEL_TOWER
{
    public long nPersonID;
    public long nSolID;
    public int nCharKind;

    public SOLDIERBATCH_INFO_BABEL_TOWER() { }
    public void Init()
    {
        nPersonID = 0;
        nSolID = 0;
        nCharKind = 0;
    }
}
#endregion
