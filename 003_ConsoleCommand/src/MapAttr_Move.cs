/*
 * Keeps a grid of movement attributes for one map section and answers walkability and
 * nearby-free-cell queries for pathfinding over it. XML text, a binary reader, a table row or a
 * downloaded text bundle each fill m_usMapAttr row by row from a tile string. A second grid of the
 * same shape, m_usMapCharAttr, marks cells blocked by characters, and _SetWideColl fills it after
 * each load. A cell is passable when its character mark is zero and bit 0 of its map attribute is
 * set. The fast path finder is created on the first load and reused afterwards, and the loaded
 * flag controls what lookups return.
 */
using UnityEngine;
using System.Collections;

using NewAStar;
using TsBundle;
using FastAStar;
using TsXmlSerializer;
using ValtaNix;
using Protocol.Plugin.Define;


public class MapAttr_Move : NewAStar.IMapAttr
{
	/// <summary>
	/// Indexed [row, column], that is [y, x]; 0 blocks movement and any other value is the tile
	/// character's code.
	/// </summary>
	ushort[,] m_usMapAttr;
	/// <summary>
	/// Character blocking marks, same shape as m_usMapAttr; a nonzero value blocks the cell
	/// whatever its map attribute is.
	/// </summary>
	ushort[,] m_usMapCharAttr;

	int		m_nDungeonID;
	int		m_nSectionID;

	/// <summary>
	/// False while a parse or download is in progress; SetCharAttr ignores writes and GetPosAttr
	/// reports 1 until it is set.
	/// </summary>
	bool 	m_CompleteLoad = false;
	
	/// <summary>
	/// Set by SetCharAStar and read back by GetCharAStar; nothing else in this class uses it.
	/// </summary>
	TsWeakReference<NrCharBase> m_pChar;

	PathFinderFast		m_kPathFinderFast = null;
	SimpleAStar			m_kSimpleAStar = new SimpleAStar();

	GameObject			ATBRoot;


	private static MapAttr_Move Instance = null;
    /// <summary>
    /// Creates the shared instance on first call, so every caller of GetInstance sees the same
    /// grids.
    /// </summary>
    public static MapAttr_Move GetInstance()
    {
        if (Instance == null)
            Instance = new MapAttr_Move();
        return Instance;
    }

    public int CellSize { get => m_CellSize;  set => m_CellSize = value;}


    /// <summary>
    /// Builds the finder only once, bound to this object, so later loads reuse it with these search
    /// settings and it reads the new grids through this object.
    /// </summary>
    void _MakePathFinder()
	{
		if( null == m_kPathFinderFast )
		{
			m_kPathFinderFast = new PathFinderFast( this );
			m_kPathFinderFast.Diagonals			= true;
			m_kPathFinderFast.SearchLimit		= 3000;
			m_kPathFinderFast.TieBreaker		= true;
			m_kPathFinderFast.HeuristicEstimate	= 5;
		}
	}
	/// <summary>
	/// Defaults of 512 stand until a load replaces them; GetSizeX and GetSizeY report these, not
	/// the array lengths.
	/// </summary>
	int CelMaxWidth = 512;
	int CelMaxHeight = 512;
	int m_CellSize = 4; 	//한셀의 크기

	/// <summary>
	/// Tiles are read in row-major order, so tile[i] is row i / widthcnt, column i % widthcnt: with
	/// widthcnt 3, tile[4] lands at row 1, column 1. The tile string must hold at least widthcnt *
	/// heightcnt characters.
	/// </summary>
	public bool ParseDataFromXML(string strData)
	{
		m_CompleteLoad = false;

		var strContents = strData;

        var contentsType = typeof(MAP_TILEINFO);

        var baseData = (MAP_TILEINFO)NrXmlSerializer.DeserializeObjectFromTextReader(strContents, contentsType);

		m_usMapAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
		m_usMapCharAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
	
		m_nDungeonID = baseData.dun_id;
		m_nSectionID = baseData.sec_id;
		m_CellSize = baseData.cellsize;
	
		int i = 0;

		CelMaxWidth = baseData.widthcnt;
		CelMaxHeight = baseData.heightcnt;
	
		for( int cnt_height = 0 ; cnt_height < baseData.heightcnt ; ++cnt_height)
		{
			for( int cnt_width = 0 ; cnt_width < baseData.widthcnt ; ++cnt_width)
			{
				m_usMapCharAttr[cnt_height,cnt_width] = 0;
				if(baseData.tile[i] == '0')
				{
					m_usMapAttr[cnt_height,cnt_width] = 0;	
				}
				else
				{
					// Convert.ToUInt16 on a char gives its character code, not its digit value:
					// '1' stores 49, whose bit 0 is set, so the cell is passable; '2' stores 50,
					// whose bit 0 is clear, so it is blocked.
					m_usMapAttr[cnt_height,cnt_width] = System.Convert.ToUInt16(baseData.tile[i]);	
				}
	
				++i;
			}
		}

		// The flag must be set before _SetWideColl, because SetCharAttr drops every write while it
		// is false.
		m_CompleteLoad = true;

		_SetWideColl();
		_MakePathFinder();
		
		return true;
	}

