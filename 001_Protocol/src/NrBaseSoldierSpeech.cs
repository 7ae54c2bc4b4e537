using ValtaNix;

public class NrBaseSoldierSpeech : NrTableBase
{
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------
	/// <summary>
	/// 기본 생성자
	/// </summary>
	/// <param name="filePath"> 테이블 데이터 파일 경로 </param>
	public NrBaseSoldierSpeech(string filePath)
		:base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// The singleton outlives this loader. It is emptied before parsing so that reloading the
		// file does not append a second copy of every row.
		NrTSingleton<NrTableSoldierSpeech>.Instance.Clear(); // 데이터 Clear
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
		NrDataSoldierSpeech data = new NrDataSoldierSpeech();

		// 데이터 설정 & 등록
		data.SetData(row);
		// Rows are appended in file order, and GetSpeech returns its matches in that same order.
		NrTSingleton<NrTableSoldierSpeech>.Instance.AddBaseData(data);
	}
}
