using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The own character's automatic walk to a place, maybe in another map section (a map index is
/// dungeon * 100 + section): the sections still to pass (the next one in m_iCurNextIdx) and, in
/// the section it is in, the points still to walk to. Sections are changed by warps; points are
/// walked by NrCharMove.
/// </summary>
public class NrAutoPath : NrTSingleton<NrAutoPath>
{
	private Queue<int> m_kMapPath = new Queue<int>();
	private Queue<Vector3> m_kMovePath = new Queue<Vector3>();
	private Vector3 m_vLastPos = Vector3.zero;
	private int m_nDestMapIndex;
	private bool m_bAutoMoving;

	/// <summary>
	/// The next map section the walk enters, 0 when it stays in this one.
	/// </summary>
	public int m_iCurNextIdx;

	/// <summary>
	/// Set when the walk ends at an NPC to talk to.
	/// </summary>
	public bool bGoNPC;

	private NrAutoPath()
	{
	}

	public short DestCastleID
	{
		get { return (short)(m_nDestMapIndex / 100); }
	}

	public byte DestSectionID
	{
		get { return (byte)(m_nDestMapIndex % 100); }
	}

	private static int CurrentMapIndex()
	{
		NrCharMapInfo mapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;
		return mapInfo.m_siMapIndex * 100 + mapInfo.m_siSectionID;
	}

	/// <summary>
	/// Plans the walk to (x, y) of the map section. Returns the steps planned (sections to pass and
	/// points to walk), 0 when there is nowhere to go.
	/// </summary>
	public int Generate(int a_nDestMapIndex, short a_nDestX, short a_nDestY)
	{
		ResetData();
		m_nDestMapIndex = a_nDestMapIndex;
		m_vLastPos = new Vector3(a_nDestX, 0f, a_nDestY);
		if (a_nDestMapIndex != CurrentMapIndex())
		{
			m_kMapPath.Enqueue(a_nDestMapIndex);
			m_iCurNextIdx = a_nDestMapIndex;
		}
		else
		{
			m_kMovePath.Enqueue(m_vLastPos);
		}
		m_bAutoMoving = true;
		return m_kMapPath.Count + m_kMovePath.Count;
	}

	/// <summary>
	/// The next point to walk to in this section, zero when none is left here.
	/// </summary>
	public Vector3 PopMovePath()
	{
		return (m_kMovePath.Count > 0) ? m_kMovePath.Dequeue() : Vector3.zero;
	}

	public int MapPathCount()
	{
		return m_kMapPath.Count;
	}

	public bool IsAutoMoving()
	{
		return m_bAutoMoving;
	}

	/// <summary>
	/// The walk's end point (when one is planned).
	/// </summary>
	public bool GetLastPos_Mobile(ref Vector3 a_vPos)
	{
		if (!m_bAutoMoving)
			return false;
		a_vPos = m_vLastPos;
		return true;
	}

	/// <summary>
	/// A new section was entered: the section is passed, and in the destination section the walk
	/// goes on to the end point.
	/// </summary>
	public void SceneChange()
	{
		if (!m_bAutoMoving)
			return;
		int nCurrent = CurrentMapIndex();
		while (m_kMapPath.Count > 0 && m_kMapPath.Peek() == nCurrent)
			m_kMapPath.Dequeue();
		m_iCurNextIdx = (m_kMapPath.Count > 0) ? m_kMapPath.Peek() : 0;
		if (nCurrent == m_nDestMapIndex && m_kMovePath.Count == 0)
			m_kMovePath.Enqueue(m_vLastPos);
	}

	/// <summary>
	/// Forgets the points of the section left (a new map is loading).
	/// </summary>
	public void ClearRPPoint()
	{
		m_kMovePath.Clear();
	}

	public void CancelAutoMove()
	{
		ResetData();
	}

	public void ResetData()
	{
		m_kMapPath.Clear();
		m_kMovePath.Clear();
		m_iCurNextIdx = 0;
		m_bAutoMoving = false;
		bGoNPC = false;
	}

	public string GetDebug()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("AutoMoving {0} Dest {1} ({2}, {3}) GoNPC {4}", m_bAutoMoving, m_nDestMapIndex, m_vLastPos.x, m_vLastPos.z, bGoNPC);
		sb.AppendFormat(" Sections [{0}]", string.Join(",", m_kMapPath));
		sb.AppendFormat(" Points {0}", m_kMovePath.Count);
		return sb.ToString();
	}
}