	/// <summary>
	/// Both sides use GetPower2 of the larger dimension, so the grid is square. Cells outside the
	/// parsed tiles keep 0 and are therefore blocked.
	/// </summary>
	void ExtendMapWithPower2(int si32Width, int si32Height)
	{
		int si32MaxCount = System.Math.Max(si32Width, si32Height);

		int si32_Width = NrUtil.GetPower2(si32MaxCount);
		int si32_Height = NrUtil.GetPower2(si32MaxCount);

		m_usMapAttr = new ushort[si32_Height, si32_Width];
		m_usMapCharAttr = new ushort[si32_Height, si32_Width];

		for (int cnt_height = 0; cnt_height < si32_Height; ++cnt_height)
		{
			for (int cnt_width = 0; cnt_width < si32_Width; ++cnt_width)
			{
				m_usMapCharAttr[cnt_height, cnt_width] = 0;
				// 입력된 범위를 벗어난 곳은 모두 이동불가능으로 만든다.
				m_usMapAttr[cnt_height, cnt_width] = 0;
			}
		}
	}


	/// <summary>
	/// Unlike the other loaders, the grids and CelMaxWidth and CelMaxHeight here take the padded
	/// square size, and the tile loop fills only the widthcnt by heightcnt corner.
	/// </summary>
	public bool ParseDataFromVALDATEC(NDataReader dr)
	{
		MAP_TILEINFO baseData = new MAP_TILEINFO();
		
		baseData.ReadFrom(dr);

		ExtendMapWithPower2(baseData.widthcnt, baseData.heightcnt);

		m_nDungeonID = baseData.dun_id;
		m_nSectionID = baseData.sec_id;
		m_CellSize = baseData.cellsize;
		
		int i = 0;
		
		CelMaxWidth = NrUtil.GetPower2(System.Math.Max(baseData.widthcnt, baseData.heightcnt));

		CelMaxHeight = NrUtil.GetPower2(System.Math.Max(baseData.widthcnt, baseData.heightcnt));
		
		for (int cnt_height = 0; cnt_height < baseData.heightcnt; ++cnt_height)
		{
			for (int cnt_width = 0; cnt_width < baseData.widthcnt; ++cnt_width)
			{
				m_usMapCharAttr[cnt_height, cnt_width] = 0;
				if (baseData.tile[i] == '0')
				{
					m_usMapAttr[cnt_height, cnt_width] = 0;
				}
				else
				{
					m_usMapAttr[cnt_height, cnt_width] = System.Convert.ToUInt16(baseData.tile[i]);
				}
				
				++i;
			}
		}
		
		m_CompleteLoad = true;
		
		_SetWideColl();
		_MakePathFinder();
		
		return true;
	}

