/*
 * Reads the achievement table and hands each parsed row to the achievement manager singleton,
 * which this reader's constructor empties first so rows from an earlier load are dropped.
 */
using UnityEngine;
using static ValtaNix.NDataReader;
using TsLibs;

public class NrTable_Achievement : NrTableBase
{
    public NrTable_Achievement(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableAchievementManager>.Instance.Clear_DataValue();
    }

	public override void ParseRowData (Row row)
	{
		Achievement_Data info = new Achievement_Data();
		
		info.SetData (row);

        NrTSingleton<NrTableAchievementManager>.Instance.Set_DataValue(info);
	}
    
}
