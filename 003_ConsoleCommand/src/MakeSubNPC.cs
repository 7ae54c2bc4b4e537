using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;

/// <summary>
/// Makes the NPCs that stand around a talking character (its sub NPCs), one per code, in a ring
/// around it facing it, and reports when all of them are up.
/// </summary>
public class MakeSubNPC : MonoBehaviour
{
	/// <summary>
	/// Distance of the ring from the centre character.
	/// </summary>
	public const float RING_DISTANCE = 3f;

	private NrCharBase m_kCenterCharacter;
	private List<string> m_kCharCodes = new List<string>();
	private List<EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet> m_kMade = new List<EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet>();
	private Action<MakeSubNPC> m_fnOnComplete;
	private bool m_bMaking;
	private bool m_bMakeComplete;

	public NrCharBase CenterCharacter
	{
		get { return m_kCenterCharacter; }
	}

	public bool MakeComplete
	{
		get { return m_bMakeComplete; }
	}

	public List<EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet> GetMadeChars()
	{
		return m_kMade;
	}

	/// <summary>
	/// Keeps the centre and the codes to make (empty codes are skipped). False when there is no
	/// centre or no code.
	/// </summary>
	public bool SetMakeChar(NrCharBase a_kCenter, string[] a_strCharCodes, Action<MakeSubNPC> a_fnOnComplete = null)
	{
		m_kCenterCharacter = a_kCenter;
		m_fnOnComplete = a_fnOnComplete;
		m_kCharCodes.Clear();
		if (a_strCharCodes != null)
		{
			foreach (string strCode in a_strCharCodes)
			{
				if (!string.IsNullOrEmpty(strCode))
					m_kCharCodes.Add(strCode);
			}
		}
		return m_kCenterCharacter != null && m_kCharCodes.Count > 0;
	}

	/// <summary>
	/// Makes the NPCs; MakeComplete turns true once their models are up.
	/// </summary>
	public void MakeChar()
	{
		m_kMade.Clear();
		m_bMakeComplete = false;
		Vector3 vCenter = m_kCenterCharacter.GetCharPos();
		for (int i = 0; i < m_kCharCodes.Count; i++)
		{
			float fAngle = (float)i / m_kCharCodes.Count * 2f * Mathf.PI;
			POS3D kPos = new POS3D();
			kPos.x = vCenter.x + Mathf.Sin(fAngle) * RING_DISTANCE;
			kPos.y = vCenter.y;
			kPos.z = vCenter.z + Mathf.Cos(fAngle) * RING_DISTANCE;
			POS3D kDir = new POS3D();
			kDir.x = -Mathf.Sin(fAngle);
			kDir.z = -Mathf.Cos(fAngle);
			EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet kIDSet = NrTSingleton<EvraVexCharFactory>.Instance.GenerateClientChar(m_kCharCodes[i], kPos, kDir);
			if (kIDSet.m_si32CID > 0)
				m_kMade.Add(kIDSet);
		}
		m_bMaking = true;
	}

	private void Update()
	{
		if (!m_bMaking)
			return;
		foreach (EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet kIDSet in m_kMade)
		{
			NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(kIDSet.m_si32CID);
			if (kChar != null && !kChar.IsReady3DModel())
				return;
		}
		m_bMaking = false;
		m_bMakeComplete = true;
		if (m_fnOnComplete != null)
			m_fnOnComplete(this);
	}
}
