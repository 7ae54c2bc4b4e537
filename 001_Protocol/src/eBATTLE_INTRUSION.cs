using UnityEngine;

public enum eBATTLE_INTRUSION
{
	/// <summary>
	/// Default 0 allows no intrusion. MAX is 3, the count of kinds.
	/// </summary>
	eBATTLE_INTRUSION_NORMAL	= 0,	// 침투 불가.
	eBATTLE_INTRUSION_GUILD		= 1,	// 길드 침투 가능.
	eBATTLE_INTRUSION_FRIEND	= 2,	// 친구 침투 가능.

	eBATTLE_INTRUSION_MAX
}
