public class NrTableBuilding_Government : NrTableBase
{
	public NrTableBuilding_Government( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName = "building_government";
	}

	/// <summary>
	/// 한 줄의 row에 해당하는 데이터를 파싱한다.
	/// this method is called automatically in ParseData()
	/// </summary>
	/// <param name="tsRow"> 한 줄의 row에 해당하는 데이터 </param>
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		Building_Government data = new Building_Government();
		data.SetData( tsRow );
		// Goes to the static manager. A repeated BD_Unique keeps the first row.
		Building_Government_Manager.Get_Instance().AddData(data);
	}
}
