/*
 * Holds one making skill row: skill unique, language type and index, skill type and char kind.
 * Column 3 is never read.
 */
using ValtaNix;
using UnityEngine;

public class MAKING_SKILL : NrTableData
{
    // MAKING_SKILL 스킬인덱스 
    public int m_nSkillUnique;
    // MAKING_SKILL 언어타입
    public int m_nLankType;
    // MAKING_SKILL 언어코드 
    public string m_strLangIndex;

    public byte m_bySkillType;
    public int m_nCharKind;

    public MAKING_SKILL()
    {
        Init();
    }

    public void Init()
    {
        m_nSkillUnique = 0;
        m_nLankType = 0;
        // The language index resets to null, not empty. Skill type and char kind are not reset
        // here, but SetData assigns both.
        m_strLangIndex = null;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        tsRow.GetColumn(0, out m_nSkillUnique);
        tsRow.GetColumn(1, out m_nLankType);
        tsRow.GetColumn(2, out m_strLangIndex);
        // Column 3 is skipped, so skill type comes from column 4 and char kind from column 5.
        tsRow.GetColumn(4, out m_bySkillType);
        tsRow.GetColumn(5, out m_nCharKind);
    }
}
