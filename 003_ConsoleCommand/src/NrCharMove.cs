/*
 * Moves one character over a cell-based map and keeps its client position, its path and the server
 * in step. MoveTo, StraightMoveTo and MoveToFast check the start and goal cells against the map
 * attribute object and snap blocked ones to nearby free cells. They fill a linked list of
 * waypoints, usually through the A* path finder, and clear the arrived flag. ProcessCharMove then
 * hands the first waypoint to the renderer, and for the character whose GetID() is 1 it also sends
 * a move request packet. SetCurrentPosInfo, called again and again, copies the root GameObject's
 * position back and detects arrival once the renderer has stopped and the list is empty.
 * Follow-vehicle and auto-path logic issue new moves through AutoMoveTo, while drag/keyboard
 * movement skips the list and sends a packet once the character has moved more than 10 units.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL.GAME.ID;
using PROTOCOL.GAME;
using PROTOCOL;
using System;
//----------------------------
using Protocol.Plugin.Define;
using UnityForms;
using Teldetec.Memory;
using NewAStar;
using UnityDefine;
//----------------------------

/// <summary>
/// Character의 움직임에 관련된 것을 처리하는 모듈
/// </summary>
public class NrCharMove
{
	/// <summary>
	/// FastAStar가 가진 맵 정보를 관리하는 모듈
	/// -> 현재 위치한 맵 정보를 체크할때만 가져와 사용한다.
	/// </summary>
    NewAStar.IMapAttr m_pkMapAttr;

	/// <summary>
	/// 이동시키고자 하는 Character
	/// </summary>
    private TsWeakReference<NrCharBase> m_pkChar;

	/// <summary>
	/// 이동시키고자 하는 대상 Character
	/// -> 이동 도중에 이동 대상이 되는 Character의 위치가 변하면,
    /// 위치 변화 값을 계산하여 Character의 이동에 적용한다.
	/// </summary>
	GameObject m_pkTargetCharObj;

	/// <summary>
	/// 따라다니는 캐릭터의 CID
	/// </summary>
	private int m_nFollowCharID;

	/// <summary>
	/// 캐릭터가 이동하는 경로를 표시해 주는 오브젝트
	/// </summary>
	GameObject m_objMoveMark;

	/// <summary>
	/// 화면에 보여지는지 유무
	/// </summary>
	bool m_bHideMoveMark;
	/// <summary>
	/// True while no move is in progress. IsMoving returns its negation, and ProcessCharMove and
	/// SetCurrentPosInfo return early while it is set. Init and ForceStopChar set it; the move
	/// commands and DragMoveByDirection clear it.
	/// </summary>
	bool m_bArrived;
	/// <summary>
	/// Set by MoveToFast. When the fast path finishes, SetCurrentPosInfo clears it, drops the speed
	/// boost and starts a normal MoveTo toward m_vFastMoveNextTargetPos.
	/// </summary>
	bool m_bFastMove;
	/// <summary>
	/// The followed character's position recorded when a follow move was last issued.
	/// ProcessByTargetChar re-paths only once that character is more than 60 units away from this
	/// point.
	/// </summary>
	Vector3 m_vFollowCharLastPos = Vector3.zero;

	/// <summary>
	/// Character의 실제 Pos
	/// </summary>
	UnityEngine.Vector3 m_vCharPos = Vector3.zero;
	
	/// <summary>
	/// 서버로 보낸 Character의 마지막 자릴 값 
	/// </summary>
	UnityEngine.Vector3 m_vLastCharPos = Vector3.zero;
	
	/// <summary>
	/// Character의 앞쪽 방향
	/// </summary>
	UnityEngine.Vector3 m_vDirection = Vector3.zero;
	
	/// <summary>
	/// 이동하고자 하는 Pos
	/// </summary>
	Vector3 m_vTargetPos = Vector3.zero;

	/// <summary>
	/// 빠른 이동을 한 경우 이동을 계속하고자 하는 Pos
	/// </summary>
	UnityEngine.Vector3 m_vFastMoveNextTargetPos = Vector3.zero;		//-- 빠른이동을 했을경우 다시 계속 진행하려는 좌표
	
	/// <summary>
	/// AStarPath를 구하기 위해 사용
	/// </summary>
	LinkedList<UnityEngine.Vector3> m_AStarPath;
	/// <summary>
	/// Scratch 2D vectors that CheckDistance reuses to measure distance on the XZ plane without a
	/// new allocation each call.
	/// </summary>
	UnityEngine.Vector2 m_vCheckFrom = Vector2.zero;
	UnityEngine.Vector2 m_vCheckTo = Vector2.zero;

	/// <summary>
	/// 변신시 비승마 상태의 크기 조절을 위해 사용
	/// </summary>
	Vector3 m_vNotRideScale = Vector3.zero;

	/// <summary>
	/// FastAStar결과를 얻고자 할때 사용하는 결과 임시 저장 List
	/// </summary>
	List<NewAStar.Node> m_lFindResultList = new List<NewAStar.Node>();
    /// <summary>
    /// Receives the nodes that SimpleAStar.LinePassCheck keeps from m_lFindResultList. Both lists
    /// are cleared before each use and reused across calls.
    /// </summary>
    List<NewAStar.Node> m_lLineResult = new List<NewAStar.Node>();

	/// <summary>
	/// 해당 주기마다 필요한 곳에 체크하기 위해 LastUpdate;
	/// </summary>
	float m_fRefreshTime = 0.0f;

	/// <summary>
	/// 해당 주기마다 필요한 곳에 체크하기 위한 주기 시간
	/// </summary>
	float m_fRefreshInterval = 0.0f;
	
	/// <summary>
	/// Constructor
	/// </summary>
    public NrCharMove(NrCharBase pkChar)
    {
        // Stored through TsWeakReference. Later methods cast it back to NrCharBase, and most of
        // them null-check the result before use.
        m_pkChar = pkChar;

        // Must exist before Init runs, because Init clears it.
        m_AStarPath = new LinkedList<UnityEngine.Vector3>();
		m_objMoveMark = null;
        // Starting scale only. MakeMoveMark replaces it with the prefab's own scale when it first
        // creates the mark.
        m_vNotRideScale = new Vector3(0.8f, 0.8f, 0.8f);

        // Resets position, target, path and arrived state, hides the mark and picks the map
        // attribute object.
        Init();
    }

	/// <summary>
	/// 화면에 보여지는지 유무
	/// </summary>
	public bool HideMoveMark
	{
		set { 
			// While true, MakeMoveMark returns without showing a mark. DestroyMoveMark sets it
			// back to false whenever a mark object exists, so hiding lasts only until the current
			// mark is torn down.
			m_bHideMoveMark = value;

			if( NrGlobalReference.Instance.IsDebugMode )
			{
				TsLog.LogWarning("DBGComment2012/11/9/ : HideMoveMark {0}", m_bHideMoveMark );
			}
		}
	}

	/// <summary>
	/// 자동이동 상태인지..
	/// </summary>
	public bool AutoMove
	{
		get{ 
			NrCharBase pkCharBase = (NrCharBase)m_pkChar;
			// Only the character whose GetID() is 1 reports the shared NrAutoPath state; every
			// other character reads false.
			if( pkCharBase != null && pkCharBase.GetID() == 1 ) {
                return NrTSingleton<NrAutoPath>.Instance.IsAutoMoving();
            }
			return false;
		}
	}

	/// <summary>
	/// 리프레시 시간
	/// </summary>
	public float RefreshInterval
	{
		// Throttle period for MoveToFollowChar's RefreshFollowCharPos calls. AutoMoveTo sets it to
		// 0, so the next check passes at once.
		get { return m_fRefreshInterval; }
		set { m_fRefreshInterval = value; }
	}

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
	{
        // Uses the map attribute singleton right away; SetWorldMap below assigns it again from the
        // current map info.
        m_pkMapAttr = MapAttr_Move.GetInstance();
        m_pkTargetCharObj = null;

		m_vCharPos = new Vector3( 0.0f, 0.0f, 0.0f );
		m_vLastCharPos = new Vector3( 0.0f, 0.0f, 0.0f );
		m_vDirection = new Vector3( 0.0f, 0.0f, 0.0f );
		m_vTargetPos = new Vector3( 0.0f, 0.0f, 0.0f );
		m_vFastMoveNextTargetPos = new Vector3( 0.0f, 0.0f, 0.0f );

		// With an empty path and arrived set true, ProcessCharMove and SetCurrentPosInfo stay idle
		// until the next move command.
		m_AStarPath.Clear();
		m_bArrived = true;

		DestroyMoveMark();

		SetWorldMap();
	}

	/// <summary>
	// 도착여부 셋팅
	/// </summary>
	private void Set_Arrived(bool a_bArrived)
    {
        m_bArrived = a_bArrived;
    }

	/// <summary>
    /// 이동불가영역으로 이동한 경우 체크후 이동가능 영역으로 강제 이동
    /// </summary>
    public void CheckMovableAreaCurrent()
    {
		// Returns quietly until the renderer reports it is created. Otherwise it tests the root
		// object's local x and z and relocates the character only when that cell is blocked.
		NrCharBase pkChar = (NrCharBase)m_pkChar;

		if (pkChar != null && pkChar.RenderChar != null)
		{
			if (!pkChar.RenderChar.IsCreated())
				return;
			Vector3 v3Temp = pkChar.RenderChar.GetRootGameObject().transform.localPosition;
			if (!IsMoveableArea(v3Temp.x, v3Temp.z))
			{
				SetToMoveableCell();	
			}
		}
    }

	/// <summary>
	/// 현재 위치 값을 강제로 이동 셀로 변경시킨다.
	/// </summary>
	public void SetToMoveableCell()
    {
        NrCharBase pkChar = (NrCharBase)m_pkChar;
        // Expects a non-null character with a RenderChar, as CheckMovableAreaCurrent ensures
        // before calling it. Keeps the current height and replaces only x and z.
        Vector3 v3Temp = pkChar.RenderChar.GetRootGameObject().transform.localPosition;
     
        Vector3 v3Result = GetMoveableCellNear(v3Temp);

        Vector3 posTemp = pkChar.RenderChar.GetRootGameObject().transform.localPosition;
        pkChar.RenderChar.GetRootGameObject().transform.localPosition = new Vector3(v3Result.x, posTemp.y, v3Result.z);
		
		// Copies the corrected transform into m_vCharPos and the owning character, so later path
		// requests start from the free cell.
		SetCharPos(pkChar.RenderChar.GetRootGameObject());
    }

	/// <summary>
	/// 이동 가능 셀을 찾아서 반환
	/// </summary>
	public Vector3 GetMoveableCellNear(Vector3 v3)
    {
        // Ring search around v3 with radii 3, 6, 9, 12 and 15 (i times 3). Each ring is probed at
        // 12 angles, 0 to 330 in steps of 30, so there are at most 60 probes, and nearer rings are
        // tried first. A hit comes back with y set to 0. If none is found, v3 itself is returned,
        // so a caller can only detect failure by comparing the result with its input.
        for( int i = 1 ; i < 6 ; i++ )
        {
            Vector2 v2Temp = new Vector2(i * 3.0f, 0);

            for( int j = 0 ; j < 360 ; j += 30 )
            {
                // Rotates the offset (i*3, 0) by j degrees. For example, i = 2 and j = 90 gives an
                // offset of length 6 turned a quarter circle from the x axis.
                Vector2 v2Result = NrUtil.GetRotated(v2Temp, j);

                // 강제로 찾는로직에서는 클라이언트에서만 체크로직이 있다.
                if (true == IsMoveableArea(v3.x + v2Result.x, v3.z + v2Result.y))
                {
                    return new Vector3( v3.x + v2Result.x, 0.0f, v3.z + v2Result.y );
                }
            }
        }

        return v3;
    }

	/// <summary>
	/// 이동 가능 셀을 찾아서 반환
	/// 던전에서는 이동을 cell기준으로 하지 않고 real 좌표를 기준으로 하기 때문에 
	/// 이동셀이더라도 레이 캐스팅 체크까지 해줘야 하는 경우가 있어서 추가함.
	/// </summary>
	public Vector3 GetMoveableCellNear(Vector3 v3, bool raycast_check)
	{
		// Same 60-probe ring search as the overload above, but with raycast_check each candidate
		// cell must also pass RayCastCheck.
		for (int i = 1; i < 6; i++)
		{
			Vector2 v2Temp = new Vector2(i * 3.0f, 0);

			for (int j = 0; j < 360; j += 30)
			{
				Vector2 v2Result = NrUtil.GetRotated(v2Temp, j);

				// 강제로 찾는로직에서는 클라이언트에서만 체크로직이 있다.
				if (true == IsMoveableArea(v3.x + v2Result.x, v3.z + v2Result.y, raycast_check))
				{
					return new Vector3(v3.x + v2Result.x, 0.0f, v3.z + v2Result.y);
				}
			}
		}

		return v3;
	}
    /// <summary>
    /// 거리 체크
    /// </summary>
    private float CheckDistance(UnityEngine.Vector3 vFrom, UnityEngine.Vector3 vTo)
    {
		// Height is ignored. For example, (0,5,0) to (3,0,4) measures 5 on the XZ plane.
		m_vCheckFrom.x = vFrom.x;
		m_vCheckFrom.y = vFrom.z;
	
		m_vCheckTo.x = vTo.x;
		m_vCheckTo.y = vTo.z;

		return UnityEngine.Vector2.Distance( m_vCheckFrom, m_vCheckTo );
    }
    /// <summary>
	/// WorldMap 설정
	/// </summary>
	public void SetWorldMap()
	{
        // The map type is read from the locally owned character's map info, not from the character
        // this object moves.
        NrCharMapInfo _MapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

		if (_MapInfo.m_siMapType == 0)
        {
            m_pkMapAttr = MapAttr_Move.GetInstance();
        }
        else
        {
            m_pkMapAttr = MapAttr_Move.GetInstance();
		}
	}
    /// <summary>
	/// Character의 위치정보 갱신
	/// </summary>
	public void SetCharPos(GameObject pkChar)
	{
		// A null object leaves the cached position and direction unchanged.
		if (pkChar == null)
		{
			return;
		}
        // Reads the world position and forward vector. Other methods move the object through
        // localPosition and read it back through here.
        m_vCharPos.x = pkChar.transform.position.x;
        m_vCharPos.y = pkChar.transform.position.y;
        m_vCharPos.z = pkChar.transform.position.z;

        m_vDirection.x = pkChar.transform.forward.x;
        m_vDirection.y = pkChar.transform.forward.y;
        m_vDirection.z = pkChar.transform.forward.z;

		NrCharBase pkOwnerChar = (NrCharBase)m_pkChar;
		if(pkOwnerChar != null)
		{
			// Pushes the new position to the owning character so that it and this module agree.
			pkOwnerChar.SetCharPos(m_vCharPos);
		}
	}

	/// <summary>
	/// Character의 위치정보 리턴
	/// </summary>
	public Vector3 GetCharPos()
	{
		return m_vCharPos;
	}

	/// <summary>
	/// 이동시킨다.
	/// </summary>
    public bool MoveTo(float x, float y, float z, bool bForceMoveTarget)
    {
        // Starts from the cached m_vCharPos, not the live transform, so SetCharPos must have run
        // recently for the path to start in the right place.
        Vector3 vStartPos = m_vCharPos;

        // A blocked start cell is replaced by a free cell found within range 5. If none is found
        // (Vector3.zero), the move is refused, leaving the target and path untouched.
        if (!IsMoveableArea(vStartPos.x, vStartPos.z))
        {
            Vector3 destination = Vector3.zero;
            destination = FindMovableDestination(vStartPos, 5);
            if (destination == Vector3.zero)
            {
                // 캐릭터가 갈 수 있는 좌표가 아님.
                return false;
            }

            vStartPos.x = destination.x;
            vStartPos.y = destination.y;
            vStartPos.z = destination.z;
        }

		// A blocked target is snapped within range 20. On failure the target is zeroed and the
		// method returns false before the path is cleared.
		m_vTargetPos.x = x;
		m_vTargetPos.y = y;
		m_vTargetPos.z = z;

		if (!IsMoveableArea(x, z))
		{
			Vector3 destination = Vector3.zero;
			destination = FindMovableDestination(m_vTargetPos, 20);
			if (destination == Vector3.zero)
			{
				// 캐릭터가 갈 수 있는 좌표가 아님.
				m_vTargetPos.x = 0.0f;
				m_vTargetPos.y = 0.0f;
				m_vTargetPos.z = 0.0f;
				return false;
			}

			m_vTargetPos.x = destination.x;
			m_vTargetPos.y = destination.y;
			m_vTargetPos.z = destination.z;
		}
		else
		{
			// A free target keeps its x and z but takes the ground height from CalcHeight.
			m_vTargetPos.y = CalcHeight(m_vTargetPos);
		}


		// Clearing the path and marking the move in progress must come before MakeAStarPath, which
		// only appends. If path finding fails, the list stays empty, and SetCurrentPosInfo marks
		// arrival on its next call once the renderer is not moving to a target.
		m_AStarPath.Clear();
		Set_Arrived(false);
        MakeAStarPath(vStartPos, m_vTargetPos);
		
		// Appends the caller's raw x and z, with recalculated height, after the snapped end point.
		// The character then walks through the snapped cell to the exact requested point, and the
		// mark is placed at that raw point.
		if (bForceMoveTarget)
		{
			m_vTargetPos.x = x;
			m_vTargetPos.y = y;
			m_vTargetPos.z = z;

            m_vTargetPos.y = CalcHeight(m_vTargetPos);
            m_AStarPath.AddLast(m_vTargetPos);
		}
		
		MakeMoveMark(m_vTargetPos);

		// Sends the first waypoint at once instead of waiting for the next update.
		ProcessCharMove(true);
        return true;
	}

	/// <summary>
	/// 이동시킨다.
	/// </summary>
    public bool MoveTo(UnityEngine.Vector3 point, bool bForceMoveTarget)
    {
        return MoveTo(point.x, point.y, point.z, bForceMoveTarget);
    }

	/// <summary>
	/// 현재 좌표에서 목표좌표까지 직선으로 나아간다.
	/// </summary>
	public bool StraightMoveTo( float x, float y, float z )
	{
		// No path finding: the target becomes the single waypoint. A free target keeps the y
		// passed in, while a snapped one gets the height that FindMovableDestination computed.
		m_vTargetPos.x = x;
		m_vTargetPos.y = y;
		m_vTargetPos.z = z;


		if (!IsMoveableArea(x, z))
		{
			Vector3 destination = Vector3.zero;
			destination = FindMovableDestination(m_vTargetPos, 20);
			if (destination == Vector3.zero)
			{
				// 캐릭터가 갈 수 있는 좌표가 아님.

				m_vTargetPos.x = 0.0f;
				m_vTargetPos.y = 0.0f;
				m_vTargetPos.z = 0.0f;
				return false;
			}

			m_vTargetPos.x = destination.x;
			m_vTargetPos.y = destination.y;
			m_vTargetPos.z = destination.z;
		}
		
		m_AStarPath.Clear();
        Set_Arrived(false);

        
        m_AStarPath.AddLast(m_vTargetPos);
		MakeMoveMark( m_vTargetPos );

		ProcessCharMove(true);
		return true;
	}

	/// <summary>
	/// 현재 좌표에서 목표좌표까지 직선으로 나아간다.
	/// </summary>
	public bool StraightMoveTo( UnityEngine.Vector3 point )
	{
		return StraightMoveTo( point.x, point.y, point.z );
	}

	/// <summary>
	/// 빠른 이동으로 이동키로 시전한다.
	/// </summary>
	public bool MoveToFast( float x, float y, float z, float next_x, float next_y, float next_z )
	{
		// Both the immediate target and the follow-up target must be free or be snapped within
		// range 20, otherwise the method returns false. The follow-up check runs after
		// m_vTargetPos has already been written.
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return false;
		}

		m_vTargetPos.x = x;
		m_vTargetPos.y = y;
		m_vTargetPos.z = z;


		if (!IsMoveableArea(x, z))
		{
			Vector3 destination = Vector3.zero;
			destination = FindMovableDestination(m_vTargetPos, 20);
			if (destination == Vector3.zero)
			{
				// 캐릭터가 갈 수 있는 좌표가 아님.

				m_vTargetPos.x = 0.0f;
				m_vTargetPos.y = 0.0f;
				m_vTargetPos.z = 0.0f;
				return false;
			}

			m_vTargetPos.x = destination.x;
			m_vTargetPos.y = destination.y;
			m_vTargetPos.z = destination.z;
		}


		m_vFastMoveNextTargetPos.x = next_x;
		m_vFastMoveNextTargetPos.y = next_y;
		m_vFastMoveNextTargetPos.z = next_z;

		if (!IsMoveableArea(next_x, next_z))
		{
			Vector3 destination = Vector3.zero;
			destination = FindMovableDestination(m_vFastMoveNextTargetPos, 20);
			if (destination == Vector3.zero)
			{
				// 캐릭터가 갈 수 있는 좌표가 아님.

				m_vFastMoveNextTargetPos.x = 0.0f;
				m_vFastMoveNextTargetPos.y = 0.0f;
				m_vFastMoveNextTargetPos.z = 0.0f;
				return false;
			}

			m_vFastMoveNextTargetPos.x = destination.x;
			m_vFastMoveNextTargetPos.y = destination.y;
			m_vFastMoveNextTargetPos.z = destination.z;
		}
		
		m_AStarPath.Clear();
		Set_Arrived(false);

		// The speed boost and fast flag stay set until ForceStopChar or the arrival branch in
		// SetCurrentPosInfo resets them.
		pkChar.SetIncreaseSpeed(10.0f);
		m_bFastMove = true;

		// Paths from m_vCharPos as is, without the blocked-start check that MoveTo performs.
		MakeAStarPath(m_vCharPos, m_vTargetPos);
        MakeMoveMark( m_vTargetPos );

		ProcessCharMove(true);
		return true;
	}

	/// <summary>
	/// 빠른 이동으로 이동키로 시전한다.
	/// </summary>
	public bool MoveToFast( UnityEngine.Vector3 start, UnityEngine.Vector3 end )
	{
		// The first vector becomes the fast-move target and the second the follow-up target
		// reached after it.
		return MoveToFast( start.x, start.y, start.z, end.x, end.y, end.z );
	}
	/// <summary>
	/// 자동 이동 시작( 캐릭터가 갈 수 있는 맵 밖의 캐릭터 위치를 가지고 온다. )
	/// </summary>
	public bool AutoMoveTo(int DestDungeoID, int SectionID, short DestX, short DesY)
	{
        // Builds the map index as dungeon times 100 plus section. For example, 12 and 3 give 1203,
        // so section IDs must stay below 100 to keep the index unique.
        int DestMapIndex = DestDungeoID * 100 + SectionID;
        return AutoMoveTo(DestMapIndex, DestX, DesY);
	}
	/// <summary>
	/// 자동 이동 시작( 캐릭터가 갈 수 있는 맵 밖의 캐릭터 위치를 가지고 온다. )
	/// </summary>
	public bool AutoMoveTo(int DestMapIndex, short DestX, short DestY)
	{
        return AutoMoveTo(DestMapIndex, DestX, DestY, false);
	}

	/// <summary>
	/// 자동 이동 시작( 캐릭터가 갈 수 있는 맵 밖의 캐릭터 위치를 가지고 온다. )
	/// </summary>
	public bool AutoMoveTo(int DestMapIndex, short DestX, short DestY, bool bFollowChar)
	{
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		// Only the character whose GetID() is 1 can start an auto-path; all others get false.
		if (pkChar == null || pkChar.GetID() != 1)
		{
			return false;
		}

		// Follow-initiated calls skip this check. Otherwise, a character with the CA_RequestFollow
		// attribute that is following someone opens VILLAGE_WARP_DLG instead of moving.
		if (!bFollowChar)
		{
			// 주인이 있는 탈것을 타고 있는 경우 자동이동 불가.
			if (pkChar.IsCharKindATB((long)eCHARKIND_ATB.CA_RequestFollow) == true)
			{
				NrCharUser pkReqFollowChar = pkChar as NrCharUser;
				if (pkReqFollowChar != null && pkReqFollowChar.GetFollowCharCID() > 0)
				{
					NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.VILLAGE_WARP_DLG);
					return false;
				}
			}
		}

		// A zero result from Generate means no route was built, and nothing else is changed.
		if( NrTSingleton<NrAutoPath>.Instance.Generate(DestMapIndex, DestX, DestY) == 0 )
		{
			return false;
		}
		
		
		// Vector3.zero from PopMovePath means no point was available, so ProcessAutoMove is not
		// called.
		Vector3 vPos = NrTSingleton<NrAutoPath>.Instance.PopMovePath();
		if (vPos != Vector3.zero)
		{
			ProcessAutoMove(vPos);
		}
		
		// Resets the throttle so MoveToFollowChar's refresh check passes on its next call.
		RefreshInterval = 0;

		Main_UI_FollowChar.ShowFollowMsg(DestMapIndex);
		return true;
	}

	/// <summary>
	/// 최대한 NPC의 타겟으로부터 가까운 위치를 찾는다.
	/// </summary>
	public Vector3 GetSuitablePos(Vector3 vDir, Vector3 vPos)
	{
		// Grid search in front of vPos. There are 30 rows spaced 3.5 apart along vDir, each with 6
		// probes at lateral offsets 0, 0, -1, 1, -2, 2 times 3.5 along vRight, where the
		// alternating counters probe the centre twice. That is at most 180 probes. The first probe
		// that is passable and not within 3.5 of any character wins; otherwise the original vPos
		// is returned.
		float fSafeDis = 3.5f;
		int nLoop = 3;
		int nHeight = 30;
		bool bL = true;
		int nLeft = 0;
		int nRight = 0;
		Vector3 vOriPos = vPos;

		// Cross(up, dir) gives a horizontal vector perpendicular to the facing direction, used for
		// the sideways offsets.
		Vector3 vRight = Vector3.Cross(Vector3.up, vDir);
		Vector3 vCur = Vector3.zero;
		for (int i = 0; i < nHeight; ++i)
		{
			nLeft = 0;
			nRight = 0;
			bL = true;
			for (int j = 0; j < nLoop * 2; ++j)
			{
				int nT = 0;
				if (bL)
				{
					nT = nLeft--;
				}
				else
				{
					nT = nRight++;
				}
				bL = !bL;

				vCur = vPos + vRight * fSafeDis * nT + vDir * fSafeDis * i;
				//cell 체크
				if (!IsMoveableArea(vCur.x, vCur.z))
				{
					continue;
				}
				//타 캐릭과 인접 체크
				if (NrTSingleton<NrCharacterManager>.Instance.IsClosedForAllChars(vCur, 3.5f))
				{
					continue;
				}

				return vCur;
			}
		}

		return vOriPos;
	}

	/// <summary>
	/// NPC시선 정면을 찾는다.
	/// </summary>
	public void FindFrontNPCPos(NrCharBase npc, ref Vector3 outpos )
	{
		if (npc == null)
		{
			return;
		}
		
		if (npc.GetCharObject() == null)
		{
			return;
		}
		
		// The search starts (3+1)*2 = 8 units ahead of the NPC along its forward vector. outpos is
		// left untouched when the NPC or its object is missing.
		Vector3 vPos = npc.GetCharObject().transform.position;
		Vector3 vDir = npc.GetCharObject().transform.forward;
		float fDis = 3;

		Vector3 vTargetPos = vPos + vDir *(fDis + 1) * 2;//npc이동후 도착좌표 계산(현재pos, pos + dir * fTargetDis)

		outpos = GetSuitablePos(vDir, vTargetPos);
	}

	/// <summary>
	/// 자동 이동
	/// </summary>
	private void ProcessAutoMove(Vector3 vAutoMovePos)
	{
	}

	/// <summary>
	/// 강제로 Stop시킨다.
	/// </summary>
	public void ForceStopChar(bool bSetAni, bool bStopAutoMove)
	{
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return;
		}
		
		if (pkChar.RenderChar == null)
		{
			return;
		}
		
		
		// The position is synced and the renderer stopped only when the character reports it is
		// ready to act. The path, flags, speed boost, mark and target below are reset in every
		// case.
		if (pkChar.IsReadyCharAction())
		{
			SetCharPos(pkChar.RenderChar.GetRootGameObject());
			pkChar.RenderChar.MoveStop(bSetAni);
		}

        // 주인공일때, 경로를 이용한 자동이동상태일때, 강제로 멈출때  초기화 해주어야한다.
        if (pkChar.GetID() == 1 && bStopAutoMove)
        {
            // Only the character whose GetID() is 1 can reset the shared auto-path, and only when
            // the caller asks for it.
            NrTSingleton<NrAutoPath>.Instance.ResetData();
        }

		m_AStarPath.Clear();
        Set_Arrived(true);
		m_bFastMove = false;
		// Cancels any speed boost MoveToFast applied.
		pkChar.SetIncreaseSpeed(0.0f);

		DestroyMoveMark();
		
		// Drops the followed target object so ProcessByTargetChar stops re-pathing toward it.
		SetTargetChar(null);
	}
	/// <summary>
    /// Path를 만든다.
    /// </summary>
    private void MakeAStarPath(Vector3 vStart, Vector3 vEnd)
    {
        // Without a map attribute object, no waypoints are added and the path stays empty.
        if( null == m_pkMapAttr )
        {
            return;
        }
        FastAStar.PathFinderFast _PathFinderFast = m_pkMapAttr.GetPathFinderFast();
        NewAStar.SimpleAStar _SimpleAStar = m_pkMapAttr.GetAStar();
        // Character의 정보 셋팅
        m_pkMapAttr.SetCharAStar(m_pkChar.CastedTarget);

        // Path finding is skipped unless both finders exist, which also leaves the path empty.
        if (_PathFinderFast != null && _SimpleAStar != null)
        {
            int CellSize = m_pkMapAttr.CellSize;

            m_lFindResultList.Clear();

            // World coordinates are divided by the cell size and cast to short, which truncates
            // them. For example, with CellSize 2, x = 7.5 becomes cell 3. A result of 0 is treated
            // as success.
            if (_PathFinderFast.FindPath((short)(vStart.x / CellSize),
                                                (short)(vStart.z / CellSize),
                                                (short)(vEnd.x / CellSize),
                                                (short)(vEnd.z / CellSize),
                                                ref m_lFindResultList) == 0)
            {
                //-- 장애물 통과체크
                m_lLineResult.Clear();
                // LinePassCheck reduces the raw cell list to the nodes that are kept, and only
                // those become waypoints.
                _SimpleAStar.LinePassCheck(m_pkMapAttr, m_lFindResultList, ref m_lLineResult);

                //-- 체크가 완료된 노드들로 위치를 구함
                for (int i = 0; i < m_lLineResult.Count; ++i)
                {
                    NewAStar.Node _Node = m_lLineResult[i];
                    // Each node becomes its cell centre, with integer halving of the cell size.
                    // For example, node X = 3 with CellSize 2 gives 3*2 + 1 = 7.
                    Vector3 vTempPos = new Vector3((_Node.X * CellSize + CellSize / 2), 0.0f, (_Node.Y * CellSize + CellSize / 2));
                    vTempPos.y = CalcHeight(vTempPos);

                    m_AStarPath.AddLast(vTempPos);
                }

                // The exact end point is always the last waypoint, after the cell centres.
                m_AStarPath.AddLast(vEnd);
            }
        }
    }

	/// <summary>
	/// 캐릭터의 위치 정보들을 셋팅한다.
	/// </summary>
	public bool SetCurrentPosInfo()
	{

		// Meant to be called repeatedly. It returns false, without syncing the position, when the
		// character, renderer or map is missing or no move is in progress.
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return false;
		}
		
		if (pkChar.RenderChar == null)
		{
			return false;
		}
		if (m_pkMapAttr == null)
		{
            return false;
        }

        if (m_bArrived == true)
        {
            return false;
        }

        // Arrival is when the renderer is no longer moving to a target and no waypoints remain.
        if (pkChar.RenderChar.IsMoveToTarget() == false && m_AStarPath.Count == 0)
        {
            m_vTargetPos.x = 0;
            m_vTargetPos.y = 0;
            m_vTargetPos.z = 0;

            m_AStarPath.Clear();
            Set_Arrived(true);

            DestroyMoveMark();

            // Chains the second leg of a fast move. MoveTo clears the arrived flag again and
            // builds a new path.
            if (m_bFastMove == true)
            {
                m_bFastMove = false;
                pkChar.SetIncreaseSpeed(0.0f);

                //이동시작
                MoveTo(m_vFastMoveNextTargetPos.x, m_vFastMoveNextTargetPos.y, m_vFastMoveNextTargetPos.z, false);
            }

            // Checks whether the followed vehicle or target character has moved, and may issue a
            // new move.
            ProcessByTargetChar();

            //-------------------------------
            // 자동이동시 목적지 도착 체크
			if ( pkChar.GetID() == 1 && NrTSingleton<NrAutoPath>.Instance.IsAutoMoving() ) {
				// During an auto-path, the next point is popped. If there is none and no map legs
				// remain, the auto-path data is reset and the arrival actions in CheckAutoMoveKind
				// run.
				Vector3 vAutoMovePos = NrTSingleton<NrAutoPath>.Instance.PopMovePath();
				bool bCheckArrive = vAutoMovePos != Vector3.zero;
				//-- 다음 지점으로 이동
				if( bCheckArrive ) {
					ProcessAutoMove( vAutoMovePos );
				} else if( NrTSingleton<NrAutoPath>.Instance.MapPathCount() == 0 ) {
                    // 도착시
					NrTSingleton<NrAutoPath>.Instance.ResetData();
					CheckAutoMoveKind();
				}
			}

            // 일반 이동으로 전환후 수행중인 퀘스트가 있다면 가이드 표시
			if( pkChar.GetID() == 1 && !NrTSingleton<NrAutoPath>.Instance.IsAutoMoving() ) {
				// Once no auto-path is running for the character whose GetID() is 1, the quest
				// waypoint guide is set again.
				NrTSingleton<NrQuestSystem>.Instance.SetQuestWayPoint();
            }
			//-------------------------------

        }

		//-- 위치 정보 적용
		SetCharPos(pkChar.RenderChar.GetRootGameObject());

		return true;
	}
    /// <summary>
	/// 목표로 하는 좌표
	/// </summary>
	public Vector3 GetTargetPos()
	{
		return m_vTargetPos;
	}

	/// <summary>
	/// 빠른 이동으로 목표로 하는 좌표
	/// </summary>
	public Vector3 GetFastMoveNextTargetPos()
	{
		return m_vFastMoveNextTargetPos;
	}

	/// <summary>
    /// 추적하는 Character 설정
    /// </summary>
    public void SetTargetChar(NrCharBase pkChar)
    {
        // A null argument clears the target; otherwise the target's root GameObject is stored and
        // read each time it is checked.
        if (pkChar == null)
        {
            if (m_pkTargetCharObj != null)
            {
                m_pkTargetCharObj = null;
            }
        }
		else
		{
			m_pkTargetCharObj = pkChar.Get3DGraphicData().GetRootGameObject();
		}
    }
    /// <summary>
	/// 빠른이동시 뛰어넘는거 체크
	/// </summary>
	public bool IsFastMoving()
	{
		return m_bFastMove;
	}
    /// <summary>
	/// 움직이는 유무
	/// </summary>
	public bool IsMoving()
	{
		// Reports only the arrived flag, so a drag move with an empty path still counts as moving.
		if (m_bArrived == true)
		{
			return false;
		}

		return true;		
	}

    /// <summary>
    /// 이동 가능 영역 체크
    /// </summary>
    public bool IsMoveableArea(float x, float y)
    {
        // Sets the map's pathing character to this one before every check. Note that the second
        // argument is the world z coordinate.
        m_pkMapAttr.SetCharAStar(m_pkChar.CastedTarget);

        if (CheckMovableArea(x, y) > 0)
        {
            return true;
        }
        return false;
    }

	public bool IsMoveableArea( float x, float y, bool raycast_check )
	{
        // Same check; with raycast_check, a passable cell must also have ground under it according
        // to RayCastCheck.
        m_pkMapAttr.SetCharAStar(m_pkChar.CastedTarget);

        if (CheckMovableArea(x, y) > 0)
		{
			if( raycast_check )
			{
				return RayCastCheck( x, y );
			}

			return true;
		}

		return false;
	}
	/// <summary>
	/// Applies only when GetDunID() is above 0; on other maps it returns true. It casts a ray from
	/// height 1000 straight down for 2000 units on the character-location layer mask, and a hit
	/// counts as ground.
	/// </summary>
	public bool RayCastCheck( float x, float y )
	{
		//던전일때만
		if( m_pkMapAttr.GetDunID() <= 0 )
		{
			return true;
		}

		Vector3 rapos =  new Vector3( x, 0, y ); rapos.y = 1000f;
		Ray raout = new Ray( rapos, new Vector3( 0, -1, 0 ) );
		TsLayerMask layer_mask = NrTSingleton<EvraVexLogic>.Instance.LayerMaskForCharaterLocation;

		UnityEngine.RaycastHit hit;
		bool is_hit = UnityEngine.Physics.Raycast( raout, out hit, 2000f, layer_mask );

		if( is_hit == false )
		{
			return false;
		}
		return true;
	}
	/// <summary>
    /// 이동 가능 영역 체크
	/// return : 이동가능영역=cellsize, 이동불가영역=0
	/// </summary>
    private int CheckMovableArea(float x, float y)
    {
		//-- 이동가능영역 체크
		int CellSize = m_pkMapAttr.CellSize;
        // Fractional cell coordinates go straight to IsPassible. The cell size returned on success
        // is what the "> 0" tests rely on.
        if (!m_pkMapAttr.IsPassible(x / CellSize, y / CellSize))
        {
            return 0;
        }

		return CellSize;
    }
    /// <summary>
	/// Key 를 입력했을때 길이나 문턱에 다다르면 해당 위치로 충돌판정나게 한다.
	/// </summary>
	public bool FindMovableAreaByKey(ref Vector3 MoveDirection)
	{
		// Probes one unit around the current position: first the two front diagonals, then the two
		// sides, then the two back diagonals. The first passable probe overwrites MoveDirection's
		// x and z with that offset and returns true, and y is left alone.
		float x = m_vCharPos.x;
		float y = m_vCharPos.z;
		Vector3 vForward = MoveDirection;
		// The negated Cross(dir, up) points to the character's right of MoveDirection.
		Vector3 vRight = -(Vector3.Cross(MoveDirection, Vector3.up));
		
		int nCheckRange = 1;
		float fDis = 0;
		Vector3 vForwardRight = Vector3.zero;
		Vector3 vForwardLeft = Vector3.zero;
		Vector3 vTempRight = Vector3.zero;
		Vector3 vTempLeft = Vector3.zero;
		for (int i = 0; i < nCheckRange; ++i)
		{
			fDis = i + 1;
			vForwardRight = vRight * fDis;
			vForwardLeft = vRight * -fDis;
			vTempRight = vForward * fDis;
			vTempLeft = vForward * -fDis;

			Vector3 vDiagFrontRight = vForwardRight + vTempRight;
			if (CheckMovableArea(x + vDiagFrontRight.x, y + vDiagFrontRight.z) > 0)
			{
				MoveDirection.x = vDiagFrontRight.x;
				MoveDirection.z = vDiagFrontRight.z;
				return true;
			}

			Vector3 vDiagFrontLeft = vForwardLeft + vTempRight;
			if (CheckMovableArea(x + vDiagFrontLeft.x, y + vDiagFrontLeft.z) > 0)
			{
				MoveDirection.x = vDiagFrontLeft.x;
				MoveDirection.z = vDiagFrontLeft.z;
				return true;
			}
			if (CheckMovableArea(x + vForwardRight.x, y) > 0)
			{
				MoveDirection.x = vForwardRight.x;
				MoveDirection.z = vForwardRight.z;
				return true;
			}
			if (CheckMovableArea(x + vForwardLeft.x, y) > 0)
			{
				MoveDirection.x = vForwardLeft.x;
				MoveDirection.z = vForwardLeft.z;
				return true;
			}


			Vector3 vDiagBackRight = vForwardRight + vTempLeft;
			if (CheckMovableArea(x + vDiagBackRight.x, y + vDiagBackRight.z) > 0)
			{
				MoveDirection.x = vDiagBackRight.x;
				MoveDirection.z = vDiagBackRight.z;
				return true;
			}

			Vector3 vDiagBackLeft = vForwardLeft + vTempLeft;
			if (CheckMovableArea(x + vDiagBackLeft.x, y + vDiagBackLeft.z) > 0)
			{
				MoveDirection.x = vDiagBackLeft.x;
				MoveDirection.z = vDiagBackLeft.z;
				return true;
			}
		}

		return false;
	}
    /// <summary>
	/// 이동 가능 영역을 찾는다.
	/// </summary>
	public Vector3 FindMovableDestination( Vector3 vDest, short range )
	{
		// Searches for a free cell within range cells of vDest's cell. It returns the cell centre
		// with ground height, or Vector3.zero when the search gives nothing, which callers treat
		// as failure.
		Vector3 vPos = Vector3.zero;
		
		//-- 이동가능영역 체크
		int CellSize = m_pkMapAttr.CellSize;
		Protocol.Plugin.Define.POS2D TempPos = m_pkMapAttr.FindMoveablePos((short)(vDest.x / CellSize), (short)(vDest.z / CellSize), range);
		if( null == TempPos )
        {
			return vPos;
        }

		// Cell to world conversion. For example, cell (5,7) with CellSize 2 becomes x = 11 and z =
		// 15.
		vPos.x = TempPos.x * CellSize + CellSize / 2;
		vPos.z = TempPos.y * CellSize + CellSize / 2;
		
		
		vPos.y = CalcHeight(vPos);

		return vPos;
	}

	/// <summary>
	/// 이동표시를 만든다.
	/// </summary>
	public void MakeMoveMark(Vector3 objPos)
	{
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return;
		}
		

        // No mark is shown while a target character is followed, for any character whose GetID()
        // is above 1, or while HideMoveMark is set. The debug warnings fire only for the character
        // whose GetID() is 1.
        if (m_pkTargetCharObj != null ||
            pkChar.GetID() > 1 ||
            m_bHideMoveMark == true)
        {
            if (NrGlobalReference.Instance.IsDebugMode && pkChar.GetID() == 1)
            {
                if (m_pkTargetCharObj != null)
                {
					TsLog.LogWarning("DBGComment2012/11/9/ : MakeMoveMark m_pkTargetCharObj != null");
                }
                if (pkChar.GetID() > 1)
                {
					TsLog.LogWarning("DBGComment2012/11/9/ : MakeMoveMark character.GetID() > 1");
                }
                if (m_bHideMoveMark == true)
                {
					TsLog.LogWarning("DBGComment2012/11/9/ : MakeMoveMark m_bHideMoveMark == true");
                }
            }

			return;
        }
		
		//-- 목표지점 이펙트 생성
		if (m_objMoveMark == null)
		{
			// Created once and then reused. Registering it with TsSceneSwitcher ties it to the
			// character's scene type.
			m_objMoveMark = (GameObject)ResourceCache.LoadFromResourcesByClone("Common/Prefabs/WM_MouseClick01");
			// Records the prefab's own scale as the base for the non-riding shrink below.
			m_vNotRideScale = m_objMoveMark.transform.localScale;
			TsSceneSwitcher.Instance.Collect(pkChar.SceneType, m_objMoveMark);
		}
		//-----------------------------------------------------------
		
		m_objMoveMark.transform.position = objPos;

		// Turns the mark to face from the character toward the destination.
		Quaternion rot = NrUtil.GetLookAtDirection(pkChar.Get3DGraphicData().GetRootGameObject().transform.position, objPos);
		m_objMoveMark.transform.localRotation = rot;

		
		Nr3DCharBase pkCharBase = pkChar.Get3DGraphicData();
		if (pkCharBase is Nr3DCharActor)
		{
			Nr3DCharActor pkActor = (pkCharBase as Nr3DCharActor);
			if (!pkActor.IsRideState())
			{
				// When the actor is not riding, the mark is set to 0.8 of the recorded prefab
				// scale.
				m_objMoveMark.transform.localScale = m_vNotRideScale * 0.8f;
			}
		}
		
		// Shows the reused mark and restarts its animation on every move command.
		NrUtil.SetChildShowHideAll(m_objMoveMark, true);
		m_objMoveMark.GetComponent<Animation>().Play();
	}
	
	/// <summary>
	/// 이동표시를 파괴시킨다.
	/// </summary>
	public void DestroyMoveMark()
	{
		// Hides the mark instead of destroying it, so MakeMoveMark can reuse the same object; it
		// also cancels HideMoveMark.
		if( m_objMoveMark != null ) {
			m_bHideMoveMark = false;
			NrUtil.SetChildShowHideAll(m_objMoveMark, false);
		}
	}
	/// <summary>
	/// 자동이동 종료시 할일
	/// </summary>
	public void CheckAutoMoveKind()
	{
		// Runs when an auto-path ends. Nothing happens unless the quest system holds auto-path
		// info.
		QuestAutoPathInfo pkAutoPath = NrTSingleton<NrQuestSystem>.Instance.GetAutoPathInfo();
		if (pkAutoPath != null)
		{
			NrCharBase pkChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharKind(pkAutoPath.i32CharKind);
			//목표지점 도착
			if (!pkAutoPath.kCurSelCondition.m_bComplete)//퀘스트가 아직 완료되지 않았을경우
			{
				// An incomplete quest condition runs its after-path step. A completed one with
				// CharKind above 0 opens the NPC talk dialog, but only if the matching character
				// is an NPC.
				pkAutoPath.kCurSelCondition.m_SelQuest.AfterAutoPath();//------퀘스트 후처리
			}
			else if (pkAutoPath.i32CharKind > 0)//퀘스트가 완료된 상태이고 일반퀘스트일경우 - 퀘스트의 후처리를 호출해주고 거기서 애니처리까지도
			{
				//NPC


				if (pkChar != null && pkChar.Get_Kind_Type() == NrCharDefine.eCharKindType.NPC)
				{
					CHARKIND_INFO pkCharInfo = pkChar.GetCharKindInfo();
					if (pkCharInfo != null)
					{
						NpcTalkUI_DLG pkNpcTalkUI = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG) as NpcTalkUI_DLG;
						pkNpcTalkUI.SetNpcID(pkCharInfo.CHARKIND, pkChar.GetCharUnique());
						pkNpcTalkUI.Show();
					}
				}
				else
				{
					TsLog.Log("null == npc");
				}
			}


			// Independently of the branch above, a monster or object target opens the
			// nearby-selection form.
			if (pkChar != null && pkChar.Get_Kind_Type() == NrCharDefine.eCharKindType.MONSTER)
			{
				NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.MONSTER, pkChar.GetCharUnique());
			}
			else if (pkChar != null && pkChar.Get_Kind_Type() == NrCharDefine.eCharKindType.OBJECT)
			{
				NearNpcSelectUI_DLG.Show_Form(NearNpcSelectUI_DLG.E_TYPE.OBJECT, pkChar.GetCharUnique());
			}

			// Clearing the info makes these arrival actions run only once per auto-path.
			NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(null);
		}
	}
    /// <summary>
	/// 타겟 Character 의 위치가 변했는지 체크해서, 움직이고 있는 도중에 찾아가 있느 Character가 움직였으면, 위치 업데이트
	/// </summary>
	public bool CheckTargetPositionChanged()
	{
		// Returns true while the target character is more than 2.5 units from m_vTargetPos on the
		// XZ plane. For example, a target at (3,0,4) against a goal at the origin is 5 away. Once
		// it is within 2.5, the target is dropped and false is returned.
		if (m_pkTargetCharObj == null)
		{
			return false;
		}
		
		float fDistance = CheckDistance(m_vTargetPos, m_pkTargetCharObj.transform.position);
		if (fDistance > 2.5f)
		{
			return true;
		}
		SetTargetChar(null);

		return false;
	}
	/// <summary>
	/// 캐릭터가 따라다니는 캐릭터 위치로 강제 이동
	/// </summary>
	public void MoveToFollowChar()
	{
		// Acts only for the character whose GetID() is 1, and only when it has a follow CID above
		// 0.
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar != null && pkChar.GetID() == 1)
		{
			NrCharUser pkMyChar = pkChar as NrCharUser;
			if (pkMyChar != null && pkMyChar.GetFollowCharCID() > 0)
			{
				NrCharBase pkCar = GetFollowChar(pkMyChar.GetFollowCharCID());
				if (pkCar != null && pkCar.GetCharObject() != null)
				{
                    // 차량과 20m이상 멀어 졌을 경우
					if ( Vector3.Distance( m_vCharPos, pkCar.GetCharObject().transform.position ) > 20 )
					{
						short sMapIndex = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
						short sSectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;

						m_vFollowCharLastPos = new Vector3(pkCar.GetCharObject().transform.position.x, pkCar.GetCharObject().transform.position.y, pkCar.GetCharObject().transform.position.z);
						float fMyDistance = 6.0f;
						
						if (pkChar.Get3DGraphicData() != null && pkCar.Get3DGraphicData() != null)
						{
							// The gap is the absolute bounds max z of this character plus the
							// absolute bounds min z of the followed one, plus 1. For example, 1.5
							// + 2.5 + 1 = 5; it stays 6 when either has no graphic data.
							fMyDistance = Math.Abs(pkChar.Get3DGraphicData().m_bounds.max.z) + Math.Abs(pkCar.Get3DGraphicData().m_bounds.min.z) + 1.0f;
						}

						// Steps back from the followed character along its negated forward vector.
						Vector3 targetPos = pkCar.GetCharObject().transform.position + fMyDistance * -pkCar.GetCharObject().transform.forward;
					
						//-- 이동가능영역 체크
                        m_pkMapAttr.SetCharAStar(pkCar);
                        // Checks the spot with the followed character's pathing settings. A
                        // blocked spot is snapped to the centre of a free cell found within 30
                        // cells, or becomes zero if none is found.
                        if (!m_pkMapAttr.isMoveable(targetPos.x / m_pkMapAttr.CellSize, targetPos.z / m_pkMapAttr.CellSize) ) {
							POS2D TempPos = m_pkMapAttr.FindMoveablePos((short)(targetPos.x / m_pkMapAttr.CellSize), (short)(targetPos.z / m_pkMapAttr.CellSize), 30);
							if( null == TempPos )
                            {
                                targetPos = Vector3.zero;
                            }
                            else
                            {
                                targetPos.x = TempPos.x * m_pkMapAttr.CellSize + m_pkMapAttr.CellSize / 2;
                                targetPos.z = TempPos.y * m_pkMapAttr.CellSize + m_pkMapAttr.CellSize / 2;
                            }
						}
					
						if (targetPos != Vector3.zero)
                        {
                            // Passing true skips AutoMoveTo's ride-ownership check. Coordinates
                            // are cast to short, so fractional parts are dropped.
                            pkChar.m_kCharMove.AutoMoveTo(sMapIndex * 100 + sSectionID, (short)targetPos.x, (short)targetPos.z, true);
							// Clears quest auto-path info so that arriving does not trigger quest
							// actions.
							NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(null);
						}
                        else
                        {   
                            Debug.Log(targetPos + ":"+ pkMyChar.GetFollowCharCID());
                        }
					}
				}
				else
				{
					// When the followed character is not found, a position refresh is requested at
					// most once per RefreshInterval; the next allowed time is now plus the
					// interval.
					if (m_fRefreshTime <= Time.time)
					{
						m_fRefreshTime = Time.time + RefreshInterval;
                        pkMyChar.RefreshFollowCharPos();
					}
				}
			}
		}
	}

	/// <summary>
	/// 타겟이 되는 캐릭터에 따른 처리.
    /// 길 따라가던 캐릭터의 위치가 변경 되었으면, 그쪽으로 이동
	/// </summary>
	public void ProcessByTargetChar()
	{
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar != null && pkChar.GetID() == 1)
		{
			NrCharUser pkMyChar = pkChar as NrCharUser;
			if (pkMyChar != null && pkMyChar.GetFollowCharCID() > 0)
			{
				NrCharBase pkCar = GetFollowChar(pkMyChar.GetFollowCharCID());
				if (pkCar != null && pkCar.GetCharObject() != null)
				{
					UnityEngine.Vector3 vCarPos = new UnityEngine.Vector3(pkCar.GetCharObject().transform.position.x, pkCar.GetCharObject().transform.position.y, pkCar.GetCharObject().transform.position.z);
					// A new follow path is issued only after the followed character has moved more
					// than 60 units since the last recorded position.
					if (UnityEngine.Vector3.Distance(m_vFollowCharLastPos, vCarPos) > 60.0f)
					{
						short sMapIndex = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
						short sSectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;

						m_vFollowCharLastPos = new Vector3(pkCar.GetCharObject().transform.position.x, pkCar.GetCharObject().transform.position.y, pkCar.GetCharObject().transform.position.z);
						float fMyDistance = 6.0f;

						if (pkChar.Get3DGraphicData() != null && pkCar.Get3DGraphicData() != null)
						{
							fMyDistance = Math.Abs(pkChar.Get3DGraphicData().m_bounds.max.z) + Math.Abs(pkCar.Get3DGraphicData().m_bounds.min.z) + 1.0f;
						}

						Vector3 targetPos = pkCar.GetCharObject().transform.position + fMyDistance * -pkCar.GetCharObject().transform.forward;

						//-- 이동가능영역 체크
						m_pkMapAttr.SetCharAStar(m_pkChar.CastedTarget);
						if (!m_pkMapAttr.isMoveable(targetPos.x / m_pkMapAttr.CellSize, targetPos.z / m_pkMapAttr.CellSize))
						{
							POS2D TempPos = m_pkMapAttr.FindMoveablePos((short)(targetPos.x / m_pkMapAttr.CellSize), (short)(targetPos.z / m_pkMapAttr.CellSize), 30);
							if (null == TempPos)
							{
								targetPos = Vector3.zero;
							}
							else
							{
								targetPos.x = TempPos.x * m_pkMapAttr.CellSize + m_pkMapAttr.CellSize / 2;
								targetPos.z = TempPos.y * m_pkMapAttr.CellSize + m_pkMapAttr.CellSize / 2;
							}
						}

						if (targetPos != Vector3.zero)
						{
							pkChar.m_kCharMove.AutoMoveTo(sMapIndex * 100 + sSectionID, (short)targetPos.x, (short)targetPos.z, true);
							NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(null);
						}
						// Returns even when no free spot was found, so the target-character check
						// below does not run in this case.
						return;
					}
				}
			}
		}

		// Otherwise, if the target character has drifted more than 2.5 units from the goal, a new
		// MoveTo heads for its current position.
		if (CheckTargetPositionChanged() == true)
		{
			MoveTo(m_pkTargetCharObj.transform.position.x,
			m_pkTargetCharObj.transform.position.y,
			m_pkTargetCharObj.transform.position.z, false);
		}
	}

	/// <summary>
	/// 움직이는 처리
	/// </summary>
	public void ProcessCharMove(bool bStartMove)
	{
		// Does nothing after arrival or once the character is gone.
		if (m_bArrived == true)
		{
			return;
		}
		
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return;
		}
		
		bool bMove = false;
		//최초 움직임을 시작할때
		if (bStartMove)
		{
			bMove = true;
		}
		//캡이 움직이는 중이 아니면
		else if (pkChar.RenderChar.IsMoveToTarget() == false)
		{
			bMove = true;
		}
		
		// Sends exactly one waypoint per call, from the cached position, and removes it from the
		// list. The next waypoint goes out on a later call.
		if (bMove && m_AStarPath.Count > 0)
		{
			Vector3 vNext = m_AStarPath.First.Value;
			SendCharMovePacket(m_vCharPos, vNext, m_vDirection);
			
			//-- 이동목록에서 제거
			m_AStarPath.RemoveFirst();
		}
	}
	
	float fElapTime;
	/// <summary>
	/// 키보드로 캐릭터 이동에 패킷 송신
	/// </summary>
	public void SendCharMovePacketForKeyBoardMove(bool bForce)
	{
		// Accumulates frame time on each call.
		fElapTime += Time.deltaTime;
		
		// A packet goes out only after more than 10 units of XZ travel since the last one sent.
		// For example, moving from (0,0) to (6,8) is exactly 10 and sends nothing, while (6,9)
		// sends.
		float fDistance = CheckDistance(m_vLastCharPos, m_vCharPos);
		
		if (fDistance <= 10.0f)
		{
			return;
		}
		
		UnityEngine.Vector3 vFromPos = m_vLastCharPos;
		UnityEngine.Vector3 vToPos = m_vCharPos;
		
		GS_CHAR_MOVE_REQ SendPacket = new GS_CHAR_MOVE_REQ();
		
		SendPacket.PosStart.x = vFromPos.x;
		SendPacket.PosStart.y = vFromPos.y;
		SendPacket.PosStart.z = vFromPos.z;
		
		SendPacket.PosDest.x = vToPos.x;
		SendPacket.PosDest.y = vToPos.y;
		SendPacket.PosDest.z = vToPos.z;
		
		SendPacket.Direction.x = m_vDirection.x;
		SendPacket.Direction.y = m_vDirection.y;
		SendPacket.Direction.z = m_vDirection.z;
		
		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAR_MOVE_REQ, SendPacket);

		// 이동키로 캐릭터 이동시킬경우 채집 중단
		CharMoveCollectStop();

		// Remembers the position just sent, so the next distance test starts from here.
		m_vLastCharPos.x = vToPos.x;
		m_vLastCharPos.y = vToPos.y;
		m_vLastCharPos.z = vToPos.z;
	}
	
	/// <summary>
	/// 캐릭터 이동에 패킷 송신
	/// </summary>
	public void SendCharMovePacket(UnityEngine.Vector3 vFrom, UnityEngine.Vector3 vTo, UnityEngine.Vector3 vDir)
	{
		NrCharBase pkChar = (NrCharBase)m_pkChar;
		if (pkChar == null)
		{
			return;
		}
		
		// Only the character whose GetID() is 1 sends the request packet, records the last sent
		// position and stops collecting.
		if (pkChar.GetID() == 1)
		{
			GS_CHAR_MOVE_REQ SendPacket = new GS_CHAR_MOVE_REQ();

			SendPacket.PosStart.x = vFrom.x;
			SendPacket.PosStart.y = vFrom.y;
			SendPacket.PosStart.z = vFrom.z;
			
			SendPacket.PosDest.x = vTo.x;
			SendPacket.PosDest.y = vTo.y;
			SendPacket.PosDest.z = vTo.z;
			
			SendPacket.Direction.x = vDir.x;
			SendPacket.Direction.y = vDir.y;
			SendPacket.Direction.z = vDir.z;
			
			PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAR_MOVE_REQ, SendPacket);
			
			m_vLastCharPos.x = vTo.x;
			m_vLastCharPos.y = vTo.y;
			m_vLastCharPos.z = vTo.z;

			CharMoveCollectStop();
		}
		
		// Every character, whether it sent a packet or not, is told to move locally to the
		// waypoint.
		pkChar.MoveTo(vTo.x, vTo.y, vTo.z, true); 
	}

	/// <summary>
	/// 현재 돌고 있는 채집 중단
	/// </summary>
	void CharMoveCollectStop()
	{
		// Stops a running collection only if the collect dialog form exists.
		Dlg_Collect _Dlg_Collect = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.COLLECT_DLG) as Dlg_Collect;
		if (_Dlg_Collect != null)
		{
			_Dlg_Collect.CollectStop();
		}
	}
	/// <summary>
	/// 캐릭터가 따라다니는 캐릭터를 찾아 준다.
	/// </summary>
	public NrCharBase GetFollowChar(long nCID)
	{
		// A CID of 0 or below returns null without a lookup.
		if (nCID <= 0)
		{
			return null;
		}
		
		NrCharBase pkChar = null;
		
		// Tries the cached character ID first and keeps it only if that character's CID still
		// matches. Otherwise it looks the character up by CID and caches the new ID when found.
		if (m_nFollowCharID > 0)
		{
			pkChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(m_nFollowCharID);
			
			//해당 서버 인덱스가 변경되지 않았을 경우
			if (pkChar != null && pkChar.GetCharID() == nCID)
			{
				return pkChar;
			}
			else
			{
				pkChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(nCID);
				if (pkChar != null)
				{
					m_nFollowCharID = pkChar.GetID();
				}
			}
		}
		else
		{
			pkChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(nCID);
			if (pkChar != null)
			{
				m_nFollowCharID = pkChar.GetID();
			}
		}
		
		return pkChar;
	}

	#region

	/// <summary>
	/// 게임 월드좌표 에 높이값을 가지고 온다.
	/// Collider 있을 경우에만 가지고 온다.
	/// </summary>
	public static float CalcHeight(Vector3 pos)
	{
		// Static and shared by all path building. It casts a ray from height 1000 straight down
		// for 2000 units on the character-location mask; with no hit the height is 0.
		float fHeight = 0.0f;
		pos.y = 1000.0f;

		Ray pRay = new Ray(pos, new Vector3(0, -1, 0));
		RaycastHit hitout;

		TsLayerMask layer_mask = NrTSingleton<EvraVexLogic>.Instance.LayerMaskForCharaterLocation;

		bool bCast = Physics.Raycast(pRay, out hitout, 2000.0f, layer_mask);
		if (bCast) {
			// When the hit object's transform sits exactly at the origin, the terrain sample is
			// used instead of the hit point.
			if (hitout.transform.position == Vector3.zero)	{
				fHeight = NrTerrain.Instance.SampleHeight(pos);
			}else {
				fHeight = hitout.point.y;
			}
		}
		return fHeight;
	}
	#endregion
	#region

	/// <summary>
	/// Drag Move
	/// </summary>
	public void DragMoveByDirection(ref Vector3 _Dir)
	{
		// Cancels any path move and auto-path before applying the drag.
		ForceStopChar(true, true);

		NrCharBase pkBaseChar = (NrCharBase)m_pkChar;
		NrCharUser pkChar = pkBaseChar as NrCharUser;

		if (pkChar == null)
			return;

		Nr3DCharBase pkChar3D = pkChar.Get3DGraphicData();
		if (pkChar3D == null)
			return;

		GameObject pkGameObject = pkChar3D.GetRootGameObject();
		if (pkGameObject == null)
			return;

		Transform pkCameraTransform = Camera.main.transform;

		// The camera forward is flattened onto the ground and normalized. Its right is (f.z, 0,
		// -f.x); for example, forward (0,0,1) gives right (1,0,0).
		Vector3 v3CameraForward = pkCameraTransform.TransformDirection(Vector3.forward);
		v3CameraForward.y = 0.0f;
		v3CameraForward = v3CameraForward.normalized;
		Vector3 v3CameraRight = new Vector3(v3CameraForward.z, 0.0f, -v3CameraForward.x);

		_Dir = _Dir.normalized;

		// The drag's x maps to camera right and its y to camera forward.
		float z = _Dir.y;
		float x = _Dir.x;
		Vector3 moveDirection = x * v3CameraRight + z * v3CameraForward;

		Vector3 vDest = Vector3.zero;

		if (moveDirection != Vector3.zero)
		{
			float RotationSpeed = 0.3f;
			// The step vDest is derived from moveDirection with RotateTowards, starting from zero,
			// and is tested as an offset from m_vCharPos.
			vDest = Vector3.RotateTowards(vDest, moveDirection, RotationSpeed * Mathf.Deg2Rad * Time.deltaTime, 1);

			bool bMovable = IsMoveableArea(m_vCharPos.x + vDest.x, m_vCharPos.z + vDest.z);

			if (!bMovable)
			{
				// A blocked step may be replaced by a side or diagonal offset from
				// FindMovableAreaByKey; if none is free, the character does not move.
				if (!FindMovableAreaByKey(ref vDest))
				{
					return;
				}
			}

			vDest = vDest.normalized;

			if (vDest == Vector3.zero)
			{
				return;
			}

			// Moves the rendered object directly along the step, with no waypoints, then syncs the
			// cached position.
			pkChar3D.DirectionMove(vDest, true);

			SetCharPos(pkChar3D.GetRootGameObject());

			// Sends a packet only when the distance threshold in that method is exceeded.
			SendCharMovePacketForKeyBoardMove(false);

			// Marks a move in progress so SetCurrentPosInfo keeps syncing the position until its
			// arrival check passes.
			m_bArrived = false;
		}
	}

	/// <summary>
	/// 현재 좌표의 celltype을 얻어온다.
	/// </summary>
	public Protocol.Plugin.Define.CELLATB GetCellATBOfCurrentPos()
	{
		// Without a map, the cell is reported as PASSABLE. Fractional cell coordinates go to
		// GetPosAttr.
		if (m_pkMapAttr == null)
			return Protocol.Plugin.Define.CELLATB.PASSABLE;

		ushort ATB = m_pkMapAttr.GetPosAttr((m_vCharPos.x / m_pkMapAttr.CellSize),
											(m_vCharPos.z / m_pkMapAttr.CellSize));

		return (Protocol.Plugin.Define.CELLATB)ATB;
	}

	/// <summary>
	/// 현재 좌표에서 입력된 type이 갖고있는지 판단해서 리턴한다.(다중비교가능)
	/// </summary>
	public bool IsCellATBOfCurrentPos(Protocol.Plugin.Define.CELLATB cellATB)
	{
		if (m_pkMapAttr == null)
			return false;

		Protocol.Plugin.Define.CELLATB ATB = GetCellATBOfCurrentPos();
		// Bitwise test: true if any flag in cellATB is set on the current cell. For example,
		// passing two flags OR-ed together matches a cell that has either one.
		if ((ushort)(ATB & cellATB) == 0)
			return false;

		return true;
	}
	#endregion
}