	/// <summary>
	/// Same parse as ParseDataFromXML, but the data comes from a table row and nothing is returned.
	/// </summary>
	public void ParseRowData(NDataReader.Row tsRow)
	{
		MAP_TILEINFO baseData = new MAP_TILEINFO();
		
		baseData.SetData(tsRow);

		m_usMapAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
		m_usMapCharAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
		
		m_nDungeonID = baseData.dun_id;
		m_nSectionID = baseData.sec_id;
		m_CellSize = baseData.cellsize;
		
		int i = 0;
		
		CelMaxWidth = baseData.widthcnt;
		CelMaxHeight = baseData.heightcnt;
		
		for( int cnt_height = 0 ; cnt_height < baseData.heightcnt ; ++cnt_height)
		{
			for( int cnt_width = 0 ; cnt_width < baseData.widthcnt ; ++cnt_width)
			{
				m_usMapCharAttr[cnt_height,cnt_width] = 0;
				if(baseData.tile[i] == '0')
				{
					m_usMapAttr[cnt_height,cnt_width] = 0;	
				}
				else
				{
					m_usMapAttr[cnt_height,cnt_width] = System.Convert.ToUInt16(baseData.tile[i]);	
				}
				
				++i;
			}
		}
		
		m_CompleteLoad = true;
		
		_SetWideColl();
		_MakePathFinder();
	}
	
	
	/// <summary>
	/// On success this parses like ParseDataFromXML. On failure the grids are left as they were.
	/// </summary>
	void _DownlaodCompleteCallbak(IDownloadedItem wItem, System.Object obj)
	{
		if (wItem.isSuccess)
		{
			TsLog.Log("WWW LOAD " + wItem.assetPath + "S: " + wItem.safeString);
			var strContents = wItem.safeString;
			
			var contentsType = typeof(global::Protocol.Plugin.Define.MAP_TILEINFO);
			
			TsLog.Log (" World MapAttr Load Complete ");

			TsLog.Log("WWW LOAD " + wItem.assetPath + "S: " + wItem.safeString);
			MAP_TILEINFO baseData = (MAP_TILEINFO)NrXmlSerializer.DeserializeObjectFromTextReader(strContents, contentsType);
			m_usMapCharAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
			
			m_usMapAttr = new ushort[ baseData.heightcnt , baseData.widthcnt ];
			
			m_nDungeonID = baseData.dun_id;
			m_nSectionID = baseData.sec_id;
			m_CellSize = baseData.cellsize;
			
			int i = 0;
			
			CelMaxWidth = baseData.widthcnt;
			CelMaxHeight = baseData.heightcnt;
			
			for( int cnt_height = 0 ; cnt_height < baseData.heightcnt ; ++cnt_height)
			{
				for( int cnt_width = 0 ; cnt_width < baseData.widthcnt ; ++cnt_width)
				{
					if(baseData.tile[i] == '0')
					{
						m_usMapAttr[cnt_height,cnt_width] = 0;	
					}
					else
					{
						m_usMapAttr[cnt_height,cnt_width] = System.Convert.ToUInt16(baseData.tile[i]);	
					}
					
					++i;
				}
			}
			
			m_CompleteLoad = true;

			_SetWideColl();
			_MakePathFinder();
		}
		else
		{
			TsLog.Log("WWWInfo.error => {0}", this.GetType());
		}
		
		// Set on both branches so that the Load coroutine's wait loop ends even when the download
		// fails.
		m_CompleteLoad = true;
	}
	
	/// <summary>
	/// Coroutine: it ends at once when no bundle item is obtained. Otherwise it clears the flag,
	/// requests the download and yields each frame until the callback sets the flag.
	/// </summary>
	public IEnumerator Load( string _URLPath )
	{
		TsLog.Log(" WWW LOAD " + _URLPath + " time " + Time.time);
		
		var item = TsBundle.Holder.TryGetOrCreateBundle( _URLPath);
		if (null == item) yield break;
		
		item.SetItemType(TsBundle.ItemType.Text);
		item.SetCallback(_DownlaodCompleteCallbak, null);
		
		m_CompleteLoad = false;
		
		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.Default, true);
		
