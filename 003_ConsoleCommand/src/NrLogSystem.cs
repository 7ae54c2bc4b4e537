using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The on-screen debug log: while debug mode is on, added lines are kept (the latest MAX_LINE)
/// and drawn by OnGUI; a line added with bPrint also goes to the log.
/// </summary>
public class NrLogSystem : NrTSingleton<NrLogSystem>
{
	private const int MAX_LINE = 30;
	private const float LINE_HEIGHT = 18f;

	private bool m_bDebugMode = false;
	private List<string> m_Lines = new List<string>();

	private NrLogSystem()
	{
	}

	public bool GetDebugMode()
	{
		return m_bDebugMode;
	}

	public void SetDebugMode(bool bDebugMode)
	{
		m_bDebugMode = bDebugMode;
	}

	public void AddString(string str, bool bPrint = true)
	{
		if (bPrint)
			TsLog.Log(str);

		if (!m_bDebugMode)
			return;

		m_Lines.Add(str);
		if (m_Lines.Count > MAX_LINE)
			m_Lines.RemoveAt(0);
	}

	public void OnGUI()
	{
		if (!m_bDebugMode)
			return;

		for (int i = 0; i < m_Lines.Count; ++i)
			GUI.Label(new Rect(10f, 10f + i * LINE_HEIGHT, Screen.width - 20f, LINE_HEIGHT), m_Lines[i]);
	}
}
