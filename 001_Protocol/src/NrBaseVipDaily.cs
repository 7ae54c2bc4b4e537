using ValtaNix;

public class NrBaseVipDaily : NrTableBase
{
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------

	/// <summary>
	/// 기본 생성자
	/// </summary>
	/// <param name="filePath"> 테이블 데이터 파일 경로 </param>
	public NrBaseVipDaily(string filePath)
		:base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Clears only the daily list. maxDailyDay is not reset here and keeps the highest day seen
		// so far.
		NrTSingleton<NrTableVipInfo>.Instance.ClearDaily(); // 데이터 Clear
	}	

	// ------------------------------------------------------------
	// Public Method
	// ------------------------------------------------------------
	/// <summary>
	/// 한 줄의 row에 해당하는 데이터를 파싱한다.
	/// this method is called automatically in ParseData()
	/// </summary>
	/// <param name="row"> 한 줄의 row에 해당하는 데이터 </param>
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		NrDataVipDaily data = new NrDataVipDaily();
		data.SetData(row);
		// Stored at index day. Missing days are padded with empty rows whose exp is 0.
		NrTSingleton<NrTableVipInfo>.Instance.AddBaseData(data);
	}
}
