/*
 * Spins the object about its Y axis at 100 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	Vector3 angle;
	void Start()
	{
		angle = transform.eulerAngles;
	}

	void Update () {
		// At 60 fps, about 1.67 degrees are added each frame.
		angle.y += Time.deltaTime * 100.0f;
		transform.eulerAngles = angle;
	}
}
