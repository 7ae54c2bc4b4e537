/*
 * Reads each row of the world monster table into a new WORLD_MONSTER record and stores it in the
 * world monster manager, keyed by MonsterUnique. The record links a monster to its character kind,
 * action point cost, drop and monster group indices, a TK2D image path, three byte flags and four
 * seasonal bundle names.
 */
using static ValtaNix.NDataReader;

public class WORLD_MONSTER : NrTableData
{
    public int      MonsterUnique;
    public int      MonsterKind;
    public int      Need_AP;
    public int      group_drop;
    public int      group_mon;
    public string   imagepath_TK2D = string.Empty;
    public byte     IsFind;
    public byte     IsLevelLimit;
    public byte     IsGuildAttack;

    public string   bundle_Spring = string.Empty;
    public string   bundle_Summer = string.Empty;
    public string   bundle_Autumn = string.Empty;
    public string   bundle_Winter = string.Empty;

    public WORLD_MONSTER()
	{
		Init();
	}

    public void Init()
    {
        MonsterUnique = 0;
        MonsterKind = 0;
        Need_AP = 0;
        group_drop = 0;
        group_mon = 0;
        imagepath_TK2D = string.Empty;
        IsFind = 0;
        IsLevelLimit = 0;
        IsGuildAttack = 0;
        bundle_Spring = string.Empty;
        bundle_Summer = string.Empty;
        bundle_Autumn = string.Empty;
        bundle_Winter = string.Empty;
    }

    public override void SetData(Row tsRow)
    {
        Init();

        // Columns are read by position: 0 MonsterUnique, 2 MonsterKind, 5 Need_AP, 8 group_drop, 9
        // group_mon, 10 imagepath_TK2D, 11 to 13 the IsFind, IsLevelLimit and IsGuildAttack flags,
        // and 14 to 17 the seasonal bundles. Columns 1, 3, 4, 6 and 7 are skipped.
        int icol = 0;
        tsRow.GetColumn(icol++, out MonsterUnique);
        icol++;
        tsRow.GetColumn(icol++, out MonsterKind);
        icol++;
        icol++;
        tsRow.GetColumn(icol++, out Need_AP);
        icol++;
        icol++;
        tsRow.GetColumn(icol++, out group_drop);
        tsRow.GetColumn(icol++, out group_mon);
        tsRow.GetColumn(icol++, out imagepath_TK2D);
        tsRow.GetColumn(icol++, out IsFind);
        tsRow.GetColumn(icol++, out IsLevelLimit);
        tsRow.GetColumn(icol++, out IsGuildAttack);
        tsRow.GetColumn(icol++, out bundle_Spring);
        tsRow.GetColumn(icol++, out bundle_Summer);
        tsRow.GetColumn(icol++, out bundle_Autumn);
        tsRow.GetColumn(icol++, out bundle_Winter);
    }
}

public class NrTableWorldMonster : NrTableBase
{
	public NrTableWorldMonster(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}  		
	
	public override void ParseRowData(Row row)
	{
        WORLD_MONSTER data = new WORLD_MONSTER();
		data.SetData(row);
        
        NrTSingleton<NrTableWorldMonster_Manager>.Instance.SetValue(data);
	}            
}
