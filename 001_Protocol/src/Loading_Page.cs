/*
 * Holds one loading page row: a text index, a level range, a platform value, language fields and
 * an image file name. SetData reads these in order from columns 0 to 6. Loading_Page_Manager
 * filters these rows; a 0 to 0 level range matches every level.
 */
using ValtaNix;
using System;
using UnityEngine;

public class Loading_Page : NrTableData
{
    // 로딩페이지 인덱스
    public long m_lText_Idx;
    // 로딩페이지 등급 최저제한
    public Int16 m_shMin_lv;
    // 로딩페이지 등급 최고제한 
    public Int16 m_shMax_lv;
    // 로딩페이지 플랫폼
    public int m_nPlatform;
    // 로딩페이지 언어 타입
    public int m_nLang_Type;
    // 로딩페이지 언어코드 
    public string m_strLang_Idx = string.Empty;
    // 로딩페이지 이미지 파일 
    public string m_strPortraitFile = string.Empty;

    public Loading_Page()
    {
        Init();
    }

    public void Init()
    {
        m_lText_Idx = 0L;
        m_shMin_lv = 0;
        m_shMax_lv = 0;
        m_nPlatform = 0;
        m_nLang_Type = 0;
        m_strLang_Idx = string.Empty;
        m_strPortraitFile = string.Empty;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        int nCount = 0;
        tsRow.GetColumn(nCount++, out m_lText_Idx);
        tsRow.GetColumn(nCount++, out m_shMin_lv);
        tsRow.GetColumn(nCount++, out m_shMax_lv);
        tsRow.GetColumn(nCount++, out m_nPlatform);
        tsRow.GetColumn(nCount++, out m_nLang_Type);
        tsRow.GetColumn(nCount++, out m_strLang_Idx);
        tsRow.GetColumn(nCount++, out m_strPortraitFile);
    }
}