		while( false == m_CompleteLoad )
		{
			yield return true;
		}
	}
	
	public bool IS_Complete()
	{
		return m_CompleteLoad;
	}
	
	/// <summary>
	/// Checks run in this order: negative coordinates give 0 (blocked) even before load, an
	/// unloaded map gives 1 (passable), and cells beyond the array give 0.
	/// </summary>
	public ushort GetPosAttr( int x , int y ) 
	{
		if(0 > x || 0 > y )
		{
			return 0;
		}

		if(!m_CompleteLoad)
		{
			return 1;
		}

		if(x >= m_usMapAttr.GetLength(1) || y >= m_usMapAttr.GetLength(0))
		{
			return 0;
		}

		return m_usMapAttr[y , x];
	}
	public ushort GetPosAttr( float x , float y ) 
	{
		// Casting truncates toward zero, so -0.5 becomes 0 and passes the negative check as cell
		// 0.
		return GetPosAttr( (int)x , (int)y );
	}
	
	/// <summary>
	/// Ignored before load and outside the grid, and every accepted write is logged.
	/// </summary>
	public void SetCharAttr(int x, int y, ushort attr) 
	{
		if(!m_CompleteLoad)
		{
			return;
		}

		if(0 > x || 0 > y )
		{
			return;
		}

		if(x >= m_usMapCharAttr.GetLength(1) || y >= m_usMapCharAttr.GetLength(0))
		{
			return;
		}

		TsLog.Log("m_usMapCharAttr: " + x+", "+y+" = "+attr);
		m_usMapCharAttr[y , x] = attr;
	}
	
	/// <summary>
	/// Out-of-range or pre-load lookups give 0, meaning not character-blocked; GetPosAttr still
	/// decides those cells.
	/// </summary>
	public ushort GetCharAttr( int x, int y ) 
	{
		if(!m_CompleteLoad)
		{
			return 0;
		}

		if(0 > x || 0 > y )
		{
			return 0;
		}

		if(x >= m_usMapCharAttr.GetLength(1) || y >= m_usMapCharAttr.GetLength(0))
		{
			return 0;
		}

		return m_usMapCharAttr[y , x];
	}
	
	public ushort GetUserAttr() 
	{
		Vector3 vec = Vector3.zero;
	
		// Uses the live character object's position when it exists, otherwise the last stored
		// world position.
		NrMyCharInfo kMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		GameObject userObj = kMyCharInfo.GetMyCharObject();
		if( userObj != null )
			vec = userObj.transform.position;
		else
			vec = kMyCharInfo.m_vLastWorldPos;
		
		
		// This uses the loaded cell size, so with a size of 4 a position of x 10, z 21 reads cell [5, 2].
		return GetPosAttr(vec.x / m_CellSize, vec.z / m_CellSize);
	}

	public ushort GetMouseAttr()
	{
		return 1;
	}

	public int GetDunID()
	{
		return m_nDungeonID;
	}
	
	public int GetSecID()
	{
		return m_nSectionID;
	}

	public short GetSizeX()
	{
		// Truncates to short, so these sizes must stay within the short range.
		return (short)CelMaxWidth;
	}
	
	public short GetSizeY()
	{
		return (short)CelMaxHeight;
	}

	// 주어진 셀에 이동가능한지 여부 확인
	public bool isPassable( short x, short y)
	{
		// The character mark is checked first; only an unmarked cell goes on to the bit 0 test of
		// its map attribute. The overloads below apply the same rule.
		if(GetCharAttr( x , y ) != 0)
		{
			return false;
		}
		
		return ( GetPosAttr( x , y ) & 1 ) == 1;
	}

	public bool IsPassible(float x, float y)
	{
		// Both lookups truncate the float coordinates the same way, so they test the same cell.
		if( GetCharAttr((int)x, (int)y) != 0 )
		{
			return false;
		}
		
		return (GetPosAttr(x, y) & 1) == 1;
	}

	public bool isMoveable(short x, short y)
	{
		if (GetCharAttr(x, y) != 0)
		{
			return false;
		}
		
		return (GetPosAttr(x, y) & 1) == 1;
	}
	
	public bool isMoveable(float x, float y)
	{
		if (GetCharAttr((int)x, (int)y) != 0)
		{
			return false;
		}
		
		return (GetPosAttr(x, y) & 1) == 1;
	}

	public ICharacter GetCharAStar()
	{
		return m_pChar.CastedTarget;
	}

	public void SetCharAStar(ICharacter pChar)
	{
		m_pChar = (pChar as NrCharBase);
	}

	public SimpleAStar GetAStar()
	{
		return m_kSimpleAStar;
	}

	public PathFinderFast GetPathFinderFast()
	{
		return m_kPathFinderFast;
	}

	// 이동가능한 셀 찾기
	public POS2D FindMoveablePos(short x, short y, short range )
	{
		// Walks square rings n = 1 to range - 1 around (x, y). Each ring starts at the corner
		// (x-n, y-n) and steps +x, then +y, then -x, then -y, covering 8n cells. The first
		// passable cell found is returned; null means none, and a range of 1 tests only the start
		// cell.
		POS2D kPos = new POS2D();
		kPos.x = x;
		kPos.y = y;
		
		// 자기 위치가 이동가능한 곳이라면
		if( true == isMoveable(x, y) )
		{
			return kPos;
		}
		else
		{
			// 주변 8곳을 돌며 검사
			for(int n = 1; n < range; ++n)
			{
				// 도착위치의 주변 8방향을 돌며 이동가능한 곳을 찾아본다.
				for(int i = 0; i < 8*n; ++i)
				{
					if( 0 == i)
					{
						kPos.x = (short)(kPos.x - 1);
						kPos.y = (short)(kPos.y - 1);
					}
					else if( i <= 1*(2*n) )
					{
						kPos.x = (short)(kPos.x + 1);
					}
					else if( i <= 2*(2*n) )
					{
						kPos.y = (short)(kPos.y + 1);
					}
					else if( i <= 3*(2*n) )
					{
						kPos.x = (short)(kPos.x - 1);
					}
					else if( i <= 4*(2*n) )
					{
						kPos.y = (short)(kPos.y - 1);
					}
					
					// 이동가능한 곳이라면 도착
					if( true == isMoveable(kPos.x, kPos.y) )
					{
						return kPos;
					}
				}
				
				// Ring n ends at (x-n, y-n+1), and this step moves to (x-n, y-n). For n = 1, the
				// next ring's first step then lands on its corner (x-2, y-2).
				kPos.y = (short)(kPos.y - 1);
			}
		}
		
		return null;
	}

	public POS2D FindMoveablePosWithShortLength(short x, short y, short sx, short sy )
	{
		// Uses the same ring walk over rings 1 to 9, but scores each passable cell by its
		// Manhattan distance to (sx, sy).
		POS2D kPos = new POS2D();
		kPos.x = x;
		kPos.y = y;
		
		if( true == isMoveable(x, y) )
		{
			return kPos;
		}

		bool bPosServer = false;

		// Start values larger than any real distance or ring, so the first passable cell always
		// wins.
		float curlength = 100000000f;
		int curindex = 100000;

			
		POS2D minPoint = new POS2D();

		for(int n = 1; n < 10; ++n)
		{
			// 도착위치의 주변 8방향을 돌며 이동가능한 곳을 찾아본다.
			for(int i = 0; i < 8*n; ++i)
			{
				if( 0 == i)
				{
					kPos.x = (short)(kPos.x - 1);
					kPos.y = (short)(kPos.y - 1);
				}
				else if( i <= 1*(2*n) )
				{
					kPos.x = (short)(kPos.x + 1);
				}
				else if( i <= 2*(2*n) )
				{
					kPos.y = (short)(kPos.y + 1);
				}
				else if( i <= 3*(2*n) )
				{
					kPos.x = (short)(kPos.x - 1);
				}
				else if( i <= 4*(2*n) )
				{
					kPos.y = (short)(kPos.y - 1);
				}
				
				// 이동가능한 곳이라면 도착
				if( true == isMoveable(kPos.x, kPos.y) )
				{
					float length = (Mathf.Abs(sx - kPos.x) + Mathf.Abs(sy - kPos.y));
					// Because n must not exceed curindex, the innermost ring holding a passable
					// cell fixes the result. The comparison is strict, so on equal distance the
					// earlier cell in walk order is kept. For example, a hit at distance 3 in ring
					// 1 is not replaced by one at distance 1 in ring 2.
					if( curlength > length && curindex >= n)
					{
						curlength = length;
						minPoint.x = kPos.x;
						minPoint.y = kPos.y;

						curindex = n;
						bPosServer = true;
					}
				}
			}
			kPos.y = (short)(kPos.y - 1);
		}
		if(bPosServer)
			return minPoint;

		return null;
	}
	////////////////////////////////////
	// 지정한 속성이 적용된 셀을 표시합니다. draw test
	public void ShowCellATB(ushort cellATB)
	{
		// Reuses an existing root object or creates one. It then adds one cube, scaled to the cell
		// size, for every cell whose attribute shares a bit with cellATB, creating new cubes on
		// each call.
		GameObject root = GameObject.Find("ATBSHOWROOT" ) ;
		if( null == root )
		{
			root = new GameObject("ATBSHOWROOT");
		}

		if(null == root)
		{
			return;
		}
		
		int i, j;
		for( i = 0 ; i < GetSizeY() ; ++i )
		{
			for( j = 0 ; j < GetSizeX() ; ++j)
			{
				if (0 < (m_usMapAttr[i,j] & cellATB))
				{
					GameObject kNode = GameObject.CreatePrimitive(PrimitiveType.Cube);
					kNode.name = "CELLATB_" + i.ToString() + "_" + j.ToString();

					float scaleX = m_CellSize               ;
					float scaleZ = m_CellSize               ;
					kNode.transform.localScale = new Vector3(scaleX, 3, scaleZ);
				}
			}
		}

	}

	/// <summary>
	/// A cell size of zero or less would make the division in _SetWideCollCharAttr fail, so nothing
	/// is marked in that case.
	/// </summary>
	void _SetWideColl()
	{
		if(0 >= m_CellSize)
		{
			TsLog.LogWarning("Wrong Value In m_CellSize : " + m_CellSize);
			return;
		}

		// Only entries whose dungeon unique is 0 and section unique is 1 are used. For each one,
		// cells are marked around its first character code and around its object character code.
		System.Collections.IDictionaryEnumerator kEnumCity = NrTSingleton<NrTableEcoMgr>.Instance.GetEcho_Enum();
		kEnumCity.Reset();
		ECO city = null;
		while(kEnumCity.MoveNext())
		{
			city = kEnumCity.Value as ECO;

			if(0 != city.i16DungeonUnique)
				continue;

			if(1 != city.i16SectionUnique)
				continue;

			_SetWideCollCharAttr(city, city.strCharCode[0], 3);
			_SetWideCollCharAttr(city, city.strObjCharCode, 3);
		}
	}

	/// <summary>
	/// Acts only for character kinds whose IsATB(32L) is true. It marks a (2 * nHalfSize + 1)-cell
	/// square; with 3 that is 7x7. For example, FixPosX 40 with cell size 4 gives cell 10, so
	/// columns 7 to 13 are marked. Cells off the grid are dropped by SetCharAttr.
	/// </summary>
	void _SetWideCollCharAttr(ECO kEco, string strCharCode, int nHalfSize)
	{
		if(null == kEco)
			return;

		CHARKIND_INFO kInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(strCharCode);

		if(null == kInfo)
		{
			return;
		}

		if(kInfo.IsATB(32L) == false)
			return;

		int posX = kEco.i16FixPosX[0]/m_CellSize;
		int posZ = kEco.i16FixPosY[0]/m_CellSize;
		
		for(int z = posZ-nHalfSize; z <= posZ+nHalfSize; ++z)
		{
			for(int x = posX-nHalfSize; x <= posX+nHalfSize; ++x)
			{
				SetCharAttr(x, z, 1);
			}
		}
	}


	// 지정한 속성이 적용된 셀을 표시합니다. draw test
	public void ShowCellATB(ushort cellATB, bool bShow)
	{
		// Keeps its own root in ATBRoot, and bShow false only hides that root. When shown, it
		// skips character-marked cells and any cell whose named cube already exists, so repeated
		// calls do not create duplicates.
		if(null == ATBRoot)
		{
			ATBRoot = new GameObject("ATBSHOWROOT");
		}
	
		if(null == ATBRoot)
		{
			return;
		}
		
		if(bShow)
		{
			ATBRoot.SetActive(true);
		}
		else
		{
			ATBRoot.SetActive(false);
			return;
		}

		int i, j;
		for( i = 0 ; i < GetSizeY() ; ++i )
		{
			for( j = 0 ; j < GetSizeX() ; ++j)
			{
				if (0 < (m_usMapAttr[i,j] & cellATB) && 0 == m_usMapCharAttr[i,j])
				{
					string node_name = "CELLATB_" + i.ToString() + "_" + j.ToString();
					GameObject kNode = GameObject.Find( node_name );
					if(null == kNode)
					{
						kNode = GameObject.CreatePrimitive(PrimitiveType.Cube);
						kNode.name = node_name;
						
						// box collider를 지워 climb상태 동작을 지워준다.
						BoxCollider kCollider = kNode.GetComponent<BoxCollider>();
						if(null!=kCollider)
							Object.Destroy(kCollider);
						
						MeshRenderer kRenderer = kNode.GetComponent<MeshRenderer>();
						if(null != kRenderer)
						{
							kRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
							kRenderer.receiveShadows	= false;
						}
					}
					else
					{
						// An existing cube is left as it is, including its scale.
						continue;
					}
					
					float scaleX = m_CellSize               ;
					float scaleZ = m_CellSize               ;
					kNode.transform.localScale = new Vector3(scaleX, 3, scaleZ);

					
				}
			}
		}
	}



}
