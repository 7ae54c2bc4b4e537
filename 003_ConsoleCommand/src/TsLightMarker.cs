/*
 * Stores a light and a shadow setting, and on destruction writes that setting back if this
 * object's light is still the stored one.
 */
using UnityEngine;

public class TsLightMarker : MonoBehaviour {

	public UnityEngine.LightShadows OriginalShadowType;
	UnityEngine.Light m_TargetLight;

	public UnityEngine.Light TargetLight {
		get {
			return m_TargetLight;
		}
		set {
			m_TargetLight = value;
		}
	}

	void OnDestroy()
	{
		if(GetComponent<Light>() != null && GetComponent<Light>() == TargetLight)
			GetComponent<Light>().shadows = OriginalShadowType;
	}
}
