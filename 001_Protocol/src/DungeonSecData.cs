/*
 * Defines the dungeon section row and its table loader. The loader builds one row per table line
 * and passes it to DUNGEON_SECTION_Manager.AddData. SetData reads columns by fixed position with
 * gaps: 3, 8, 24 to 26, 30, 31 and 39 to 43 are not read. TERRAIN_PATH_MOBILE is the only value
 * changed after reading; it is replaced by TsPlatform.ConvertToMobileFileName's result.
 */
using ValtaNix;
using System;
using UnityEngine;

public class DUNGEON_SECTION : NrTableData
{
    public short	DUN_ID;						// 던전 넘버
    public int		LANG_TYPE;							// 다국어 지원용
    public string	LANG_IDX = string.Empty;								// 다국어 지원용
    public string	ENG_NAME = string.Empty;								// 던전 섹션 이름
    public byte		SEC_ID;						// 던전 섹션 번호
    public byte		SEC_TYPE;					// 던전 섹션 타입
    public string	SceneariCode = string.Empty;							// 던전 스테이지 Code
    public short	BATTLE_MAP_ID;				// 배틀 맵 아이디
    public byte		SORT_ID;					//섹션 정렬 번호
    public string	TERRAIN_PATH = string.Empty;							// 지형 폴더명
	public string	TERRAIN_PATH_MOBILE = string.Empty;
	public string	MINIMAP_PATH = string.Empty;							// 미니맵 이미지 경로
	public string 	MovePointPath = string.Empty;
	public int		ISFOG;				//0이면 없고, 1이면 있다
	public string	SKYBOX_PATH = string.Empty;							// skybox 경로
	public string	MENUPOPUP = string.Empty;
	/// <summary>
	/// The ambient and fog colours are stored as separate byte channels, each from 0 to 255.
	/// </summary>
	public byte		AMBEIENT_LIGHT_A;		// 주변광 알파
	public byte		AMBEIENT_LIGHT_R;		// 주변광 RGB 색상
	public byte		AMBEIENT_LIGHT_G;
	public byte		AMBEIENT_LIGHT_B;
	public byte		FOG_VALUE_A;		// 포그 알파
	public byte		FOG_VALUE_R;		// 포그 RGB
	public byte		FOG_VALUE_G;
	public byte		FOG_VALUE_B;		// 0~255;
	public float		FOG_DENSITY;		    /// 맵의 Fog 값
	public byte		MINIMAP_VIEW_RATE;	// 미니맵에 표시되는 비율
	public int		IN_CAMERA_VIEW;		    // 0~1;
	public string	DUNGEON_IMAGE = string.Empty;							// 썸네일 이미지 이름
	public short	DUN_SIZE;					// 던전 크기
	/// <summary>
	/// The array is created once per object with five slots, which hold columns 34 to 38 in order.
	/// </summary>
	public int[]	MON_LEVEL = new int[5];		//몬스터별 레벨
    public byte		OX_TYPE;				// + 던전 Type (OX 퀴즈의 경우...)
	public byte		UseMobile;
	public byte		UseWeb;

	public DUNGEON_SECTION() { Init(); }

