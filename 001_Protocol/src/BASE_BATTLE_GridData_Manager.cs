/*
 * Loads battle grid rows from the table at CDefinePath.BattleGridDataURL_AT2 and groups their
 * positions by grid id into NrGridData objects. The base class feeds each row to ParseRowData,
 * which builds a BATTLE_GRID_DATA and passes it to Add. GetIndex then resolves an attack grid type
 * to its grid and asks that grid for indices from a start cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BASE_BATTLE_GridData_Manager : NrTableBase
{
    Dictionary<int, NrGridData> m_dicBattleGrid = new Dictionary<int, NrGridData>();
    private BASE_BATTLE_GridData_Manager(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        
    }

    /// <summary>
    /// Created on the first GetInstance call and reused afterwards.
    /// </summary>
    static BASE_BATTLE_GridData_Manager Instance = null;
    public static BASE_BATTLE_GridData_Manager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new BASE_BATTLE_GridData_Manager(CDefinePath.BattleGridDataURL_AT2);
        }

        return Instance;        
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row dr)
    {
        BATTLE_GRID_DATA info = new BATTLE_GRID_DATA();
        info.SetData(dr);

        Add(info);
    }

    public override void Finish()
	{
    }
    
    public void Add( BATTLE_GRID_DATA kData )
    {
        // Rows sharing a GRID_ID are appended to one grid, so its positions accumulate in row
        // order.
        NrGridData kGrid = GetGrid(kData.GRID_ID);
        if (kGrid == null)
        {
            kGrid = new NrGridData();
            m_dicBattleGrid.Add( kData.GRID_ID, kGrid );
        }
        
        kGrid.InsertData(new Vector2(kData.POS_X, kData.POS_Y));
    }

    public NrGridData GetGrid(int _id)
    {
        if (m_dicBattleGrid.ContainsKey(_id))
        {
            return m_dicBattleGrid[_id];
        }

        return null;
    }

    public int[] GetIndex(Protocol.Plugin.Define.E_ATTACK_GRID_TYPE type, int Start, int xMax, int yMax)
    {       
        Vector2 vec = NrGridData.Convert(Start, xMax);
	
        // The attack grid type's numeric value is used directly as the grid id; an id with no rows
        // makes GetIndex return null.
        NrGridData _gridData = GetGrid((int)type);
        if (_gridData != null)
        {
            return _gridData.GetIndex(vec, xMax, yMax);
        }
        return null;
    }
}
