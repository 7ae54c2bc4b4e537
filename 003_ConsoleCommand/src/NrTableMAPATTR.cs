using ValtaNix;

/// <summary>
/// Map attribute table loader; every parse path hands the data to the MapAttr_Move singleton, which
/// holds the parsed result.
/// </summary>
public class NrTableMAPATTR : NrTableBase
{
	/// <summary>
	/// The base is flagged to read the VALDATEC form from the packed "serialize" file.
	/// </summary>
	public NrTableMAPATTR(string strFilePath) : base(strFilePath,false,false)
	{
		m_bOXNDT			= true;
		m_strPackDataFileName = "serialize";
	}

	public override bool ParseDataFromXML(string strData)
	{
		return MapAttr_Move.GetInstance().ParseDataFromXML(strData);
	}

	// 부모 함수를 오버라이딩 한다.
	public override bool ParseDataFromVALDATEC(NDataReader dr)
	{
		return MapAttr_Move.GetInstance().ParseDataFromVALDATEC(dr);
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		MapAttr_Move.GetInstance().ParseRowData(tsRow);
	}

}
