/*
 * This lazily created singleton gathers loading text rows appended by NrTable_Loading_Text and
 * returns them filtered by platform and player level. Separately, the constructor loads a list of
 * tooltip text keys once. GetRandomTooltip resolves those keys to text and picks one at random.
 */
using System;
using System.Collections.Generic;
using ValtaNix;
using UnityEngine;

public class LOADING_TEXT_Manager
{
    //! \brief 정보
    private List<LOADING_TEXT> m_lsCollection;
    /// <summary>
    /// Tooltip keys are taken from the first column of the loadingtooltip data. The list stays
    /// empty if that data is missing or fails to load.
    /// </summary>
    private List<string> m_textKeyList;

    public LOADING_TEXT_Manager()
    {
        m_lsCollection = new List<LOADING_TEXT>();
        m_textKeyList = new List<string>();

        // The keys are loaded only here, so they are read once for the lifetime of the instance.
        SetTextKeyList();
    }

    private static LOADING_TEXT_Manager s_cInstance = null;
    /// <summary>
    /// The first call creates the instance, and later calls return that same object.
    /// </summary>
    public static LOADING_TEXT_Manager Get_Instance()
    {
        if(s_cInstance == null)
        {
            s_cInstance = new LOADING_TEXT_Manager();
        }

        return s_cInstance;
    }

    /// <summary>
    /// Returns the live list, so any change a caller makes is seen by the manager.
    /// </summary>
    public List<LOADING_TEXT> Get_Collection()
    {
        return m_lsCollection;
    }

    public Int32 Get_Count()
    {
        return m_lsCollection.Count;
    }

    //! \brief 정보 저장
    public void Set_Value(LOADING_TEXT a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// Keeps only rows whose platform equals PLATFORM_SERVER or PLATFORM_PC. It then keeps rows
    /// whose range contains the level, bounds included. For example, with MIN 10 and MAX 20, levels
    /// 10, 15 and 20 pass, but 9 and 21 do not.
    /// </summary>
    public LOADING_TEXT[] Get_Find_All(int a_nLevel)
    {
        List<LOADING_TEXT> lsData = m_lsCollection.FindAll(
            delegate (LOADING_TEXT a_cIn)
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
            delegate (LOADING_TEXT a_cIn)
            {
                // Both bounds at zero means the row has no level limit.
                if(a_cIn.MIN_LV == 0 && a_cIn.MAX_LV == 0)
                {
                    return true;
                }

                if(a_nLevel < a_cIn.MIN_LV)
                {
                    return false;
                }

                if(a_nLevel > a_cIn.MAX_LV)
                {
                    return false;
                }

                return true;
            } );

        return lsData.ToArray();
    }

    /// <summary>
    /// Every key is resolved to text on each call. Random.Range with int arguments excludes the
    /// upper bound, so the index runs from 0 to Length - 1.
    /// </summary>
    public string GetRandomTooltip()
    {
        string[] randomTips = new string[m_textKeyList.Count];
        for (int i = 0; i < m_textKeyList.Count; ++i)
        {
            randomTips[i] = NrTSingleton<TableTextBeforePatch>.Instance.GetText(m_textKeyList[i]);
        }

        if(randomTips.Length > 0)
        {
            int rand = UnityEngine.Random.Range(0, randomTips.Length);
            return randomTips[rand];
        }

        // When no tooltip keys were loaded, the fixed text key "144" is used instead.
        return NrTSingleton<TableTextBeforePatch>.Instance.GetText("144");
    }

    private void SetTextKeyList()
    {
        string textBuffer = string.Empty;

        // With a language pack, the text comes from the APK text. Otherwise it is loaded as a
        // TextAsset from Resources.
        if (TsPlatform.UseLangPack)
        {
            textBuffer = NrTSingleton<Language>.Instance.GetAPKText("loadingtooltip");
        }
        else
        {
            string textPath = string.Format("Fenbetix/Korea/Mobile/Valdatec/loadingtooltip");
            TextAsset textAsset = Resources.Load(textPath) as TextAsset;

            if (textAsset != null)
            {
                textBuffer = textAsset.text;
            }
        }

        // With no text, the key list stays empty and GetRandomTooltip falls back to its default
        // key.
        if (string.IsNullOrEmpty(textBuffer))
        {
            return;
        }

        NDataReader rd = new NDataReader();
        if (false == rd.LoadFrom(textBuffer))
        {
            return;
        }

        foreach (NDataReader.Row row in rd)
        {
            m_textKeyList.Add(row.GetColumn(0));
        }
    }
}
