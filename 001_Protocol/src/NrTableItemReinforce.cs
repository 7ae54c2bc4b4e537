/*
 * Loads the reinforce table. Construction empties the reinforce manager, so a reload starts from
 * an empty list, and each parsed row becomes a DataItemReinforce appended to it.
 */
using UnityEngine;
using Row = ValtaNix.NDataReader.Row;
using ICSharpCode.SharpZipLib.Zip;

public class NrTableItemReinforce : NrTableBase
{
	public NrTableItemReinforce(string filePath)
		:base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<ItemReinforceManager>.Instance.Clear();
	}

	public override void ParseRowData (Row row )
	{
		DataItemReinforce _Data = new DataItemReinforce();
		_Data.SetData(row);
		NrTSingleton<ItemReinforceManager>.Instance.AddBaseData(_Data);
	}
}
