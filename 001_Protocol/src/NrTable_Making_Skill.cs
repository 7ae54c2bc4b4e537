/*
 * Loads the MAKING_SKILL table. Each row is parsed into a MAKING_SKILL and appended to
 * NrTable_Making_Skill_Manager in load order.
 */
using ValtaNix;

public class NrTable_Making_Skill : NrTableBase
{
    //! \brief	생성자
    public NrTable_Making_Skill(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "MAKING_SKILL";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        MAKING_SKILL cmakingSkill = new MAKING_SKILL();
        cmakingSkill.SetData(tsRow);

        NrTSingleton<NrTable_Making_Skill_Manager>.Instance.Set_Value(cmakingSkill);
    }
}
