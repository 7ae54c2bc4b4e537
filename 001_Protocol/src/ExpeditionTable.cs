/*
 * Reads expedition rows into Expedition_Data records and stores them in a singleton list, one per
 * expedition_Unique. Constructing the table object clears the list, and ParseRowData then builds
 * each row and passes it to the manager. Lookups scan the list and return -1 or null when the
 * unique id is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using GAME;

public class Expedition_Data : NrTableData
{
	public int		expedition_Group;	
	public string	lang_IDX = string.Empty;
	public int		expedition_Unique;
	public int		lang_Type;			// 원정 언어타입
	public int		expedition_Grade;	// 원정 난이도
	public int		mon_Kind;			// 몬스터 종류
	public int 		mon_Lv;
	public long 	mon_BattlePoint;
	public long 	reward_Unique1;
	public int 		reward_Num1;
	public long 	reward_Unique2;
	public int 		reward_Num2;
	public long 	reward_Unique3;
	public int 		reward_Num3;
	public long		exp;
	public float 	expedition_Time;
	public float 	expedition_PlayTime;
	public float 	expedition_CoolTime;
	public int 		General_Num;
	
	public Expedition_Data() 
	{
		Init();
	}
	
	public void Init()
	{
		expedition_Group = 0;
		lang_Type = 0;
		lang_IDX = string.Empty;
		
		expedition_Grade = 0;
		expedition_Unique = 0;
		expedition_Grade = 0;
		mon_Kind = 0;
		mon_Lv = 0;
		mon_BattlePoint = 0;
		reward_Unique1 = 0;
		reward_Num1 = 0;
		reward_Unique2 = 0;
		reward_Num2 = 0;
		reward_Unique3 = 0;
		reward_Num3 = 0;
		exp = 0;
		expedition_Time = 0;
		expedition_PlayTime = 0;
		expedition_CoolTime = 0;
		General_Num = 0;
	}
	
	/// <summary>
	/// Columns are mapped by position, and some are passed over. For example, the language index
	/// comes from column 3, grade from 5, monster level from 8 and the first reward id from 10.
	/// Each bare increment skips one column.
	/// </summary>
	public override void SetData(Row row)
	{
		Init();
		int nCnt = 0;
		row.GetColumn(nCnt++, out expedition_Group); 
		row.GetColumn(nCnt++, out expedition_Unique ); 
		row.GetColumn(nCnt++, out lang_Type); 
		row.GetColumn(nCnt++, out lang_IDX); 
		nCnt++;
		row.GetColumn(nCnt++, out expedition_Grade ); 
		row.GetColumn(nCnt++, out mon_Kind);
		nCnt++;
		row.GetColumn(nCnt++, out mon_Lv); 
		row.GetColumn(nCnt++, out mon_BattlePoint); 
		row.GetColumn(nCnt++, out reward_Unique1);
		nCnt++;
		row.GetColumn(nCnt++, out reward_Num1); 
		row.GetColumn(nCnt++, out reward_Unique2);
		nCnt++;
		row.GetColumn(nCnt++, out reward_Num2); 
		row.GetColumn(nCnt++, out reward_Unique3);
		nCnt++;
		row.GetColumn(nCnt++, out reward_Num3);
        row.GetColumn(nCnt++, out exp);
		row.GetColumn(nCnt++, out expedition_Time); 
		row.GetColumn(nCnt++, out expedition_PlayTime); 
		row.GetColumn(nCnt++, out expedition_CoolTime); 
		// These three increments skip columns 23 through 25, so General_Num is read from column
		// 26.
		nCnt++;
		nCnt++;
		nCnt++;
		row.GetColumn(nCnt++, out General_Num); 
	}
}

public class NrTableExpedition : NrTableBase
{
	
	public NrTableExpedition(string a_strFilePath) : base(a_strFilePath, false,DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Runs after the base constructor and empties the manager's list.
		NrTSingleton<NrTableExpeditionManager>.Instance.Clear_DataValue();
	}
	
	public override void ParseRowData(Row row)
	{
		Expedition_Data pData = new Expedition_Data();
		pData.SetData(row);
		NrTSingleton<NrTableExpeditionManager>.Instance.Set_DataValue(pData);
	}
}

public class NrTableExpeditionManager : NrTSingleton<NrTableExpeditionManager>
{
	
	List<Expedition_Data>	listExpeditionData = new List<Expedition_Data>();
	
	NrTableExpeditionManager() {}
	
	public void Clear()
	{
		this.Clear_DataValue();
	}
	
	
	/// <summary>
	/// Null is ignored, and the first record for a given expedition_Unique is kept.
	/// </summary>
	public void Set_DataValue(Expedition_Data _pData)
	{
		if(null == _pData) return;
	
		for(int i=0; i<listExpeditionData.Count; i++)
		{
			if(listExpeditionData[i].expedition_Unique == _pData.expedition_Unique)
				return;
		}
			
		listExpeditionData.Add(_pData);

	}
	
	public void Clear_DataValue() 
	{
		listExpeditionData.Clear();
	}
	
	/// <summary>
	/// Returns a new array each call, so adding or clearing later does not change it, but the
	/// records inside are the same objects the list holds.
	/// </summary>
	public Expedition_Data[] GetExpeditionValue()
	{
		return listExpeditionData.ToArray();
	}
	
	/// <summary>
	/// Returns -1 when the unique id is unknown.
	/// </summary>
	public int GetExpeditionGeneralCount(int expeditionUnique)
	{
		for(int i=0; i<listExpeditionData.Count; i++)
		{
			if(listExpeditionData[i].expedition_Unique == expeditionUnique)
				return listExpeditionData[i].General_Num;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns null when the unique id is unknown.
	/// </summary>
	public Expedition_Data GetExpedition_Data(int expedition_Unique)
	{
		for(int i=0; i<listExpeditionData.Count; i++)
		{
			if(listExpeditionData[i].expedition_Unique == expedition_Unique)
				return listExpeditionData[i];
		}
		return null;
	}
}
