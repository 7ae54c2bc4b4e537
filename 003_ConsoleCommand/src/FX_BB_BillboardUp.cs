/*
 * Keeps this object facing the main camera's heading by copying only the camera's yaw each frame,
 * and looks up Camera.main again whenever it is missing or disabled.
 */
using UnityEngine;

public class FX_BB_BillboardUp : MonoBehaviour {
	
	private Camera MainCamera;

	void Start ()
	{
		MainCamera = Camera.main;
		
		if (FindMainCamera())
			CalcAngle();
		
	}
	
	void Update ()
	{
		if(MainCamera != null && MainCamera.enabled)
			CalcAngle();
		else
			MainCamera = Camera.main;
	}
	
	
	void CalcAngle(){

		
		transform.eulerAngles = new Vector3(
				transform.eulerAngles.x,
				MainCamera.transform.eulerAngles.y,
				transform.eulerAngles.z);		
		}
	
	bool FindMainCamera(){
		
		if (Camera.main != null)
			return true;
		else 
			return false;
		}
}
