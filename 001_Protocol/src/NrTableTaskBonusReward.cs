using ValtaNix;

public class NrTableTaskBonusReward : NrTableBase
{
	public NrTableTaskBonusReward( string strFilePath ) : base( strFilePath , false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "charactertask_reward";
	}

	/// <summary>
	/// 한 줄의 row에 해당하는 데이터를 파싱한다.
	/// this method is called automatically in ParseData()
	/// </summary>
	/// <param name="tsRow"> 한 줄의 row에 해당하는 데이터 </param>
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		TaskBonusReward tbi = new TaskBonusReward();
		tbi.SetData( tsRow );
		// A repeated level is ignored. Nothing clears the reward lookup, so rows loaded first
		// stay.
		NrTSingleton<NrTaskBonusMgr>.Instance.AddTaskRewardInfo( tbi );
	}
}
