using ValtaNix;

public class NrBaseVipDetail : NrTableBase
{
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------

	/// <summary>
	/// 기본 생성자
	/// </summary>
	/// <param name="filePath"> 테이블 데이터 파일 경로 </param>
	public NrBaseVipDetail(string filePath)
		:base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Clears only the detail part, so the daily and level data from the other loaders stay
		// loaded.
		NrTSingleton<NrTableVipInfo>.Instance.ClearDetail(); // 데이터 Clear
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
		// 데이터
		NrDataVipDetail data = new NrDataVipDetail();

		// 데이터 설정 & 등록
		data.SetData(row);
		// Resolves to the NrDataVipDetail overload. A repeated level and funcId pair overwrites
		// the earlier row.
		NrTSingleton<NrTableVipInfo>.Instance.AddBaseData(data);
	}
}
