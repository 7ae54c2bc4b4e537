/*
 * A MonoBehaviour whose Start and Update are both empty, so it does nothing.
 */
using UnityEngine;

public class Behavior_WorldMapPrintLocation : MonoBehaviour
{
	#region
	private void Start()
	{
	}

	private void Update()
	{}
	#endregion
}
