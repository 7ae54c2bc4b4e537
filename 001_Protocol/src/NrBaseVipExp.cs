using ValtaNix;

public class NrBaseVipExp : NrTableBase
{
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------

	/// <summary>
	/// 기본 생성자
	/// </summary>
	/// <param name="filePath"> 테이블 데이터 파일 경로 </param>
	public NrBaseVipExp(string filePath)
		:base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Clears only the level list. Detail and daily data from the other loaders stay.
		NrTSingleton<NrTableVipInfo>.Instance.ClearExp(); // 데이터 Clear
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
		NrDataVipExp data = new NrDataVipExp();
		data.SetData(row);
		// Stored at index level, so file order does not matter. Missing levels become empty rows
		// with exp 0.
		NrTSingleton<NrTableVipInfo>.Instance.AddBaseData(data);
	}
}
