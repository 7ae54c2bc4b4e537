/*
 * Singleton list of reinforce recipes, filled by the table loader through AddBaseData and searched
 * linearly by target equipment unique.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemReinforceManager : NrTSingleton<ItemReinforceManager>
{
	private List<DataItemReinforce> tableData;

	private ItemReinforceManager() 
	{
		tableData = new List<DataItemReinforce>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(DataItemReinforce baseData)
	{
		// Null rows are dropped, so the searches never dereference null.
		if (null == baseData)
		{
			return;
		}
		
		tableData.Add(baseData);
	}

	public bool IsReinforcable(long targetEquipUnique)
	{
		for (int i = 0; i < tableData.Count; ++i)
		{
			if (tableData[i].TargetEquipUnique == targetEquipUnique)
			{
				return true;
			}
		}

		return false;
	}

	// ��ȭ ����, ��ȭ�� ��� ������ ����ȴ�.
	public DataItemReinforce GetItemReinforce(long targetEquipUnique)
	{
		// Returns the first matching recipe; with no match it logs the unique and returns null, so
		// callers must handle null.
		for (int i = 0; i < tableData.Count; ++i)
		{
			if (tableData[i].TargetEquipUnique == targetEquipUnique)
			{
				return tableData[i];
			}
		}

		TsLog.Log("ItemReinforceManager::GetItemReinforce() ������ ã�� �� �����ϴ�. targetEquipUnique == " + targetEquipUnique);
		
		return null;
	}
}
