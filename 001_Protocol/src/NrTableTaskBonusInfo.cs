using ValtaNix;

public class NrTableTaskBonusInfo : NrTableBase
{
	public NrTableTaskBonusInfo( string strFilePath ) : base( strFilePath , false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "CharacterTask";
	}

	/// <summary>
	/// 한 줄의 row에 해당하는 데이터를 파싱한다.
	/// this method is called automatically in ParseData()
	/// </summary>
	/// <param name="tsRow"> 한 줄의 row에 해당하는 데이터 </param>
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		TaskBonusInfo tbi = new TaskBonusInfo();
		tbi.SetData(tsRow);
		// Rows repeating a task key and grade are dropped. The return value of AddTaskInfo is
		// ignored here.
		NrTSingleton<NrTaskBonusMgr>.Instance.AddTaskInfo(tbi);
	}
}
