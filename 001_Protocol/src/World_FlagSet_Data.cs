/*
 * Reads each row of the world flag-set table into a new WORLD_FLAGSET and appends it to the
 * flag-set manager's list.
 */
using static ValtaNix.NDataReader;

public class WORLD_FLAGSET : NrTableData
{
	public int Point;
	public int X;
	public int Y;
	public int Range_X1;
	public int Range_X2;
	public int Range_Y1;
	public int Range_Y2;
	
	public WORLD_FLAGSET()
	{
		Init();
	}
	
	public void Init()
	{
		Point = 0;
		X = 0;
		Y = 0;
		Range_X1 = 0;
		Range_X2 = 0;
		Range_Y1 = 0;
		Range_Y2 = 0;
	}
	
	public override void SetData(Row tsRow)
	{
		Init();
		
		// Seven consecutive columns, 0 to 6, map to Point, X, Y and the rectangle bounds. The
		// manager treats Range_X1 and Range_Y1 as inclusive and Range_X2 and Range_Y2 as
		// exclusive.
		int icol = 0;
		tsRow.GetColumn(icol++, out Point);
		tsRow.GetColumn(icol++, out X);
		tsRow.GetColumn(icol++, out Y);
		tsRow.GetColumn(icol++, out Range_X1);
		tsRow.GetColumn(icol++, out Range_X2);
		tsRow.GetColumn(icol++, out Range_Y1);
		tsRow.GetColumn(icol++, out Range_Y2);
	}

}


public class NrTableWorld_FlagSet : NrTableBase
{
	public NrTableWorld_FlagSet(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}  
	
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		WORLD_FLAGSET data = new WORLD_FLAGSET();
		data.SetData(row);
        
		NrTSingleton<NrTableWorld_FlagSet_Manager>.Instance.SetValue(data);
	}
}
