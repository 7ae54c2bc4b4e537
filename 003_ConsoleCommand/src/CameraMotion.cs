using UnityEngine;

public class CameraMotion : MonoBehaviour {

	Vector3 oldPosition;

	void Start()
	{
		// Setup the initial camera position
		oldPosition = transform.position;
	}

	void Update()
	{

		CheckIfCameraMoved();
	}

	/// <summary>
	/// Repositions every HexComponent only when the camera's world position changes.
	/// FindObjectsOfType searches the whole scene, so it stays inside this check.
	/// </summary>
	void CheckIfCameraMoved()
	{
		if(oldPosition != transform.position)
		{
			// The camera moved
			oldPosition = transform.position;
		
			// Tell all the game objects that might need to know. Maps can use this to adjust their visual representations
			HexComponent[] mapsToUpdate = GameObject.FindObjectsOfType<HexComponent>();

			foreach(HexComponent map in mapsToUpdate)
			{
				map.UpdatePotition();
			}
		}
	}

	public void PanToHex(Hex hex)
	{
	}
}
