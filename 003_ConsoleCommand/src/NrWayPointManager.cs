using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest guide's way: marks on the ground from the user's character to the place a quest
/// leads to (a map index is dungeon * 100 + section, x and y the place in it, as NrAutoPath takes
/// them). Marks are drawn while the character stands in that section; the place is kept, so a
/// redraw (after a mini drama cleared the marks, or in the section once reached) finds it again.
/// Reset forgets the place.
/// </summary>
public class NrWayPointManager : NrTSingleton<NrWayPointManager>
{
	/// <summary>
	/// Distance between two marks on the way.
	/// </summary>
	private const float MARK_GAP = 2f;

	private List<GameObject> m_kMarks = new List<GameObject>();
	private int m_nDestMapIndex;
	private Vector3 m_vDest = Vector3.zero;

	private NrWayPointManager()
	{
	}

	public void FindGuidePathAndDraw(int a_nDestMapIndex, short a_sDestX, short a_sDestY)
	{
		m_nDestMapIndex = a_nDestMapIndex;
		m_vDest = new Vector3(a_sDestX, 0f, a_sDestY);
		ReDraw();
	}

	/// <summary>
	/// A mark every MARK_GAP along the straight way from the character, the last on the place.
	/// </summary>
	public void ReDraw()
	{
		ClearMarksAll();
		if (m_nDestMapIndex <= 0)
			return;

		NrCharMapInfo kMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;
		if (kMapInfo.m_siMapIndex * 100 + kMapInfo.m_siSectionID != m_nDestMapIndex)
			return;
		GameObject kChar = NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject();
		if (kChar == null)
			return;

		Vector3 vFrom = kChar.transform.position;
		Vector3 vTo = new Vector3(m_vDest.x, vFrom.y, m_vDest.z);
		float fLength = Vector3.Distance(vFrom, vTo);
		for (float f = MARK_GAP; f < fLength; f += MARK_GAP)
			AddMark(Vector3.Lerp(vFrom, vTo, f / fLength));
		AddMark(vTo);
	}

	private void AddMark(Vector3 a_vPos)
	{
		GameObject kMark = new GameObject("WayPointMark");
		kMark.transform.position = a_vPos;
		m_kMarks.Add(kMark);
	}

	public void ClearMarksAll()
	{
		foreach (GameObject kMark in m_kMarks)
			Object.Destroy(kMark);
		m_kMarks.Clear();
	}

	public void Reset()
	{
		ClearMarksAll();
		m_nDestMapIndex = 0;
	}
}
