/*
 * Keeps Game_Guide rows in load order and answers lookups by unique: the type, the talk text, the
 * button text and the balloon text. Each lookup takes the first row with that unique. A missing
 * unique gives 0 or an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

public class NrTable_Game_Guide_Manager : NrTSingleton<NrTable_Game_Guide_Manager>
{
    //! \brief 정보
    private List<Game_Guide> m_lsCollection = new List<Game_Guide>();

    private NrTable_Game_Guide_Manager() { }

    //! \brief 초기화
    public void Clear()
    {
        m_lsCollection.Clear();
    }

    /// <summary>
    /// This is a linear scan. With duplicate uniques, the earliest loaded row is the one returned.
    /// </summary>
    private Game_Guide Get_Value(int a_nUnique)
    {
        for(int i = 0; i < m_lsCollection.Count; ++i)
        {
            if(m_lsCollection[i].m_nUnique == a_nUnique)
            {
                return m_lsCollection[i];
            }
        }

        return null;
    }

    //! \brief 정보 저장
    public void Set_Value(Game_Guide a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    //! \brief	타입을 리턴한다.
    public int Get_Type(int a_nUnique)
    {
        Game_Guide cData = Get_Value(a_nUnique);
        if(cData != null)
        {
            return cData.m_nType;
        }

        return 0;
    }

    //! \brief	해당 게임 타입에 대한 표기 text를 리턴한다.
    public string Get_TalkText(int a_nUnique)
    {
        Game_Guide cData = Get_Value(a_nUnique);
        if(cData != null)
        {
            // The talk and balloon keys go through NrTextMgr.GetTextHelper.
            return NrTSingleton<NrTextMgr>.Instance.GetTextHelper(cData.m_strTalkTextKey);
        }

        return string.Empty;
    }

    public string Get_ButtonText(int a_nUnique)
    {
        Game_Guide cData = Get_Value(a_nUnique);
        if(cData != null)
        {
            // The button key goes through TableText.GetTextByInterface instead of NrTextMgr.
            return NrTSingleton<TableText>.Instance.GetTextByInterface(cData.m_strButtonTextKey);
        }

        return string.Empty;
    }

    //! \brief	해당 게임 타입에 대한 표기 text를 리턴한다.
    public string Get_BaloonTextKey(int a_nUnique)
    {
        Game_Guide cData = Get_Value(a_nUnique);
        if(cData != null)
        {
            return NrTSingleton<NrTextMgr>.Instance.GetTextHelper(cData.m_strBaloonTextKey);
        }

        return string.Empty;
    }
}
