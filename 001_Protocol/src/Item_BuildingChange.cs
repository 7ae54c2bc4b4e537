/*
 * Holds, per building index, the item unique indexes that may be used at that building.
 * NrTable_Item_BuildingChange empties the shared Item_BuildingChange_Manager when it is
 * constructed. It then turns each table row into an Item_BuildingChange and registers it with the
 * manager. Callers fetch a building with GetItem and ask IsAbleToUse whether a given item is
 * allowed there. Because the manager is cleared on construction, loading the table again replaces
 * the previous set rather than merging into it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 입장권 사용 할 수 있는 건물 설정! 건물 수정으로 바뀔 수 있습니다.
/// </summary>
public class Item_BuildingChange_Manager : NrTSingleton<Item_BuildingChange_Manager>
{
	/// <summary>
	/// Keyed by _nBuildingIdx, so there is one entry per building.
	/// </summary>
	private Dictionary<int, Item_BuildingChange> _dicBuildingChanges;

	private Item_BuildingChange_Manager()
	{
		_dicBuildingChanges = new Dictionary<int, Item_BuildingChange>();
	}

	public void Clear()
	{
		_dicBuildingChanges.Clear();
	}

	public void AddItem(Item_BuildingChange item)
	{
		// A duplicate building index is logged and dropped, so the first row loaded for that
		// building stays in effect.
		if (_dicBuildingChanges.ContainsKey(item._nBuildingIdx))
		{
			Debug.LogError(" ===================== Item_BuildingChange_Manager -> AddItem() -> Already has existed building idx, " +
				"error idx = " + item._nBuildingIdx);

			return;
		}

		_dicBuildingChanges.Add(item._nBuildingIdx, item);
	}

	public Item_BuildingChange GetItem(int nIdx)
	{
		Item_BuildingChange item = null;

		// On a miss the error is logged and item is still null, so callers must check for null.
		if (!_dicBuildingChanges.TryGetValue(nIdx, out item))
		{
			Debug.LogError(" ===================== Item_BuildingChange_Manager -> GetItem() -> Not exist building idx, " +
				"error idx = " + nIdx);
		}

		return item;
	}
}


public class Item_BuildingChange : NrTableData
{
	/// <summary>
	/// Fixed slot count. SetData reads exactly five item columns into these slots, and PrintItem
	/// indexes all five directly.
	/// </summary>
	private static readonly int MAX_ABLE_ITEM = 5;

	public int _nBuildingIdx; // 건물 인덱스

	public long[]   _lAbleItems;	//아이템 사용 유니크 idx -> 최대 5개만 현재는 사용 가능



	public Item_BuildingChange()
	{
		_lAbleItems = new long[MAX_ABLE_ITEM];
	}



	public void PrintItem()
	{
		Debug.Log(" ======================== Item_BuildingChange -> building idx = " + _nBuildingIdx + 
			" able item idx0 = " + _lAbleItems[0] + 
			" able item idx1 = " + _lAbleItems[1] +
			" able item idx2 = " + _lAbleItems[2] +
			" able item idx3 = " + _lAbleItems[3] +
			" able item idx4 = " + _lAbleItems[4]);
	}

	public bool IsAbleToUse(long lItemUniqueIdx)
	{
		for (int i = 0; i < _lAbleItems.Length; i++)
		{
			// Zero marks an empty slot and is skipped, so a query for 0 never matches. For
			// example, slots {501, 0, 0, 0, 0} accept only 501.
			if (_lAbleItems[i] == 0) continue;

			if (lItemUniqueIdx == _lAbleItems[i])
			{
				return true;
			}
		}

		return false;
	}


	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{		
		int nIndex = 0;

		// Column order: 0 is the building index, and 1 to 5 are the allowed item uniques.
		tsRow.GetColumn(nIndex++, out _nBuildingIdx);
		tsRow.GetColumn(nIndex++, out _lAbleItems[0]);
		tsRow.GetColumn(nIndex++, out _lAbleItems[1]);
		tsRow.GetColumn(nIndex++, out _lAbleItems[2]);
		tsRow.GetColumn(nIndex++, out _lAbleItems[3]);
		tsRow.GetColumn(nIndex++, out _lAbleItems[4]);
	}
}

public class NrTable_Item_BuildingChange : NrTableBase
{
	public NrTable_Item_BuildingChange(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton< Item_BuildingChange_Manager >.Instance.Clear();
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row row )
	{
		Item_BuildingChange item = new Item_BuildingChange();
		item.SetData(row);

		NrTSingleton< Item_BuildingChange_Manager >.Instance.AddItem(item);
	}
}
