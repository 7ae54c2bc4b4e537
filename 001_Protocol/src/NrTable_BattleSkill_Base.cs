/*
 * Turns each battle skill base table row into a BATTLESKILL_BASE record and passes it to the
 * BattleSkill_Manager singleton through SetBattleSkillBase.
 */
using UnityEngine;
using ValtaNix;

// 전투 스킬 테이블 Base정보
public class NrTable_BattleSkill_Base : NrTableBase
{
	public NrTable_BattleSkill_Base() : base(CDefinePath.s_strBattleSkillBaseURL, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{

	}

	public override void ParseRowData(NDataReader.Row dr)
	{
		BATTLESKILL_BASE BaseData = new BATTLESKILL_BASE();
		BaseData.SetData(dr);
		NrTSingleton<BattleSkill_Manager>.Instance.SetBattleSkillBase(BaseData);
	}
}
