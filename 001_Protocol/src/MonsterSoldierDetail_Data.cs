/*
 * Reads each row of the monster soldier detail table into a new MONSTER_SOLDIER_DETAIL and appends
 * it to the shared detail manager.
 */
using System.Security.Cryptography;
using static ValtaNix.NDataReader;

public class MONSTER_SOLDIER_DETAIL : NrTableData
{
	public int GroupIDX;
	public int SolKInd;
	public int Solnum_Max;

	public MONSTER_SOLDIER_DETAIL()
	{
		Init();
	}

	public void Init()
	{
		GroupIDX = 0;
		SolKInd = 0;
		Solnum_Max = 0;
	}
	
	public override void SetData(Row tsRow)
	{
		Init();
		
		// Three consecutive columns, 0 to 2, map to GroupIDX, SolKInd and Solnum_Max, with no
		// columns skipped.
		int icol = 0;
		tsRow.GetColumn(icol++, out GroupIDX);
		tsRow.GetColumn(icol++, out SolKInd);
		tsRow.GetColumn(icol++, out Solnum_Max);
	}
}

public class NrTableMonsterSoldierDetail : NrTableBase
{
	public NrTableMonsterSoldierDetail(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}
	
	public override void ParseRowData(Row row)
	{
		MONSTER_SOLDIER_DETAIL data = new MONSTER_SOLDIER_DETAIL();
		data.SetData(row);
        
		NrTSingleton<NrTableMonsterSoldierDetail_Manager>.Instance.SetValue(data);
	}            
}
