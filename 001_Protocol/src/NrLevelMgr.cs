/*
 * Stores required experience per grade in 40 sorted lists keyed by level, and tracks the highest
 * level seen for each grade. Initialize must run before Add, Clear or any lookup, because every
 * list slot starts out null. NrLEVEL_EXPTable calls Initialize in its constructor and then Adds
 * each row. The lookups derive the next-level experience, the remaining experience and the level
 * reached for a given total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NrLevelMgr : NrTSingleton<NrLevelMgr>
{
    /// <summary>
    /// The index is the grade, from 0 to 39.
    /// </summary>
    private SortedList<int, LEVEL_EXP>[] m_LevelExpInfo = new SortedList<int, LEVEL_EXP>[40]; // 직업별 레벨 경험치 정보
    private int[] m_level_max = new int[40];

    private NrLevelMgr()
    {
    }

    ~NrLevelMgr()
    {
    }

    /// <summary>
    /// This needs Initialize to have run first, because it calls Clear on each slot.
    /// </summary>
    public void Clear()
    {
        for(int i = 0; i < 40; i++)
        {
            m_LevelExpInfo[i].Clear();
            m_level_max[i] = 0;
        }
    }

    public bool Initialize()
    {
        for(int i = 0; i < 40; i++)
        {
            m_LevelExpInfo[i] = new SortedList<int, LEVEL_EXP>();
            m_level_max[i] = 0;
        }

        return true;
    }

    public bool Add(LEVEL_EXP cLEVEL_EXP)
    {
        int i = cLEVEL_EXP.GRADE;

        // The grade must be 0 to 39 or the array index throws. SortedList.Add throws
        // ArgumentException if the same level is added twice to one grade.
        m_LevelExpInfo[i].Add(cLEVEL_EXP.LEVEL, cLEVEL_EXP);

        // 최대 레벨값 갱신
        if(m_level_max[i] < cLEVEL_EXP.LEVEL)
        {
            m_level_max[i] = cLEVEL_EXP.LEVEL;
        }

        return true;
    }

    //! \brief	특정 level에 해당하는 필요 경험치를 가져온다.
    public long GetExp(int byLevel, int bGrade)
    {
        // Grade 0 and grades of 40 or more return zero, even though slot 0 exists.
        if(bGrade <= 0 || bGrade >= 40)
        {
            return 0;
        }

        if(m_LevelExpInfo[bGrade].ContainsKey(byLevel) == true)
        {
            return m_LevelExpInfo[bGrade][byLevel].EXP;
        }

        return 0L;
    }

    public long GetNextExp(int byLevel, int bGrade)
    {
        if(bGrade > 39)
        {
            bGrade = 39;
        }
        else if(bGrade < 0)
        {
            bGrade = 0;
        }

        // The next level is capped at the grade's max level. If the max is 50, level 49 asks for
        // 50 and level 50 also asks for 50. A grade clamped to 0 above still returns zero from
        // GetExp.
        int byNewLevel = Math.Min(byLevel + 1, m_level_max[bGrade]);
        return GetExp(byNewLevel, bGrade);
    }

    public long GetRamainExp(byte byLevel, short i16Grade, long i64CurExp)
    {
        long i64NextExp = GetNextExp(byLevel, i16Grade);		
        // This is negative when the current experience exceeds the next level's requirement.
        long i64RamainExp = i64NextExp - i64CurExp;
        return i64RamainExp;
    }

    //===============================================================
    /// \n<b>function:</b>\n 넘어갈 레벨의 금액
    //===============================================================
    public long Get_Buy_Money(int a_nLevel)
    {
        return (long)0;
    }

    //! \brief	현재 필요한 경험치보다 더 큰 경험치를 가질 때 레벨업을 해야하는 횟수를 계산한다.
    public int GetAddLevel(int iCurLevel, long lExp, byte byGrade)
    {
        // For example, if the current level is 5 and the experience maps to level 8, the result is
        // 3. A lower mapped level gives 0.
        int i = CalcLevel_By_Exp(lExp, byGrade);
        int j = i - iCurLevel;
        return Math.Max(0, j);
    }

    public int CalcLevel_By_Exp(long _exp, int _grade)
    {
        if(_grade <= 0 || _grade >= 40)
        {
            return 0;
        }

        // Keys are probed from 0 up to Count. For rows at levels 1 to 10, i runs from 0 to 10 and
        // visits each row in level order.
        for(int i = 0; i < m_LevelExpInfo[_grade].Count + 1; i++)
        {
            if(false == m_LevelExpInfo[_grade].ContainsKey(i))
            {
                continue;
            }

            var value = m_LevelExpInfo[_grade][i];
            // With rows at level 1 = 0, level 2 = 100 and level 3 = 250, an experience of 180
            // first falls below level 3's value, so the result is 2. An experience of exactly 100
            // returns 2.
            if(_exp < value.EXP)
            {
                // 현재 Level보다 작다
                return value.LEVEL - 1;
            }
            else if(_exp == value.EXP)
            {
                // Level과 같으면 현재 Level
                return (int)value.LEVEL;
            }
        }

        // Experience beyond every checked row gives the max level; an empty grade gives zero.
        return m_level_max[_grade];
    }

    /// <summary>
    /// There is no range check here, so a grade outside 0 to 39 throws IndexOutOfRangeException.
    /// </summary>
    public int GetMaxLevel(int grade)
    {
        return m_level_max[grade];
    }
}
