/*
 * Reads per-character gathering presentation rows into BASE_LIFESKILL_INFO and registers each with
 * NrLifeSkillInfo_Manager. Every row holds a character code, an animation name and twenty text
 * index strings, read strictly by column position.
 */
using UnityForms;
using Protocol;

/// <summary>
/// 생산 스킬 정보를 문자열 테이블 참조해 테이블 파싱한다
/// </summary>
public class BASE_LIFESKILL_INFO
{
    /// <summary>
    /// Key under which NrLifeSkillInfo_Manager stores the row; lookups there match it as a
    /// substring of a full character code.
    /// </summary>
    public string CharCode = string.Empty;

    public string AniName = string.Empty;
    
    /// <summary>
    /// Columns 2 to 9 are success/fail text index pairs for four variants in a fixed order: Normal,
    /// Hero, Female, Greed.
    /// </summary>
    public string strLifeSkillNormal_SuccessLang_Idx = string.Empty;                

    public string strLifeSkillNormal_FailLang_Idx = string.Empty;                

    public string strLifeSkillHero_SuccessLang_Idx = string.Empty;                

    public string strLifeSkillHero_FailLang_Idx = string.Empty;                

    public string strLifeSkillFemale_SuccessLang_Idx = string.Empty;                

    public string strLifeSkillFemale_FailLang_Idx = string.Empty;                

    public string strLifeSkillGreed_SuccessLang_Idx = string.Empty;

    public string strLifeSkillGreed_FailLang_Idx = string.Empty;

    /// <summary>
    /// Columns 10 to 21 repeat the same four variants, each as a triple of jackpot, jackpot success
    /// and jackpot fail text indexes.
    /// </summary>
    public string strLifeSkillNormal_jactpotLang_Idx = string.Empty;

    public string strLifeSkillNormal_jp_SuccessLang_Idx = string.Empty;

    public string strLifeSkillNormal_jp_FailLang_Idx = string.Empty;

    public string strLifeSkillHero_jactpotLang_Idx = string.Empty;

    public string strLifeSkillHero_jp_SuccessLang_Idx = string.Empty;

    public string strLifeSkillHero_jp_FailLang_Idx = string.Empty;

    public string strLifeSkillFemale_jactpotLang_Idx = string.Empty;

    public string strLifeSkillFemale_jp_SuccessLang_Idx = string.Empty;

    public string strLifeSkillFemale_jp_FailLang_Idx = string.Empty;

    public string strLifeSkillGreed_jactpotLang_Idx = string.Empty;

    public string strLifeSkillGreed_jp_SuccessLang_Idx = string.Empty;

    public string strLifeSkillGreed_jp_FailLang_Idx = string.Empty;

    public BASE_LIFESKILL_INFO()
    {
    }

    /// <summary>
    /// Each column index must match the table layout exactly; inserting a column in the data shifts
    /// every field after it.
    /// </summary>
    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        tsRow.GetColumn(0, out CharCode);

        tsRow.GetColumn(1, out AniName);

        tsRow.GetColumn(2, out strLifeSkillNormal_SuccessLang_Idx);

        tsRow.GetColumn(3, out strLifeSkillNormal_FailLang_Idx);

        tsRow.GetColumn(4, out strLifeSkillHero_SuccessLang_Idx);

        tsRow.GetColumn(5, out strLifeSkillHero_FailLang_Idx);

        tsRow.GetColumn(6, out strLifeSkillFemale_SuccessLang_Idx);

        tsRow.GetColumn(7, out strLifeSkillFemale_FailLang_Idx);

        tsRow.GetColumn(8, out strLifeSkillGreed_SuccessLang_Idx);

        tsRow.GetColumn(9, out strLifeSkillGreed_FailLang_Idx);

        tsRow.GetColumn(10, out strLifeSkillNormal_jactpotLang_Idx);

        tsRow.GetColumn(11, out strLifeSkillNormal_jp_SuccessLang_Idx);

        tsRow.GetColumn(12, out strLifeSkillNormal_jp_FailLang_Idx);

        tsRow.GetColumn(13, out strLifeSkillHero_jactpotLang_Idx);

        tsRow.GetColumn(14, out strLifeSkillHero_jp_SuccessLang_Idx);

        tsRow.GetColumn(15, out strLifeSkillHero_jp_FailLang_Idx);

        tsRow.GetColumn(16, out strLifeSkillFemale_jactpotLang_Idx);

        tsRow.GetColumn(17, out strLifeSkillFemale_jp_SuccessLang_Idx);

        tsRow.GetColumn(18, out strLifeSkillFemale_jp_FailLang_Idx);

        tsRow.GetColumn(19, out strLifeSkillGreed_jactpotLang_Idx);

        tsRow.GetColumn(20, out strLifeSkillGreed_jp_SuccessLang_Idx);

        tsRow.GetColumn(21, out strLifeSkillGreed_jp_FailLang_Idx);

    }
}

public class NrTableLifeSkillInfo : NrTableBase
{
    public NrTableLifeSkillInfo(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "lifeskillinfo";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        BASE_LIFESKILL_INFO rawData = new BASE_LIFESKILL_INFO();
        rawData.SetData(tsRow);

        // The manager keeps the first row for each CharCode and logs a warning for repeats, so
        // duplicate codes in the table are ignored.
        NrTSingleton<NrLifeSkillInfo_Manager>.Instance.AddLifeSkillInfo(rawData);
    }
}
