/*
 * Keeps achievement rows grouped by kind and returns only those whose package name matches the
 * running app's bundle identifier. NrTable_Achievement clears it on construction and then adds
 * each parsed row through Set_DataValue. The GetList overloads filter either one kind or a range
 * of kinds.
 */
using System;
using System.Collections.Generic;
using TsLibs;
using UnityEngine;

public class NrTableAchievementManager : NrTSingleton<NrTableAchievementManager>
{
    /// <summary>
    /// Kinds 1 through 29 cover castle level achievements; because GetList's range end is
    /// exclusive, passing these two values leaves out kind 29.
    /// </summary>
    public enum eAchievementKind
    {
        AchieveCastleLevelStartIndex = 1,
        AchieveCastleLevelEndIndex = 29,
    }

    public Dictionary<int, List<Achievement_Data>> m_AchievementList = new Dictionary<int, List<Achievement_Data>>();

    private NrTableAchievementManager(){}

    public void Clear()
    {
        Clear_DataValue();
    }

    public void Set_DataValue( Achievement_Data info )
    {
        if(m_AchievementList.ContainsKey(info.i32Kind))
        {
            m_AchievementList[info.i32Kind].Add(info);
        }
        else
        {
            List<Achievement_Data> newList = new List<Achievement_Data>();
            newList.Add(info);
            m_AchievementList.Add(info.i32Kind , newList);
        }

    }

    public List<Achievement_Data> GetList(int i32Kind)
    {
        if(m_AchievementList.ContainsKey(i32Kind))
        {
            // A fresh list is built, so callers changing it do not alter the stored rows.
            List<Achievement_Data> AchievementData = new List<Achievement_Data>();
            for (int i = 0; i < m_AchievementList[i32Kind].Count; ++i)
            {
                // Package names are compared case-insensitively by lowering both sides; rows for
                // any other package are skipped.
                if (Application.bundleIdentifier.ToLower().Equals(m_AchievementList[i32Kind][i].strPackageName.ToLower()))
                {
                    AchievementData.Add(m_AchievementList[i32Kind][i]);
                }
            }
            return AchievementData;
        }
        else
            return new List<Achievement_Data>();
    }

    public List<Achievement_Data> GetList(int i32KindStart, int i32KindEnd)
    {
        List<Achievement_Data> AchievementData = new List<Achievement_Data>();

        // The end bound is exclusive: GetList(1, 3) checks kinds 1 and 2 only.
        for (int i = i32KindStart; i < i32KindEnd;++i)
        {
            if (m_AchievementList.ContainsKey(i))
            {
                for (int j = 0; j < m_AchievementList[i].Count; ++j)
                {
                    if (Application.bundleIdentifier.ToLower().Equals(m_AchievementList[i][j].strPackageName.ToLower()))
                    {
                        AchievementData.Add(m_AchievementList[i][j]);
                    }
                }
            }
        }

        return AchievementData;
    }

    public void Clear_DataValue()
    {
        m_AchievementList.Clear();
    }
}
