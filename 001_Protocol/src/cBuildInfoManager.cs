/*
 * Holds BUILDING rows in one lazily created instance, in a Hashtable keyed by BD_IDX boxed as
 * long. Rows come from LoadBin or BuildingAdd, and both keep the first building per index. LoadBin
 * reads a record count, then that many records of length-prefixed strings from building.sxb under
 * the application data path, parsing each string to its field's type. Both paths resolve the
 * display name through TableText. Lookups must pass a long key, because boxed int and boxed long
 * keys do not match.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;

public class cBuildInfoManager
{	
	/// <summary>
	/// Non-generic, so values come back as object and must be cast to BUILDING.
	/// </summary>
	private Hashtable InfoHash = new Hashtable();

	public cBuildInfoManager()
	{
	}
	static cBuildInfoManager Instance = null;
	public static cBuildInfoManager GetInstance()
	{
		if( Instance == null )
		{
			Instance = new cBuildInfoManager();
		}
			
		return Instance;
	}
	public BUILDING GetInfo(long idx)
	{
		// Hashtable's indexer returns null for a missing key, so this also gives null when the
		// index is absent.
		return (BUILDING)InfoHash[idx];
	}
	public BUILDING GetIdx(long idx)
	{
		if( !InfoHash.ContainsKey( idx ) )
			return null;
		
		return (BUILDING)InfoHash[idx];
	}
	public bool ContainKey(int idx)
	{
		// The widening cast is needed: a boxed int 5 is not equal to the boxed long 5 stored as a
		// key, so without it the lookup would fail.
		return InfoHash.ContainsKey( (long)idx );
	}
	
	#region BinaryFile
	public void LoadBin()
	{
		string filename = UnityEngine.Application.dataPath + "/Mobile/SXB/building.sxb";
		
		Stream TestFileStream = File.Open(filename, FileMode.Open);
		// ReadString expects a 7-bit length prefix followed by UTF-16 bytes, so the file must be
		// written with the same encoding.
		BinaryReader TestBinaryReader = new BinaryReader(TestFileStream, System.Text.Encoding.Unicode);

		// The first four bytes hold the record count as a little-endian Int32.
		int num = TestBinaryReader.ReadInt32();
		for(int i = 0; i < num; i++)
		{
			BUILDING data = new BUILDING();
			// Each number is stored as text. A malformed value throws FormatException and stops
			// the load, while records read earlier stay added.
			data.BD_IDX = Int64.Parse(TestBinaryReader.ReadString());
			data.LANG_TYPE = Int32.Parse(TestBinaryReader.ReadString());
			data.LANG_IDX = TestBinaryReader.ReadString();
			data.ENG_NAME = TestBinaryReader.ReadString();
			
			data.GROUP_IDX = Byte.Parse(TestBinaryReader.ReadString());
			data.FUNCTION_TYPE = Byte.Parse(TestBinaryReader.ReadString());
			data.BD_LEVEL = Byte.Parse(TestBinaryReader.ReadString());
			data.MAX_LEVEL = Byte.Parse(TestBinaryReader.ReadString());
			data.SupportTime = Int32.Parse(TestBinaryReader.ReadString());
			data.RETURN_RESOURCE_TIME = Int32.Parse(TestBinaryReader.ReadString());			
			data.NEED_ITEM0_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM0_CNT = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM1_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM1_CNT = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM2_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM2_CNT = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM3_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.NEED_ITEM3_CNT = Int32.Parse(TestBinaryReader.ReadString());	
			data.NEED_MONEY = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM0_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM0_CNT = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM1_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM1_CNT = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM2_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.RET_ITEM2_CNT = Int32.Parse(TestBinaryReader.ReadString());			
			data.REPAIR_ITEM0_IDX = Int32.Parse(TestBinaryReader.ReadString());
			data.REPAIT_ITEM0_CNT = Int32.Parse(TestBinaryReader.ReadString());			
			data.BUILD1_IDX_CONDITION = Int32.Parse(TestBinaryReader.ReadString());
			data.BUILD1_CNT_CONDITION = Byte.Parse(TestBinaryReader.ReadString());
			data.BUILD2_IDX_CONDITION = Int32.Parse(TestBinaryReader.ReadString());
			data.BUILD2_CNT_CONDITION = Byte.Parse(TestBinaryReader.ReadString());
			data.BUILD3_IDX_CONDITION = Int32.Parse(TestBinaryReader.ReadString());
			data.BUILD3_CNT_CONDITION = Byte.Parse(TestBinaryReader.ReadString());			
			data.CHAR_LV_CONDITION = Int32.Parse(TestBinaryReader.ReadString());
			data.ISTEARDOWN = Byte.Parse(TestBinaryReader.ReadString());
			data.TEARDOWNTIME = Int32.Parse(TestBinaryReader.ReadString());			
			data.BUILD_CNT = Byte.Parse(TestBinaryReader.ReadString());
			data.BUILD_TIME = Int32.Parse(TestBinaryReader.ReadString());			
			data.MODEL_PATH = TestBinaryReader.ReadString();			
			data.ICON_PATH = TestBinaryReader.ReadString();
			data.ICON_INDEX = Int16.Parse(TestBinaryReader.ReadString());
			data.ICON_PATH_286x234 = TestBinaryReader.ReadString();
			// The name is resolved once while reading, so it does not follow later text changes.
			data.name = NrTSingleton<TableText>.Instance.GetText(data.LANG_TYPE, data.LANG_IDX);
			
			// For a duplicate BD_IDX, the first record stays stored, but the rest of this record
			// is still read so the stream stays aligned.
			if( !InfoHash.ContainsKey( data.BD_IDX ) )
				InfoHash.Add( data.BD_IDX, data );
			
			// BUILD_STEP is the last field of each record and is set after the insert. The stored
			// entry is the same object, so it still gets this value.
			data.BUILD_STEP = Byte.Parse(TestBinaryReader.ReadString());		
		}
		
		TestBinaryReader.Close();
		TestFileStream.Close();
	}
	#endregion
	
	public void BuildingAdd(BUILDING data)
	{
		// The name is set even when the building is then not stored as a duplicate.
		data.name = NrTSingleton<TableText>.Instance.GetText(data.LANG_TYPE, data.LANG_IDX);
		
		if( !InfoHash.ContainsKey( data.BD_IDX ) )
			InfoHash.Add( data.BD_IDX, data );
	}

	/// <summary>
	/// Matches are checked in Hashtable enumeration order, not file order. When several buildings
	/// share a group, which one is returned is not defined. Null when no building has the group.
	/// </summary>
	public BUILDING GetInfoByGroupIdx(byte bGroupIdx)
	{
		BUILDING tempData = null;
		
		foreach(long key in InfoHash.Keys)
		{
			tempData = (BUILDING)InfoHash[key];
			
			if(tempData != null)
			{
				if(tempData.GROUP_IDX == bGroupIdx)
					return tempData;
			}
		}
		
		return null;
	}
	
	public System.Collections.ICollection GetValues_ICollection()
	{
		// Returns the live values view: later adds show up in it, and adding during enumeration
		// throws InvalidOperationException.
		return InfoHash.Values;
	}
}
