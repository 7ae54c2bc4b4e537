/*
 * Reads the battle-point guess table into WORLD_MONSTER_GUESS rows. They are passed through
 * SetGuessValue to the world monster manager rather than to a manager of their own.
 */
using static ValtaNix.NDataReader;

public class WORLD_MONSTER_GUESS : NrTableData
{
    public int      IDX;
    public int      Lang_Type;
    public string   Lang_Idx = string.Empty;
    public float    BattlePoint_Gap;

    public WORLD_MONSTER_GUESS()
    {
        Init();
    }

    public void Init()
    {
        IDX = 0;
        Lang_Type = 0;
        Lang_Idx = string.Empty;
        BattlePoint_Gap = 0.0f;
    }

    public override void SetData(Row tsRow)
    {
        Init();

        // Columns 0 to 3 give IDX, the text language type, the text index and the BattlePoint_Gap
        // upper bound. The manager reads IDX 1 to 5 and compares each battle point against these
        // gaps in order.
        int icol = 0;
        tsRow.GetColumn(icol++, out IDX);
        tsRow.GetColumn(icol++, out Lang_Type);
        tsRow.GetColumn(icol++, out Lang_Idx);
        tsRow.GetColumn(icol++, out BattlePoint_Gap);
    }
}

public class NrTableWorldMonsterGuess : NrTableBase
{
	public NrTableWorldMonsterGuess(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}  		
	
	public override void ParseRowData(Row row)
	{
        WORLD_MONSTER_GUESS data = new WORLD_MONSTER_GUESS();
        data.SetData(row);

		NrTSingleton<NrTableWorldMonster_Manager>.Instance.SetGuessValue(data);
	}            
}
