/*
 * Keeps the dungeon rows from the DUNGEON table in one lazily created instance, indexed both by id
 * and by English name. NrTableDungeon.ParseRowData passes each row to AddData. AddData drops a
 * dungeon when DUNGEON_SECTION_Manager returns limit data for it at section 0; otherwise it keeps
 * the first entry per id and per name. Lookups of unknown ids return null, a fallback name or zero
 * coordinates. World piece textures are written onto the stored DUNGEON objects by a bundle
 * download callback, so texture queries return null until it has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TsBundle;

public class DUNGEON_Manager
{

    /// <summary>
    /// Both tables start empty and are filled only through AddData.
    /// </summary>
    public DUNGEON_Manager() { m_maCollectionName = new Dictionary<string, DUNGEON>(); m_maCollectionIndex = new Dictionary<long, DUNGEON>(); }
    static DUNGEON_Manager s_cInstance = null;

    /// <summary>
    /// 던전 전달인자를 반환하는 함수 (유일자원)
    /// </summary>
    static public DUNGEON_Manager Get_Instance()
    {
        // Created on the first call and then kept; the table loader adds its rows to this same
        // instance.
        if (s_cInstance == null) s_cInstance = new DUNGEON_Manager();
        return s_cInstance;
    }

    static public int Get_CastleID(int mapindex)
    {
        // Integer division drops the last two digits: map index 1203 gives castle 12. C# truncates
        // toward zero, so -105 gives -1.
        return mapindex / 100;
    }

    static public int Get_SectionID(int mapindex)
    {
        // The remainder keeps the last two digits: 1203 gives section 3, so one castle holds
        // sections 0 to 99. For -105 the result is -5.
        return mapindex % 100;
    }

    /// <summary>
    /// 던전 정보 컬렉션을 반환하는 함수
    /// </summary>
    public Dictionary<long, DUNGEON> Get_Collection()
    {
        // Returns the live dictionary, so any change a caller makes affects every later lookup.
        return m_maCollectionIndex;
    }

    /// <summary>
    /// [POP] 던전 영문 이름으로 던전 전달인자를 반환하는 함수
    /// </summary>
    public DUNGEON Get_Castle(string a_strDungeonEnglishName)
    {
        // When a name was skipped as a duplicate in AddData, it resolves to the first dungeon
        // stored under it. A null name throws ArgumentNullException from the dictionary.
        if (m_maCollectionName.ContainsKey(a_strDungeonEnglishName) == true) return m_maCollectionName[a_strDungeonEnglishName];
        return null;
    }

    /// <summary>
    /// [POP] 던전 아이디로 던전 정보를 반환하는 함수
    /// </summary>
    public DUNGEON Get_Castle(int a_nDungeonID)
    {
        // The int id is widened to the long key, so id 7 finds the entry added under DUN_ID 7.
        if (m_maCollectionIndex.ContainsKey(a_nDungeonID) == true) return m_maCollectionIndex[a_nDungeonID];
        return null;
    }

    /// <summary>
    /// 던전 정보 컬렉션 개수를 반환하는 함수
    /// </summary>
    public int Get_Count()
    {
        return m_maCollectionIndex.Count;
    }

    /// <summary>
    /// 던전 정보 컬렉션 인터페이스를 반환하는 함수
    /// </summary>
    public System.Collections.IEnumerable Get_IEnumerable_Value()
    {
        foreach (KeyValuePair<long, DUNGEON> _kValue in m_maCollectionIndex) yield return _kValue.Value;
    }

    /// <summary>
    /// 던전 아이디로 던전 이름을 반환하는 함수
    /// </summary>
    public string Get_Name(int a_nDungeonID)
    {
        DUNGEON _rDungeon = Get_Castle(a_nDungeonID);
        if (_rDungeon != null)
        {
            return NrTSingleton<TableText>.Instance.GetText(_rDungeon.LANG_TYPE, _rDungeon.LANG_IDX);
        }
        else
        {
            // For an unknown id this returns a marker instead of null, e.g. id 42 gives "Not
            // Dungeon ID == 42".
            return "Not Dungeon ID == " + a_nDungeonID.ToString();
        }

    }


    /// <summary>
    /// 다운로드된 번들에서 컬렉션의 월드피스 이미지를 설정함
    /// </summary>
    private void OnDownloadWorldPiece(IDownloadedItem wItem, object obj)
    {
        if (wItem.safeBundle != null)
        {
            AssetBundle wb = wItem.safeBundle;
            foreach (DUNGEON dData in m_maCollectionIndex.Values)
            {
                // A dungeon whose WorldPieceName matches no Texture2D in the bundle keeps its
                // current texture.
                Texture2D tex2d = wb.LoadAsset(dData.WorldPieceName) as Texture2D;

                if (tex2d != null)
                    ((IWorldPiece)dData).Texture = tex2d;
            }
        }
        else
        {
            TsLog.LogError( "worldpiece Download Fail!" );
        }
    }

    /// <summary>
    /// worldpiece의 이미지를 얻어옴
    /// </summary>
    public Texture2D GetWorldPieceTexture(short CastleUnique)
    {
        DUNGEON dData = Get_Castle(CastleUnique);

        if (dData != null)
            if (dData.WorldPieceName != string.Empty)
                if (dData as IWorldPiece != null)
                    return (dData as IWorldPiece).Texture;

        return null;
    }

    /// <summary>
    /// worldpiece의 좌표를 얻어옴
    /// </summary>
    public void GetWorldPiecePos(short CastleUnique, out int x, out int y)
    {
        // Both out values must be set on every path, so an unknown id yields (0, 0).
        x = y = 0;

        DUNGEON dData = Get_Castle(CastleUnique);

        if (dData != null)
        {
            x = dData.WorldPiecePos_X;
            y = dData.WorldPiecePos_Y;
        }
    }

    public void AddData(DUNGEON data)
    {
        // If any limit data exists for section 0, the dungeon is left out of both tables.
        LIMITINFO_MAP _kLimit = DUNGEON_SECTION_Manager.Get_Instance().GetLimitData(data.DUN_ID, 0);

        if (_kLimit == null)
        {
            // A duplicate id or name keeps the entry that was added first.
            if (m_maCollectionIndex.ContainsKey(data.DUN_ID) == false) m_maCollectionIndex.Add(data.DUN_ID, data);
            if (m_maCollectionName.ContainsKey(data.ENG_NAME) == false) m_maCollectionName.Add(data.ENG_NAME, data);
        }
        else
        {
            TsLog.Log("DUNGEON LIMIT SKIP [dun_ID: " + data.DUN_ID + "]");
        }
    }

    Dictionary<string, DUNGEON> m_maCollectionName = null;
    Dictionary<long, DUNGEON> m_maCollectionIndex = null;
}
