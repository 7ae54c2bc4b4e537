/*
 * Reads life-skill rows into BASE_LIFESKILL objects and hands each to the NrLifeSkill_Manager
 * singleton, which stores them by unique id. The display name is looked up in the text table from
 * the stored language type and index pair.
 */
using UnityForms;
using Protocol;
/// <summary>
/// 생산 스킬 정보를 문자열 테이블 참조해 테이블 파싱한다
/// </summary>

public class BASE_LIFESKILL
{
    public int i32SkillUnique;

    public string strLifeSkillNameLang_Type = string.Empty;

    public string strLifeSkillNameLang_Idx = string.Empty;

    public string strLifeSkillEffect = string.Empty;

    public BASE_LIFESKILL()
    {
    }

    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        tsRow.GetColumn(0, out i32SkillUnique);
        tsRow.GetColumn(1, out strLifeSkillNameLang_Type);
        tsRow.GetColumn(2, out strLifeSkillNameLang_Idx);
        // Column 3 is skipped; the effect string is in column 4.
        tsRow.GetColumn(4, out strLifeSkillEffect);
    }

    public string GetName()
    {
        string result = NrTSingleton<TableText>.Instance.GetText( strLifeSkillNameLang_Type, strLifeSkillNameLang_Idx );
        return result;
    }
}

public class NrTableLifeSkill : NrTableBase
{
    public NrTableLifeSkill(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "lifeskill";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        BASE_LIFESKILL rawData = new BASE_LIFESKILL();
        rawData.SetData(tsRow);

        // The manager keeps the first row for each unique id and only logs a warning for a repeat.
        NrTSingleton<NrLifeSkill_Manager>.Instance.AddLifeSkill(rawData);
    }
}
