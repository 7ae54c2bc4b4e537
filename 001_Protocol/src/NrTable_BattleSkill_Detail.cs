using ValtaNix;

/// <summary>
/// Loads the battle skill levels from CDefinePath.s_strBattleSkillDetailURL into
/// BattleSkill_Manager, as NrTable_BattleSkill_Base loads the skills.
/// </summary>
public class NrTable_BattleSkill_Detail : NrTableBase
{
	public NrTable_BattleSkill_Detail() : base(CDefinePath.s_strBattleSkillDetailURL, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row dr)
	{
		BATTLESKILL_DETAIL DetailData = new BATTLESKILL_DETAIL();
		DetailData.SetData(dr);
		NrTSingleton<BattleSkill_Manager>.Instance.SetBattleSkillDetail(DetailData);
	}
}
