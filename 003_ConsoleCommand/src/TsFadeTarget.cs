using UnityEngine;

/// @file       TsFadeTarget.cs
/// @description If you have  transparancy property, attach this script to target gameObject

// Building Fade Transparanly System
[AddComponentMenu("TsFadeBuilding/TsFadeTarget")]
public class TsFadeTarget : MonoBehaviour
{
	/// <summary>
	/// Registers this object with the first TsFadeRayCaster in the scene. Without one, or without
	/// its container, nothing is registered.
	/// </summary>
	void Start ()
	{
		var tsFadeRayCaster = FindObjectOfType(typeof(TsFadeRayCaster)) as TsFadeRayCaster;
		if(tsFadeRayCaster != null)
		{
			if(tsFadeRayCaster.fadeObjectContainer != null)
			{
				tsFadeRayCaster.fadeObjectContainer.AddFadeTarget(gameObject);
            }
		}
	}
}
