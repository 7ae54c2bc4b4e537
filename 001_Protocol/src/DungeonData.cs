/*
 * Defines the DUNGEON row and its table loader. The loader builds one row per table line and hands
 * each row to DUNGEON_Manager. SetData resets every field and then reads the table columns by
 * fixed position. The world piece texture does not come from the table; it is attached later
 * through the IWorldPiece interface.
 */
#define MOBILE_RESOURCE
using UnityEngine;
using ValtaNix;
using TsBundle;

/// <summary>
/// 던전 데이터 정의 클래스
/// </summary>
public class DUNGEON : NrTableData, IWorldPiece
{
	public short DUN_ID;
	public int LANG_TYPE;
	public string LANG_IDX = string.Empty;
	public string ENG_NAME = string.Empty;
	public byte REGION;
	public byte TYPE;
	
	public float POS_X;
	public float POS_Y;

	public float EXIT_X;			// 던전입구(출구) x좌표
	public float EXIT_Y;			// 던전입구(출구) y좌표
	
	public float WORLDMAP_X;		// World map 에서의 위치X, Y
	public float WORLDMAP_Y;
	public short BASE_CASTLE_ID;	        	// 월드 맵 기준 던전ID
	public short SEC_COUNT;			// 던전 안에 존재하는 섹션 수
	
	public string WorldImageType = string.Empty;
	public string WorldPieceName = string.Empty;
	public int WorldPiecePos_X;
	public int WorldPiecePos_Y;
	public int Show_Map;

	/// <summary>
	/// An explicit interface implementation, reachable only through an IWorldPiece cast. Init does
	/// not reset it.
	/// </summary>
	Texture2D IWorldPiece.Texture {set; get;}
	
	public DUNGEON() { Init(); }
	
	public void Init()
	{
		DUN_ID = 0;
		LANG_TYPE = 0;
		LANG_IDX = string.Empty;
		ENG_NAME = string.Empty;
		REGION = 0;
		TYPE = 0;
		
		POS_X = 0.0f;
		POS_Y = 0.0f;
		
		EXIT_X = 0.0f;			
		EXIT_Y = 0.0f;			
		
		WORLDMAP_X = 0.0f;		
		WORLDMAP_Y = 0.0f;
		BASE_CASTLE_ID = 0;        	
		SEC_COUNT = 0;
		WorldImageType = string.Empty;
		WorldPieceName = string.Empty;
		WorldPiecePos_X = 0;
		WorldPiecePos_Y = 0;
		Show_Map = 0;
	}
	
	public override void SetData(NDataReader.Row tsRow)
	{
		Init();
		
		// Columns are read by index, and index 3 is skipped. These numbers must follow the table's
		// column order, or values land in the wrong fields.
		tsRow.GetColumn(0, out DUN_ID);
		tsRow.GetColumn(1, out LANG_TYPE);
		tsRow.GetColumn(2, out LANG_IDX);
		tsRow.GetColumn(4, out ENG_NAME);
		tsRow.GetColumn(5, out REGION);
		tsRow.GetColumn(6, out TYPE);
		tsRow.GetColumn(7, out POS_X);        	
		tsRow.GetColumn(8, out POS_Y);
		tsRow.GetColumn(9, out EXIT_X);
		
		tsRow.GetColumn(10, out EXIT_Y);
		tsRow.GetColumn(11, out WORLDMAP_X);
		tsRow.GetColumn(12, out WORLDMAP_Y);
		tsRow.GetColumn(13, out BASE_CASTLE_ID);
		tsRow.GetColumn(14, out SEC_COUNT);
		tsRow.GetColumn(15, out WorldImageType);
		tsRow.GetColumn(16, out WorldPieceName);
		tsRow.GetColumn(17, out WorldPiecePos_X);
		tsRow.GetColumn(18, out WorldPiecePos_Y);
		tsRow.GetColumn(19, out Show_Map);
	}
}

/// <summary>	
/// 던전 테이블 관련 클래스
/// </summary>	
public class NrTableDungeon : NrTableBase
{	
	/// <summary>	
	/// 초기화	
	/// </summary>	
	public NrTableDungeon(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{	
		XMLTagName 	= "DUNGEON";
	}
	
	/// <summary>	
	/// 한줄 데이터를 입력한다.	
	/// </summary>	
	public override void ParseRowData(NDataReader.Row tsRow)
	{	
		DUNGEON _Row = new DUNGEON();
		_Row.SetData(tsRow);
		
		// The manager may drop this row, so parsing a row does not guarantee it can be looked up
		// later.
		DUNGEON_Manager.Get_Instance().AddData(_Row);
	}
}
