using ValtaNix;

public class NrBaseWorldDeathLandPenalty : NrTableBase
{
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------

	/// <summary>
	/// 기본 생성자
	/// </summary>
	/// <param name="filePath"> 테이블 데이터 파일 경로 </param>
	public NrBaseWorldDeathLandPenalty(string filePath)
		:base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Emptied before parsing so that a reload does not keep zones from the previous load.
		NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.Clear(); // 데이터 Clear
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
		NrDataWorldDeathLandPenalty data = new NrDataWorldDeathLandPenalty();

		// 데이터 설정 & 등록
		data.SetData(row);
		// A row with an existing uniq replaces the earlier zone.
		NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.AddBaseData(data);
	}
}
