/*
 * Reads each row of the world building table into a new WORLD_ENTHRONE record and stores it in the
 * enthrone manager by World_building_kind. The record carries placement (start coordinates, size
 * and direction), four seasonal bundle names, a TK2D flag, a type that marks catapults, a texture
 * name and a catapult bundle.
 */
using System;
using static ValtaNix.NDataReader;

public class WORLD_ENTHRONE : NrTableData
{
    public int      World_building_kind;         
    public int      TK2D;
    public int      Type;
    public string   bundle_Spring = string.Empty;
    public string   bundle_Summer = string.Empty;
    public string   bundle_Autumn = string.Empty;
    public string   bundle_Winter = string.Empty;
    public string   Texture_name = string.Empty;
    public string   Catapult = string.Empty;

	public int direction;
	public int xStart;
	public int yStart;
	public int size;


    public WORLD_ENTHRONE()
    {
        Init();
    }

    public void Init()
    {
        World_building_kind = 0;
        bundle_Spring = string.Empty;
        bundle_Summer = string.Empty;
        bundle_Autumn = string.Empty;
        bundle_Winter = string.Empty;
        TK2D = 0;
        Type = 0;
        Texture_name = string.Empty;
        Catapult = string.Empty;
    }

    public override void SetData(Row tsRow)
    {
        Init();

        // Columns are read by position: 0 kind, 3 xStart, 4 yStart, 5 size, 6 direction, 8 to 11
        // seasonal bundles, 12 TK2D, 13 Type, 15 Texture_name and 16 Catapult. Columns 1, 2, 7 and
        // 14 are skipped by the bare increments, so any column change in the table shifts every
        // read after it.
        int icol = 0;
        tsRow.GetColumn(icol++, out World_building_kind);
        icol++;
        icol++;
        tsRow.GetColumn(icol++, out xStart);
        tsRow.GetColumn(icol++, out yStart);
        tsRow.GetColumn(icol++, out size);
        tsRow.GetColumn(icol++, out direction);
        icol++;
        tsRow.GetColumn(icol++, out bundle_Spring);
        tsRow.GetColumn(icol++, out bundle_Summer);
        tsRow.GetColumn(icol++, out bundle_Autumn);
        tsRow.GetColumn(icol++, out bundle_Winter);
        tsRow.GetColumn(icol++, out TK2D);
        tsRow.GetColumn(icol++, out Type);
        icol++;
        tsRow.GetColumn(icol++, out Texture_name);
        tsRow.GetColumn(icol++, out Catapult);
    }
}

public class NrTableWorldEnthrone : NrTableBase
{
	public NrTableWorldEnthrone(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
        
	}  		
	
	public override void ParseRowData(Row row)
	{
        WORLD_ENTHRONE data = new WORLD_ENTHRONE();
		data.SetData(row);
        
        NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.SetValue(data);
	}            
}
