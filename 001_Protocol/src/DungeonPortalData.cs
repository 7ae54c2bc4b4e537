using UnityEngine;
using ValtaNix;

/// <summary>
/// One portal row. The portal manager keys it by PORTAL_UNIQUE.
/// </summary>
public class DUNGEON_PORTAL : NrTableData
{
    public int		PORTAL_UNIQUE;				// 지형소환 유니크 : 곧 오브젝트 Unique
    public short	DUN_ID;						// 던전 넘버
    public byte		SEC_ID;						// 섹션 넘버 
    public int		WARP_OBJ_X;					// 워프 오브젝트 좌표X
    public int		WARP_OBJ_Y;					// 워프 오브젝트 좌표Y
    public int		WARP_OBJ_Z;
    public float	WARP_X;						// 던전 입구 좌표X
    public float	WARP_Y;						// 던전 입구 좌표Y
    public short	WARP_LINK_WARP_ID;			// 동일 DB_ID에 포탈이 여러개일 경우 지정해서 연결하는 UNIQUE ID

    public DUNGEON_PORTAL() { Init(); }

    public void Init()
    {
        PORTAL_UNIQUE = 0;
        DUN_ID = 0;
        SEC_ID = 0;
        WARP_OBJ_X = 0;
        WARP_OBJ_Y = 0;
        WARP_OBJ_Z = 0;
        WARP_X = 0.0f;
        WARP_Y = 0.0f;
        WARP_LINK_WARP_ID = 0;
    }
    public bool IsWorldMap()
    {
        // DUN_ID 0 marks a portal on the world map rather than inside a dungeon.
        return DUN_ID == 0;
    }
    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        // Columns 0 to 8 are read in order. Changing the table's column layout means changing
        // these indices.
        tsRow.GetColumn(0, out PORTAL_UNIQUE);
        tsRow.GetColumn(1, out DUN_ID);
        tsRow.GetColumn(2, out SEC_ID);
        tsRow.GetColumn(3, out WARP_OBJ_X);
        tsRow.GetColumn(4, out WARP_OBJ_Y);
        tsRow.GetColumn(5, out WARP_OBJ_Z);
        tsRow.GetColumn(6, out WARP_X);
        tsRow.GetColumn(7, out WARP_Y);
        tsRow.GetColumn(8, out WARP_LINK_WARP_ID);
    }
}


public class NrTableDungeonPortal : NrTableBase
{
    /// <summary>
    /// 초기화
    /// </summary>
    public NrTableDungeonPortal(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Must match the row element name in the portal table file.
        XMLTagName = "DUNGEON_PORTAL";
    }

    /// <summary>
    /// 한줄 데이터를 입력한다.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        DUNGEON_PORTAL _Row = new DUNGEON_PORTAL();
        _Row.SetData(tsRow);

        // A row whose PORTAL_UNIQUE is already present is dropped by AddData.
        DUNGEON_PORTAL_Manager.Get_Instance().AddData(_Row);
    }
}
