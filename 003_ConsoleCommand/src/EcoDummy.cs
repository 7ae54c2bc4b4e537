using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dummy points of the map loaded that eco (ECO.ui8EcoDummyIndex) rows stand their characters
/// on, by index. A new map loses the points of the one before (Reset, when a field stage starts).
/// </summary>
public static class EcoDummy
{
	private static Dictionary<byte, Transform> s_kDummy = new Dictionary<byte, Transform>();

	public static void Reset()
	{
		s_kDummy.Clear();
	}
}
