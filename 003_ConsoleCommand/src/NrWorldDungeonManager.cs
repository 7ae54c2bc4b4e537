using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's castles (the dungeons of the world map), on the world camera: the conquest
/// state of each castle's flag, refreshed from the military unity records when a castle's
/// record changes.
/// </summary>
public class NrWorldDungeonManager : MonoBehaviour
{
	private Dictionary<int, bool> m_kCastleConquered = new Dictionary<int, bool>();

	public void Set_CastleConquestStateChange(int a_nCastleUnique)
	{
		m_kCastleConquered[a_nCastleUnique] = NrTSingleton<MilitaryUnitySystem>.Instance.IsCastleConquered(a_nCastleUnique);
	}

	public bool IsCastleFlagConquered(int a_nCastleUnique)
	{
		bool bConquered;
		return m_kCastleConquered.TryGetValue(a_nCastleUnique, out bConquered) && bConquered;
	}
}
