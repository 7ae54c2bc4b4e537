/*
 * Parses evolution table rows into EvolutionExp_Data records and keeps them in a singleton list,
 * one record per Grade. Constructing the table object clears the list, and ParseRowData then
 * builds a record from each row and offers it to the manager. Every lookup scans the list in a
 * line and returns -1 when no row matches. Experience values can be read for the given grade or
 * for grade+1. Every cost getter reads the grade+1 row, and every stat getter reads the given
 * grade's row.
 */
using UnityEngine;
using System.Collections.Generic;
using static ValtaNix.NDataReader;

public class EvolutionExp_Data : NrTableData
{
	public int Grade;				//진화도
	public long NeedExp;			//올라가는 경험치의 한계
	public long HaveExp;			//해당 레벨일때 갖고 있어야하는 경험치양
	public int Evolution_Cost ;
	public float Evolution_CMD;
	public float Evolution_STR;
	public float Evolution_INT;
	public float Evolution_POL ;
	public int Evolution_WI_Cost ;
	public int Evolution_SHU_Cost ;
	public int Evolution_WU_Cost ;
	public int Evolution_GUN_Cost ;
	
	
	public EvolutionExp_Data(){
		Init();
	}
	
	public void Init()
	{
		Grade		= 0;
		NeedExp		= 0;
		HaveExp		= 0;
		Evolution_Cost = 0;
		Evolution_CMD = 0;
		Evolution_STR = 0;
		Evolution_INT = 0;
		Evolution_POL = 0;
		Evolution_WI_Cost = 0;
		Evolution_SHU_Cost = 0;
		Evolution_WU_Cost = 0;
		Evolution_GUN_Cost = 0;
	}
	
	/// <summary>
	/// Columns are read by position in field order: 0 Grade, 1 NeedExp, 2 HaveExp, 3
	/// Evolution_Cost, 4 through 7 the four stats, and 8 through 11 the four extra costs.
	/// Reordering these calls would shift every later field.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();
		int i = 0;
		tsRow.GetColumn(i++, out Grade );
		tsRow.GetColumn(i++, out NeedExp);
		tsRow.GetColumn(i++, out HaveExp);
		tsRow.GetColumn(i++, out Evolution_Cost );
		tsRow.GetColumn(i++, out Evolution_CMD );
		tsRow.GetColumn(i++, out Evolution_STR );
		tsRow.GetColumn(i++, out Evolution_INT );
		tsRow.GetColumn(i++, out Evolution_POL );
		tsRow.GetColumn(i++, out Evolution_WI_Cost );
		tsRow.GetColumn(i++, out Evolution_SHU_Cost );
		tsRow.GetColumn(i++, out Evolution_WU_Cost );
		tsRow.GetColumn(i++, out Evolution_GUN_Cost );
		
	}	
	
}

public class NrTableEvolutionExp : NrTableBase
{

	public NrTableEvolutionExp(string a_strFilePath) : base(a_strFilePath, false,DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// This body runs after the base constructor and empties the manager's list, so the rows
		// parsed for this table are the ones kept.
		NrTSingleton<NrTableEvolutionManager>.Instance.Clear_DataValue();
	}
	
	public override void ParseRowData(Row row)
	{
		EvolutionExp_Data pData = new EvolutionExp_Data();
		pData.SetData(row);
		NrTSingleton<NrTableEvolutionManager>.Instance.Set_DataValue(pData);
	}
	
}

public class NrTableEvolutionManager : NrTSingleton<NrTableEvolutionManager>
{
	
	List<EvolutionExp_Data> evolutionExpList = new List<EvolutionExp_Data>();
	
	NrTableEvolutionManager() {}
	
	public void Clear()
	{
		this.Clear_DataValue();
	}
	
	
	/// <summary>
	/// Null is ignored. When two rows share a Grade, the first one stays and the later one is
	/// dropped.
	/// </summary>
	public void Set_DataValue(EvolutionExp_Data _pData)
	{
		if(null == _pData) return;
	
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == _pData.Grade)
				return;
		}
		
		evolutionExpList.Add(_pData);

	}
	
	public void Clear_DataValue() 
	{
		evolutionExpList.Clear();
	}
	
	/// <summary>
	/// -1 signals a missing grade, which keeps it apart from a real value of 0.
	/// </summary>
	public long GetHaveEvolutionExp(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].HaveExp;
		}
		return -1;
	}
	
	/// <summary>
	/// Looks up the next row. For example, grade 3 returns HaveExp of the Grade 4 row, and asking
	/// for the highest grade returns -1.
	/// </summary>
	public long GetHaveEvolutionNextExp(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].HaveExp;
		}
		return -1;
	}
	
	public long GetNeedEvolutionExp(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].NeedExp;
		}
		return -1;
	}
	
	/// <summary>
	/// Reads NeedExp from the grade+1 row, returning -1 when it is missing.
	/// </summary>
	public long GetNeedEvolutionNextExp(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].NeedExp;
		}
		return -1;
	}
	
	/// <summary>
	/// Reads the grade+1 row. For example, grade 2 returns Evolution_Cost from the Grade 3 row, and
	/// the highest grade returns -1.
	/// </summary>
	public int GetEvolutionGoldCost(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].Evolution_Cost;
		}
		return -1;
	}
	
	/// <summary>
	/// The four extra-cost getters that follow use the same grade+1 rule.
	/// </summary>
	public int GetEvolutionMoohonStoneWICost(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].Evolution_WI_Cost;
		}
		return -1;
	}
	
	public int GetEvolutionMoohonStoneSHUCost(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].Evolution_SHU_Cost;
		}
		return -1;
	}
	
	public int GetEvolutionMoohonStoneWUCost(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].Evolution_WU_Cost;
		}
		return -1;
	}
	
	public int GetEvolutionMoohonStoneGUNCost(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == (grade+1))
				return evolutionExpList[i].Evolution_GUN_Cost;
		}
		return -1;
	}
	
	/// <summary>
	/// Unlike the cost getters, the four stat getters read the row for this grade itself, and they
	/// return -1 as a float when it is missing.
	/// </summary>
	public float GetEvolution_CMD(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].Evolution_CMD;
		}
		return -1;
	}
	
	public float GetEvolution_STR(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].Evolution_STR;
		}
		return -1;
	}
	
	public float GetEvolution_INT(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].Evolution_INT;
		}
		return -1;
	}
	
	public float GetEvolution_POL(int grade)
	{
		for(int i=0; i<evolutionExpList.Count; i++)
		{
			if(evolutionExpList[i].Grade == grade)
				return evolutionExpList[i].Evolution_POL;
		}
		return -1;
	}
	
}
