/*
 * Forwards Unity's OnGUI calls to the Reporter on the same GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	Reporter reporter;
	void Awake(){
		// The Reporter is looked up once.
		reporter = gameObject.GetComponent<Reporter>();
	}
	void OnGUI(){
		reporter.OnGUIDraw();
	}
}
