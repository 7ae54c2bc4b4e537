/*
 * Loads resource detail rows into a singleton list and finds the group drop item id for a resource
 * type and level. The loader's constructor clears the list, and ParseRowData appends one record
 * per row.
 */
using System.Collections.Generic;
using VALDATEC;
using ValtaNix;
using static ValtaNix.NDataReader;

public class DataWorldResourceDetail : NrTableData
{
	public int		ResourceType;
	public int		ResourceLevel;
	public int		GroupDropItemId;

	/// <summary>
	/// Reads only columns 0, 1 and 3; column 2 is not read.
	/// </summary>
	public override void SetData(Row row)
	{
		row.GetColumn( 0, out ResourceType );
		row.GetColumn( 1, out ResourceLevel );
		row.GetColumn( 3, out GroupDropItemId );
	}
}

public class NrTableWorldResourceDetail : NrTableBase
{
	public NrTableWorldResourceDetail( string filePath ) : base( filePath )
	{
		NrTSingleton< TableWorldResourceDetail >.Instance.Clear();
	}
	
	public override void ParseRowData( Row row )
	{
		DataWorldResourceDetail data = new DataWorldResourceDetail();
		data.SetData( row );

		NrTSingleton< TableWorldResourceDetail >.Instance.AddBaseData( data );
	}
}

public class TableWorldResourceDetail : NrTSingleton< TableWorldResourceDetail >
{
	List< DataWorldResourceDetail > tableData;

	TableWorldResourceDetail()
	{
		tableData = new List< DataWorldResourceDetail >();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	/// <summary>
	/// Null records are dropped silently.
	/// </summary>
	public void AddBaseData( DataWorldResourceDetail baseData )
	{
		if( baseData != null )
		{
			tableData.Add( baseData );
		}
	}

	/// <summary>
	/// Linear scan returning the first row that matches both type and level, so with duplicates the
	/// earliest added wins; a miss is logged and returns -1.
	/// </summary>
	public int GetGroupDropItemId( int type, int level )
	{
		for( int i = 0; i < tableData.Count; i++ )
		{
			if( tableData[ i ].ResourceType == type &&
				tableData[ i ].ResourceLevel == level )
			{
				return tableData[ i ].GroupDropItemId;
			}
		}

		TsLog.Log( "TableWorldResourceDetail::GetGroupDropItemId() 정보를 찾을 수 없습니다. type == " + type + " level == " + level );
		return -1;
	}
}