	public void Init()
	{
		DUN_ID = 0;
		LANG_TYPE = 0;
		LANG_IDX = string.Empty;
		ENG_NAME = string.Empty;
		SEC_ID = 0;
		SEC_TYPE = 0;
		SceneariCode = string.Empty;
		BATTLE_MAP_ID = 0;
		SORT_ID = 0;
		TERRAIN_PATH = string.Empty;
		MINIMAP_PATH = string.Empty;
		MovePointPath = string.Empty;
		ISFOG = 0;
		SKYBOX_PATH = string.Empty;
		MENUPOPUP = string.Empty;
		AMBEIENT_LIGHT_A = 0;	
		AMBEIENT_LIGHT_R = 0;
		AMBEIENT_LIGHT_G = 0;
		AMBEIENT_LIGHT_B = 0;
		FOG_VALUE_A = 0;		
		FOG_VALUE_R = 0;
		FOG_VALUE_G = 0;
		FOG_VALUE_B = 0;
		FOG_DENSITY = 0.0f;
		MINIMAP_VIEW_RATE = 0;
		IN_CAMERA_VIEW = 0;		
		DUNGEON_IMAGE = string.Empty;
		DUN_SIZE = 0;
		OX_TYPE = 0;
		// Init zeroes the existing array in place rather than allocating a new one.
		for( int i = 0 ; i < 5 ; ++i )
			MON_LEVEL[i] = 0;
		
		UseMobile = 0;
		UseWeb = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		// Resetting first means a reused object carries no values from an earlier row.
		Init();
		tsRow.GetColumn(0, out DUN_ID);								
		tsRow.GetColumn(1, out LANG_TYPE);										
		tsRow.GetColumn(2, out LANG_IDX);										
		tsRow.GetColumn(4, out ENG_NAME);										
		tsRow.GetColumn(5, out SEC_ID);								
		tsRow.GetColumn(6, out SEC_TYPE);		
        tsRow.GetColumn(7, out SceneariCode);								
        tsRow.GetColumn(9, out SORT_ID);								
        tsRow.GetColumn(10, out MINIMAP_PATH);	
		tsRow.GetColumn(11, out ISFOG);		
		tsRow.GetColumn(12, out SKYBOX_PATH);
		tsRow.GetColumn(13, out MENUPOPUP);	
		tsRow.GetColumn(14, out AMBEIENT_LIGHT_A);
		tsRow.GetColumn(15, out AMBEIENT_LIGHT_R);
		tsRow.GetColumn(16, out AMBEIENT_LIGHT_G);
		tsRow.GetColumn(17, out AMBEIENT_LIGHT_B);
		tsRow.GetColumn(18, out FOG_VALUE_A);
		tsRow.GetColumn(19, out FOG_VALUE_R);
		tsRow.GetColumn(20, out FOG_VALUE_G);
		tsRow.GetColumn(21, out FOG_VALUE_B);
		tsRow.GetColumn(22, out FOG_DENSITY);
		tsRow.GetColumn(23, out MovePointPath);
		tsRow.GetColumn(27, out MINIMAP_VIEW_RATE);
        tsRow.GetColumn(28, out IN_CAMERA_VIEW);
        tsRow.GetColumn(29, out DUNGEON_IMAGE);
        tsRow.GetColumn(32, out DUN_SIZE); 
		tsRow.GetColumn(33, out OX_TYPE);	
        // Passing an array element as out writes straight into that slot of MON_LEVEL.
        tsRow.GetColumn(34, out MON_LEVEL[0]);    
        tsRow.GetColumn(35, out MON_LEVEL[1]);    
        tsRow.GetColumn(36, out MON_LEVEL[2]);    
        tsRow.GetColumn(37, out MON_LEVEL[3]);    
        tsRow.GetColumn(38, out MON_LEVEL[4]);    
		
		tsRow.GetColumn(44, out UseMobile);
		tsRow.GetColumn(45, out UseWeb);
		tsRow.GetColumn(46, out TERRAIN_PATH_MOBILE);
		// The raw column value is overwritten with the converted file name, so the field never
		// holds the table's text.
		TERRAIN_PATH_MOBILE = TsPlatform.ConvertToMobileFileName( TERRAIN_PATH_MOBILE );
	}
}

/// <summary>
/// 던전 섹션 테이블 관련 클래스
/// </summary>
public class NrTableDungeonSection : NrTableBase
{
    /// <summary>
    /// 초기화
    /// </summary>
    public NrTableDungeonSection(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "DUNGEON_SECTION";
    }

    /// <summary>
    /// 한줄 데이터를 입력한다.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        DUNGEON_SECTION _Row = new DUNGEON_SECTION();
        _Row.SetData(tsRow);

        // Each parsed section goes straight into the shared manager instance.
        DUNGEON_SECTION_Manager.Get_Instance().AddData(_Row);
    }
}
