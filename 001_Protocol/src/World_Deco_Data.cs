/*
 * Reads each row of the world decoration table into a new WORLD_DECO record and stores it in the
 * decoration manager, which indexes it by DecoUnique.
 */
using static ValtaNix.NDataReader;

public class WORLD_DECO : NrTableData
{
    public int      DecoUnique;
    public string   bundle_Spring = string.Empty;
    public string   bundle_Summer = string.Empty;
    public string   bundle_Autumn = string.Empty;
    public string   bundle_Winter = string.Empty;

    public WORLD_DECO()
	{
		Init();
	}

    public void Init()
    {
        DecoUnique  = 0;
        bundle_Spring = string.Empty;
        bundle_Summer = string.Empty;
        bundle_Autumn = string.Empty;
        bundle_Winter = string.Empty;
    }

    public override void SetData(Row tsRow)
    {
        Init();

        // Column 0 is DecoUnique, columns 1 and 2 are skipped, and columns 3 to 6 hold the spring,
        // summer, autumn and winter bundle names. SetData calls Init first, so every field starts
        // empty before the columns are read.
        int icol = 0;
        tsRow.GetColumn(icol++, out DecoUnique);
        icol++;
        icol++;
        tsRow.GetColumn(icol++, out bundle_Spring);
        tsRow.GetColumn(icol++, out bundle_Summer);
        tsRow.GetColumn(icol++, out bundle_Autumn);
        tsRow.GetColumn(icol++, out bundle_Winter);
    }
}

public class NrTableWorldDeco : NrTableBase
{
	public NrTableWorldDeco(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
        
	}  		
	
	public override void ParseRowData(Row row)
	{
        WORLD_DECO data = new WORLD_DECO();
		data.SetData(row);
        
        NrTSingleton<NrTableWorldDeco_Manager>.Instance.SetValue(data);
	}           
}
