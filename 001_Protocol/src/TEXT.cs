using System;
using Object = System.Object;

/// <summary>
/// One text row: column 0 holds the key and column 1 the text.
/// </summary>
public class TEXT
{
	/// <summary>
	/// 텍스트 Index
	/// </summary>
	public string LANG_IDX = string.Empty;

	/// <summary>
	/// 실제 텍스트
	/// </summary>
	public string DATA = string.Empty;

	/// <summary>
	/// 초기화
	/// </summary>
	public TEXT() {  }

	//////////////////////////////////////////////////////////////////////////
	public void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		LANG_IDX = string.Empty;
		DATA = string.Empty;

		tsRow.GetColumn(0, out LANG_IDX);
		tsRow.GetColumn(1, out DATA);
	}
}
