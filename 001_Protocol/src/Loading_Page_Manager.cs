/*
 * This lazily created singleton collects Loading_Page rows appended by NrTable_Loading_Page, in
 * load order. Get_Find_All returns the rows for PLATFORM_SERVER or PLATFORM_PC whose level range
 * contains a given level.
 */
using System;
using System.Collections.Generic;
using ValtaNix;

public class Loading_Page_Manager
{
    //! \brief 정보
    private List<Loading_Page> m_lsCollection;

    public Loading_Page_Manager()
    {
        m_lsCollection = new List<Loading_Page>();
    }

    private static Loading_Page_Manager s_cInstance = null;
    static public Loading_Page_Manager Get_Instance()
    {
        if(s_cInstance == null)
        {
            s_cInstance = new Loading_Page_Manager();
        }

        return s_cInstance;
    }

    /// <summary>
    /// Returns the live list itself, not a copy.
    /// </summary>
    public List<Loading_Page> Get_Collection()
    {
        return m_lsCollection;
    }

    public Int32 Get_Count()
    {
        return m_lsCollection.Count;
    }

    //! \brief 정보 저장
    public void Set_Value(Loading_Page a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// First it keeps rows whose platform is PLATFORM_SERVER or PLATFORM_PC. Then it keeps rows
    /// whose range holds the level, bounds included. For example, MIN 5 and MAX 10 pass levels 5 to
    /// 10, and a 0 to 0 range passes any level.
    /// </summary>
    public Loading_Page[] Get_Find_All(int a_nLevel)
    {
        List<Loading_Page> lsData = m_lsCollection.FindAll(
            delegate (Loading_Page a_cIn)
            {
                if(a_cIn.m_nPlatform == (int)SelectServerScene.PLATFORM_SERVER)
                {
                    return true;
                }
                else if(a_cIn.m_nPlatform == (int)SelectServerScene.PLATFORM_PC)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } );

        lsData = lsData.FindAll(
            delegate (Loading_Page a_cIn)
            {
                if(a_cIn.m_shMin_lv == 0 && a_cIn.m_shMax_lv == 0)
                {
                    return true;
                }

                if(a_nLevel < a_cIn.m_shMin_lv)
                {
                    return false;
                }

                if(a_nLevel > a_cIn.m_shMax_lv)
                {
                    return false;
                }

                return true;
            } );

        return lsData.ToArray();
    }
}
